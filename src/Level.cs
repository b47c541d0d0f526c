/*
 * Serializable level entry: scene name, weapon, world, ID and enemy tuning.
 */
using UnityEngine;
[System.Serializable]
public class Level
{
    public string weapon;
    public string levelName;
    public World world;
    public int levelID;
    public int weaponAttack;
    public EnemySetup enemy;
}
