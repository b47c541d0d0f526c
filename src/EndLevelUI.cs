/*
 * Runs the end-of-fight screen. On a win it pays gold, awards one to three stars, records the best
 * score, unlocks the next level, and offers a rewarded-video bonus when an ad is ready. Its
 * buttons move on to the next level, restart, or return to the menu. When an AdControl exists,
 * each of these first rolls a chance to show an interstitial.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EndLevelUI : MonoBehaviour
{
    public bool didPlayerWin;
    public Text gold;
    public Text bonusValueText;
    public GameObject bonusButton;
    public Image star;
    public Sprite[] stars;
    public bool showedRewarded;
    int bonusValue;
	// Use this for initialization
	void Start ()
    {
        showedRewarded = false;
        if (didPlayerWin)
        {
            WinSetup();
        }
        else
        {
            LoseSetup();
        }
	}
	
	public void NextMap()
    {
        // There is a 60% chance of an interstitial, skipped once the player has taken the rewarded
        // bonus.
        if (!showedRewarded)
            if (FindObjectOfType<AdControl>() != null)
                if (UnityEngine.Random.Range(0, 100) < 60)
                    FindObjectOfType<AdControl>().TryShowAd();
        // The level index is advanced before the check, so finishing the last level leads to
        // MainMenu.
        int c = ++GameController.instance.database.currentLevel;
        Debug.Log("c: " + c + "   " + GameController.instance.database.world.numberOfLevels);
        if (c < GameController.instance.database.world.numberOfLevels)
        {

            Debug.Log("entered if:  " + GameController.instance.database.world.levels[c].levelName);
            SceneManager.LoadScene(GameController.instance.database.world.levels[c].levelName);
            // LoadScene finishes on the next frame, so the level data set here is in place before
            // the new scene starts.
            GameController.instance.database.SetupLevel(GameController.instance.database.world.levels[c]);
        }
        else
        {
            SceneManager.LoadScene("MainMenu");
        }
    }

    public void LoseSetup()
    {

    }

    public void WinSetup()
    {
        GameController.instance.UnlockNextLevel();
        PlayerCombatBehaviour c = FindObjectOfType<PlayerCombatBehaviour>();
        AICombatBehaviour a = FindObjectOfType<AICombatBehaviour>();

        // Gold is the enemy's maximum health minus the health the player lost: 200 − (100 − 70) =
        // 170.
        int reward = a.status.maxHp - (c.status.maxHp - c.status.GetHp());
        gold.text = reward.ToString();

        // Stars scale with remaining health and are clamped to 1–3. 70 of 100 gives 2.1, so 2
        // stars; 20 gives 0.6, raised to 1.
        int s = (int)Mathf.Clamp((float)c.status.GetHp() / c.status.maxHp * 3, 1, 3);
        star.sprite = stars[s - 1];

        // The bonus is 25–40% of the enemy's maximum health, truncated.
        bonusValue =(int)( UnityEngine.Random.Range(0.25f, 0.4f) * a.status.maxHp);
        if (GameController.instance.database.GetScoreCurrentLevel() < s)
        {
            GameController.instance.database.SetScoreCurrentLevel(s);
        }

        // The bonus is offered only when a rewarded video is already loaded.
        if (FindObjectOfType<AdControl>() == null || !FindObjectOfType<AdControl>().RewardedLoaded())
        {
            bonusButton.SetActive(false);
            bonusValueText.text = string.Empty;
        }
        else
        {
            bonusValueText.text = "+" + bonusValue.ToString();
        }
        GameController.instance.AddGold(reward);
        
    }

    public void Restart()
    {
        if (FindObjectOfType<AdControl>() != null)
            if (UnityEngine.Random.Range(0, 100) < 50)
                FindObjectOfType<AdControl>().TryShowAd();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public void Menu()
    {
        if (FindObjectOfType<AdControl>() != null)
            if (UnityEngine.Random.Range(0, 100) < 80)
                FindObjectOfType<AdControl>().TryShowAd();
        SceneManager.LoadScene("MainMenu");
    }

    public void Bonus()
    {
        Debug.Log("bonus");
        if (!showedRewarded)
        {
            Debug.Log("ok1");
            if (FindObjectOfType<AdControl>() != null)
                {
                Debug.Log("ok2");
                // AdControl holds the amount until its reward callback. Clearing it here and
                // hiding the button stops a second claim.
                FindObjectOfType<AdControl>().ShowRewardedVideo(bonusValue);
                bonusValue = 0;
                showedRewarded = true;
                bonusButton.SetActive(false);
                
            }
        }
    }
}
