/*
 * Serializable spell entry: effect prefab, spawn transform, lookup name, and the delays before the
 * effect and the damage.
 */
using UnityEngine;

[System.Serializable]
public class Spell {

    public GameObject prefab;
    public Transform position;
    public string name;
    public float delayInstantiate,delayDamage;

    
}
