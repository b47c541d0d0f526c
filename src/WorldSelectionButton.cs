/*
 * Drives one world button. UpdateWorld reads the unlock flag "W" + Id and rebuilds world.levels
 * from the level buttons under the levels panel. An unlocked button opens that panel. A locked one
 * shows the price and buys the world with gold, which saves the flag and unlocks level 0 through
 * key "W" + Id + "L0".
 */
using UnityEngine;
using UnityEngine.UI;


public class WorldSelectionButton : MonoBehaviour {

    public World world;
    public GameObject levels;
    public Sprite[] stars;
    public bool Locked;
    public int cost;
    public Sprite locked, unlocked;
	void Start () {
        UpdateWorld();
        if (!Locked)
        {
            GetComponent<Button>().onClick.AddListener(() => OnClick());
            GetComponentInChildren<Text>().text = name;
            GetComponentInChildren<Image>().sprite = unlocked;
        }
        else
        {
            GetComponentInChildren<Text>().text = "$" + cost;
            GetComponent<Button>().onClick.AddListener(() => BuyThisWorld());
            GetComponentInChildren<Image>().sprite = locked;
        }
    }
    public void UpdateWorld()
    {
        // A stored value above 0 unlocks the world. A missing key reads as 0, so worlds start
        // locked.
        Locked = PlayerPrefs.GetInt("W" + world.Id,0)>0?false:true;
        LevelSelectionButton[] levelsArray = levels.GetComponentsInChildren<LevelSelectionButton>();
        world.levels = new Level[levelsArray.Length];
        world.numberOfLevels = levelsArray.Length;
        for (int i = 0; i < levelsArray.Length; i++)
        {
            levelsArray[i].Setup();
            // Levels are placed by levelID, not by child order, so the button names must run 1..n
            // without gaps or an index falls outside the array.
            world.levels[levelsArray[i].level.levelID] = levelsArray[i].level;
            world.levels[levelsArray[i].level.levelID].world = world;
            // Score -1 (locked) picks stars[0] and score 0 picks stars[1], so stars needs one
            // entry more than the highest score.
            levelsArray[i].buttonImage = stars[ levelsArray[i].score+1];
        }
    }
    public void OnClick()
    {
        levels.SetActive(true);
        gameObject.transform.parent.gameObject.SetActive(false);
    }
    public void BuyThisWorld()
    {
        if (GameController.instance.player.gold >= cost)
        {
            GameController.instance.AddGold(-cost);

            GetComponent<Button>().onClick.RemoveAllListeners();
            GetComponent<Button>().onClick.AddListener(() => OnClick());
            Locked = true;

            PlayerPrefs.SetInt("W" + world.Id,1);
            PlayerPrefs.SetInt("W" + world.Id + "L0",0);
            PlayerPrefs.Save();
            FindObjectOfType<MainMenuBehaviour>().UpdateTextGold();
            GetComponent<Button>().onClick.AddListener(() => OnClick());
            GetComponentInChildren<Text>().text = name;
            GetComponentInChildren<Image>().sprite = unlocked;
            UpdateWorld();
        }
        else Debug.Log("no gold!");
    }

}
