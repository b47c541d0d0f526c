/*
 * Sets up one level button from its saved score and, when the button is clicked, copies that
 * level's enemy stats and the player's weapon into GameController before loading the level scene.
 * Start applies buttonImage, which WorldSelectionButton.UpdateWorld picks from the score after
 * calling Setup.
 */
using UnityEngine;
using UnityEngine.UI;
using KetosGames.SceneTransition;

public class LevelSelectionButton : MonoBehaviour {

    public Level level;
    public string playerWeapon;
    public Text Id, hp, attack;
    public int score;
    public Sprite buttonImage;
    public void Setup()
    {
        level.weapon = playerWeapon;
        // The GameObject name must be a 1-based integer, so a button named "3" gets levelID 2, and
        // a non-numeric name makes int.Parse throw.
        level.levelID = int.Parse(this.gameObject.name) - 1;
        hp.text = level.enemy.hp.ToString();
        Id.text = this.gameObject.name;
        // Key example: world Id 1 and levelID 2 give "W1L2". A missing key returns -1, which
        // leaves the button with no click handler.
        score = PlayerPrefs.GetInt("W" + level.world.Id + "L" + level.levelID, -1);
        if(score >-1)
            GetComponent<Button>().onClick.AddListener(() => OnClick());
        else
        {
            hp.text = string.Empty;
        }
    }
    void Start()
    {
       
        GetComponent<Image>().sprite = buttonImage;
    }
    public void OnClick()
    {
        GameController.instance.database.Setup(level.world,level.levelID);
        
        GameController.instance.player.weapon = playerWeapon;
        GameController.instance.enemy.hp = level.enemy.hp;
        GameController.instance.enemy.avoidChance = level.enemy.avoidChance;
        GameController.instance.enemy.attackDelay = level.enemy.attackDelay;
        GameController.instance.enemy.attackThreshold = level.enemy.attackThreshold;
        GameController.instance.enemy.attackChance = level.enemy.attackChance;
        SceneLoader.LoadScene(level.levelName);
    }
}
