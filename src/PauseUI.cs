/*
 * Pauses and resumes a fight by setting the started flag on the player and AI combat components,
 * or leaves for the main menu or a reload of the current scene. Resume destroys the object this
 * component is on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using KetosGames.SceneTransition;

public class PauseUI : MonoBehaviour {

    public void Pause()
    {
        Instantiate(Resources.Load<GameObject>("Pause"),Vector3.zero,Quaternion.identity);
        FindObjectOfType<PlayerCombatBehaviour>().started = false;
        FindObjectOfType<AICombatBehaviour>().started = false;
       
    }
    public void Resume()
    {
        FindObjectOfType<PlayerCombatBehaviour>().started = true;
        FindObjectOfType<AICombatBehaviour>().started = true;
        // Holds the AI back 0.3 s after resuming.
        FindObjectOfType<AICombatBehaviour>().TimeCanAttack = Time.time + 0.3f;
        Destroy(gameObject);
    }
    public void Menu()
    {
        // Random.Range(0,100) gives 0 to 99, so an ad is tried 80% of the time here and 65% on
        // restart.
        if (FindObjectOfType<AdControl>() != null && Random.Range(0,100) < 80)
        {
            FindObjectOfType<AdControl>().TryShowAd();
        }
        // Resets timeScale and the physics step in case a slow-motion dodge was running.
        FindObjectOfType<PlayerCombatBehaviour>().NormalizeTime();
        SceneLoader.LoadScene("MainMenu");
    }
    public void Restart()
    {
        if (FindObjectOfType<AdControl>() != null && Random.Range(0, 100) < 65)
        {
            FindObjectOfType<AdControl>().TryShowAd();
        }
        FindObjectOfType<PlayerCombatBehaviour>().NormalizeTime();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
