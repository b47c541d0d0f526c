/*
 * Guides the player through a fixed list of actions. ChangeUI shows the current action's prompt
 * and opens input. CheckAction accepts only the matching trigger, performs it, hides the prompt
 * and moves on to the next action. Five seconds after the last action it returns to the main menu.
 */
using UnityEngine;
using KetosGames.SceneTransition;
using UnityEngine.SceneManagement;

public class TutorialInputCheck : MonoBehaviour
{
    [System.Serializable]
    public struct Action
    {
        public string trigger;
        public GameObject UI;
    }
    public PlayerCombatBehaviour combat;
    public Action[] actions;
    public int actionId;
    public GameObject UiInstantiated;
    public string[] magicTriggers;
    public bool CanDoAction;
    void Start()
    {
        Invoke("ChangeUI", 1f);
    }

    public void CheckAction(string trigger)
    {
        if (CanDoAction == false) return;
        if(trigger == actions[actionId].trigger)
        {
            // A magic trigger also starts the DoMagic animation and picks the spell with the same
            // name.
            for (int i = 0; i < magicTriggers.Length; i++)
            {
                if(magicTriggers[i] == trigger)
                {
                    combat.DoAction("DoMagic",0);
                    combat.getSpell(trigger);
                }
            }
            // Every tutorial action asks for 1 stamina, magic ones included.
            combat.DoAction(trigger,1);
            actions[actionId].UI.SetActive(false);
            CanDoAction = false;
            actionId++;
            if (actionId < actions.Length)
            {
                
                Invoke("ChangeUI", 1.5f);
            }
            else
            {
                
                Invoke("Menu", 5f);
            }
        }
    }
    public void Menu()
    {
        PlayerPrefs.SetString("NextScene", "MainMenu");
        SceneLoader.LoadScene("MainMenu");
    }
    public void ChangeUI()
    {
        UiInstantiated = actions[actionId].UI;

        UiInstantiated.SetActive(true);
        CanDoAction = true;
    }
}
