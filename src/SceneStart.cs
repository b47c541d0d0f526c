/*
 * Starts the fight for both combatants, delays the AI's first attack by one second, then removes
 * this object.
 */
using UnityEngine;

public class SceneStart : MonoBehaviour
{
    public void play()
    {
        FindObjectOfType<PlayerCombatBehaviour>().started = true;
        FindObjectOfType<AICombatBehaviour>().started = true;
        FindObjectOfType<AICombatBehaviour>().TimeCanAttack = Time.time+1;
        Destroy(gameObject);
    }
}
