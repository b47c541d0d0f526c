/*
 * Switches the main menu between its panels by toggling GameObjects, shows the player's gold, and
 * leaves for the tutorial scene or quits.
 */
using UnityEngine;
using UnityEngine.UI;
using KetosGames.SceneTransition;

public class MainMenuBehaviour : MonoBehaviour {
    public GameObject main, world, shop, settings, about;
    public Text  goldText;
    public void ShowWorlds()
    {
        main.SetActive(false);
        world.SetActive(true);
        UpdateTextGold();
    }
    public void ShowAbout()
    {
        main.SetActive(false);
        about.SetActive(true);
    }
    public void ReturnToMain()
    {
        main.SetActive(true);
        world.SetActive(false);
        about.SetActive(false);
    }
    public void ReturnToWorlds()
    {
        // An active object tagged "Worlds" must exist, or FindGameObjectWithTag returns null and
        // the SetActive call throws.
        GameObject currentLevels = GameObject.FindGameObjectWithTag("Worlds");
        GameController.instance.database.world = null;
        currentLevels.gameObject.SetActive(false);
        world.SetActive(true);
    }
    public void OpenShop()
    {
        shop.SetActive(true);
    }
    public void UpdateTextGold()
    {
        goldText.text = "$"+GameController.instance.player.gold;
    }
    public void Tutorial()
    {
        SceneLoader.LoadScene("Tutorial");
    }
    public void Quit()
    {
        Application.Quit();
    }
}
