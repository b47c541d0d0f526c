/*
 * Keeps a copy of the selected world and the current level index, and reads and writes per-level
 * scores in PlayerPrefs under "W" + world Id + "L" + levelID. Setup must run before the score
 * methods, because they index world.levels. A stored -1 marks a locked level, and 0 or more marks
 * an unlocked level with its score.
 */
using UnityEngine;

public class LevelsDataBase : MonoBehaviour
{
    public World world;
    public int currentLevel;
    // Use this for initialization
    public void Setup(World w,int currentLevel)
    {
        // Builds new World, Level and EnemySetup objects and copies the values into them, so later
        // edits here leave the menu's instances alone.
        world = new World();
        world.Id = w.Id;
        world.numberOfLevels = w.numberOfLevels;
        world.levels = new Level[w.numberOfLevels];
        this.currentLevel = currentLevel;
        // w.levels must hold at least numberOfLevels entries, or the indexing throws.
        for (int i = 0; i < w.numberOfLevels; i++)
        {
            world.levels[i] = new Level();
            world.levels[i].levelID = w.levels[i].levelID;
            world.levels[i].levelName = w.levels[i].levelName;
            world.levels[i].weaponAttack = w.levels[i].weaponAttack;
            world.levels[i].weapon = w.levels[i].weapon;
            world.levels[i].enemy = new EnemySetup();
            world.levels[i].enemy.hp = w.levels[i].enemy.hp;
            world.levels[i].enemy.attackThreshold = w.levels[i].enemy.attackThreshold;
            world.levels[i].enemy.avoidChance = w.levels[i].enemy.avoidChance;
            world.levels[i].enemy.attackDelay = w.levels[i].enemy.attackDelay;
            world.levels[i].enemy.attackChance = w.levels[i].enemy.attackChance;

        }
    }

    public void SetupLevel(Level l)
    {
        GameController.instance.enemy.hp = l.enemy.hp;
        GameController.instance.enemy.avoidChance = l.enemy.avoidChance;
        GameController.instance.enemy.attackDelay = l.enemy.attackDelay;
        GameController.instance.enemy.attackThreshold = l.enemy.attackThreshold;
        GameController.instance.enemy.attackChance = l.enemy.attackChance;
        GameController.instance.player.weapon = l.weapon;
    }
    public int GetScoreCurrentLevel()
    {
        Debug.Log(PlayerPrefs.GetInt("W" + world.Id + "L" + world.levels[currentLevel].levelID));
        // With no default given, a missing key reads as 0 here, not -1.
        return PlayerPrefs.GetInt("W" + world.Id + "L" + world.levels[currentLevel].levelID);
    }
    public int GetScore(int level)
    {
        return PlayerPrefs.GetInt("W" + world.Id + "L" + world.levels[level].levelID);
    }
    public void SetScoreCurrentLevel(int score)
    {
        PlayerPrefs.SetInt("W" + world.Id + "L" + world.levels[currentLevel].levelID, score);
        Debug.Log("W" + world.Id + "L" + world.levels[currentLevel].levelID);
        PlayerPrefs.Save();

    }
    public void SetScore(int level,int score)
    {
        PlayerPrefs.SetInt("W" + world.Id + "L" + world.levels[level].levelID, score);
        PlayerPrefs.Save();

    }
    public void UnlockNextLevel()
    {
        // On the last level there is nothing to unlock: with 5 levels and currentLevel 4, 5 >= 5
        // returns.
        if (currentLevel + 1>=world.levels.Length)
        {
            return;
        }
        // Only a missing key becomes 0, so a score already saved on the next level is kept.
        if(PlayerPrefs.GetInt("W" + world.Id + "L" + world.levels[currentLevel +1].levelID,-1) == -1)
        {
            PlayerPrefs.SetInt("W" + world.Id + "L" + world.levels[currentLevel +1].levelID,0);
        }
    }
    
}

[System.Serializable]
public class World
{
    public int Id;
    public int numberOfLevels;
    public Level[] levels;
}
