using System;
using System.IO;
using System.Reflection;
using Lean.Touch;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game from its boot scene in the example's scenes, with its own saved
// preferences, and plays the host's part: frames, clicks, swipes, drags, animation events, contacts.
public abstract class GameTest
{
    protected static readonly Vector2[] V = { new Vector2(200, 500), new Vector2(300, 300), new Vector2(400, 100), new Vector2(500, 300), new Vector2(600, 500) };

    static GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"));
    }

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        Scenes.Register();
    }

    // The boot scene, then the main menu it loads.
    protected static void Boot()
    {
        Host.Boot("Boot");
        Host.Frame();
        Host.Frame();
    }

    // Level n of the first world, opened and chosen from the menu; the fight started unless told.
    protected static PlayerCombatBehaviour Level(int n, bool fight = true)
    {
        if (PlayerPrefs.GetInt("W0L" + (n - 1), -1) == -1)
            PlayerPrefs.SetInt("W0L" + (n - 1), 0);
        Boot();
        Click("Play");
        Click("Forest");
        Click(n.ToString());
        if (fight)
            Click("Fight");
        return Find<PlayerCombatBehaviour>();
    }

    protected static void Click(string button)
    {
        GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
        Host.Frame();
    }

    protected static void Swipe(float x, float y) { LeanTouch.Swipe(new Vector2(640, 360), new Vector2(640 + x, 360 + y)); }
    protected static void Draw(params Vector2[] stroke) { Host.Drag(GameObject.Find("GestureArea"), stroke); }
    protected static void Contact(CombatBehaviour attacker) { attacker.weapon.gameObject.SendMessage("OnTriggerEnter", attacker.enemy.GetComponent<Collider>()); }
    protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
    protected static AICombatBehaviour Enemy { get { return Find<AICombatBehaviour>(); } }
    protected static string Scene { get { return SceneManager.GetActiveScene().name; } }
    protected static bool Trigger(Component c, string name) { return c.GetComponent<Animator>().GetBool(name); }
    protected static float Stamina(CombatBehaviour c) { return (float)Field(c.status, "currentStamina"); }
    protected static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o); }
}
