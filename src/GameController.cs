/*
 * Persistent singleton holding the enemy and player setup, the level database and the sound flag.
 * On start it restores saved gold and the sound setting, makes sure the first world and level
 * entries exist in PlayerPrefs, then loads MainMenu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public static GameController instance;
    public EnemySetup enemy;
    public PlayerSetup player;
    public LevelsDataBase database;
    public bool sound;
    void Awake()
    {
        if (instance == null)
        {
            instance = new GameController();
        }
        // The most recently awakened GameController becomes instance and survives scene loads.
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        player.gold = PlayerPrefs.GetInt("Gold", 0);
        PlayerPrefs.SetInt("W0", 1);
        if (PlayerPrefs.GetInt("W0L0", -1) == -1)
        {
            PlayerPrefs.SetInt("W0L0", 0);
        }
        sound = System.Convert.ToBoolean(PlayerPrefs.GetInt("Sound", 1));
        SceneManager.LoadScene("MainMenu");
    }

    public void AddGold(int g)
    {
        player.gold += g;
        // Gold is written to disk at once instead of waiting for the save Unity makes on quit.
        PlayerPrefs.SetInt("Gold", player.gold);
        PlayerPrefs.Save();
    }

    public void UnlockNextLevel()
    {
        database.UnlockNextLevel();
    }

    public void ChangeSound()
    {
        sound = !sound;
        foreach (AudioSource c in FindObjectsOfType<AudioSource>())
        {
            // Only AudioSources that exist now change volume. Combat sounds instead check sound
            // before each play.
            c.volume = sound ? 1 : 0;
        }
        PlayerPrefs.SetInt("Sound", sound ? 1 : 0);
    }
}
