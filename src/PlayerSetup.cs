/*
 * Serializable player data: the weapon resource name, stamina and gold.
 */
using UnityEngine;

[System.Serializable]
public class PlayerSetup
{
	public string weapon;
	public int stamina;
	public int gold;
}
