// Starts the game from its boot scene and plays one session as a player would, printing what the
// screen shows at each step. It also plays the rest of Unity's part: the animation clips' events
// (swings, dodges, casts, getting up) and the weapons' contacts. Rolls are random, so runs differ.
using System;
using System.Linq;
using Lean.Touch;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs one scripted session and, between clicks, carries out by hand what the animator's clip
/// events and the weapons' contacts would do, using each fighter's animator triggers as the cue.
/// </summary>
public static class Program
{
    /// <summary>
    /// Middle of the 1280 by 720 screen that Screen reports; every swipe starts here.
    /// </summary>
    static readonly Vector2 centre = new Vector2(640, 360);

    public static void Main()
    {
        // Must come before Boot, since Host finds each scene's builder by name in the table that
        // Register fills.
        Scenes.Register();
        Host.Boot("Boot");
        Host.Run(0.5f);
        Click("Play");
        Say("Main menu: gold " + TextOf("Gold") + "; worlds: " + string.Join(", ", Scenes.Worlds.Select(w => TextOf(w))));
        Click("Forest");
        // A level whose hp text is empty is printed as locked.
        foreach (LevelSelectionButton level in UnityEngine.Object.FindObjectsOfType<LevelSelectionButton>())
            Say("  level " + level.Id.text + ": enemy hp " + (level.hp.text == "" ? "(locked)" : level.hp.text));
        Click("1");
        Host.Run(8);
        // At most three fights, stopping at the first win. Each loss clicks Restart, the third one
        // too: with losses at tries 1, 2 and 3, Restart is clicked three times and the loop ends
        // on tries = 4 without fighting again.
        for (int tries = 1; tries <= 3 && !Fight(); tries++)
            Click("Restart");
        // Instantiated copies of the CanvasWinner asset carry the (Clone) suffix, so this name
        // tells whether the last fight ended on the win screen.
        if (GameObject.Find("CanvasWinner(Clone)") == null)
        {
            Click("Menu");
            Host.Run(0.5f);
        }
        else
        {
            Say("Win screen: gold +" + TextOf("Gold") + ", " + FindStar() + ", bonus " + TextOf("BonusValue"));
            if (GameObject.Find("Bonus") != null)
            {
                Click("Bonus");
                Say("Bonus video watched: gold now " + GameController.instance.player.gold);
            }
            Click("NextMap");
            Host.Run(0.5f);
            Click("Fight");
            Host.Run(2);
            // Pauses and then resumes the next level, printing the player's started flag after
            // each step.
            Click("PauseButton");
            Host.Run(1);
            Say("Paused; player started: " + UnityEngine.Object.FindObjectOfType<PlayerCombatBehaviour>().started);
            Click("Resume");
            Host.Run(1);
            Say("Resumed; player started: " + UnityEngine.Object.FindObjectOfType<PlayerCombatBehaviour>().started);
            Click("PauseButton");
            Host.Run(0.2f);
            Click("Menu");
            Host.Run(0.5f);
        }
        Click("Play");
        Say("Back in the main menu: gold " + TextOf("Gold"));
        Application.Quit();
    }

    // Plays the level until a fighter falls; true when the player won.
    static bool Fight()
    {
        Click("Fight");
        PlayerCombatBehaviour player = UnityEngine.Object.FindObjectOfType<PlayerCombatBehaviour>();
        AICombatBehaviour enemy = UnityEngine.Object.FindObjectOfType<AICombatBehaviour>();
        Say(SceneManager.GetActiveScene().name + ": player hp " + player.status.maxHp + ", enemy hp " + enemy.status.maxHp + "; " + GUI.labels.FirstOrDefault());
        // Each step runs 0.25 s of host time, so the loop gives up after 600 steps (150 s, plus
        // the waits inside Animate) even if nobody falls.
        for (int step = 0; step < 600 && !player.dead && !enemy.dead; step++)
        {
            if (player.status.currentSpellPoints >= player.status.maxSpellPoints)
            {
                Say("Player draws a V: Fire");
                // With a full spell bar the player draws a V through five points; it matches the
                // Fire template in Scenes.Patterns because strokes are compared after resizing.
                Host.Drag(GameObject.Find("GestureArea"), new Vector2(200, 500), new Vector2(300, 300), new Vector2(400, 100), new Vector2(500, 300), new Vector2(600, 500));
            }
            else if (step % 4 == 0)
                LeanTouch.Swipe(centre, centre + new Vector2(0, 200));
            // Hp is sampled before the clip events and the run, so a bar line is printed only for
            // steps that changed it.
            int playerHp = player.status.GetHp(), enemyHp = enemy.status.GetHp();
            Animate(player);
            Animate(enemy);
            Host.Run(0.25f);
            if (playerHp != player.status.GetHp() || enemyHp != enemy.status.GetHp())
                Say("  hp bars: player " + Bar(player) + ", enemy " + Bar(enemy));
        }
        Host.Run(1);
        Say(player.dead ? "The player falls." : "The enemy falls.");
        return enemy.dead;
    }

    // What the animator's clips would do for the triggers set on this fighter.
    static void Animate(CombatBehaviour fighter)
    {
        Animator anim = fighter.GetComponent<Animator>();
        // Take consumes each trigger, so each one is acted on once. The || short-circuits: when
        // Attack is set, CloseAttack stays set and swings on the next call.
        if (Take(anim, "Attack") || Take(anim, "CloseAttack"))
            Swing(fighter);
        if (Take(anim, "DoMagic"))
        {
            // Fire is cleared whichever spell was cast; CastSpell runs for any DoMagic.
            Take(anim, "Fire");
            fighter.gameObject.SendMessage("CastSpell");
        }
        foreach (string roll in new[] { "Roll_L", "Roll_R", "Roll_B" })
            if (Take(anim, roll))
            {
                fighter.gameObject.SendMessage("PlayRollSound");
                Say("  " + fighter.name + " rolls (" + roll + ")");
            }
        if (Take(anim, "Damage"))
        {
            // The hit fighter stays down 0.3 s before GotUp.
            Host.Run(0.3f);
            fighter.gameObject.SendMessage("GotUp");
        }
    }

    static void Swing(CombatBehaviour fighter)
    {
        CombatBehaviour target = fighter.enemy;
        fighter.gameObject.SendMessage("OnAttackStart");
        fighter.gameObject.SendMessage("PlaySwishSound");
        fighter.gameObject.SendMessage("letEnemyTryAvoidAttack");
        // Below a time scale of 1 the game is in slow motion; on a coin flip the script then
        // swipes left from the centre.
        if (Time.timeScale < 1)
        {
            Say("  slow motion: the enemy swings");
            if (UnityEngine.Random.Range(0, 2) == 0)
                LeanTouch.Swipe(centre, centre + new Vector2(-200, 0));
        }
        Animator targetAnim = target.GetComponent<Animator>();
        // Read before the contact and without resetting, so the roll triggers are still set when
        // Animate(target) plays the roll.
        bool dodged = new[] { "Roll_L", "Roll_R", "Roll_B" }.Any(r => targetAnim.GetBool(r));
        Host.Run(0.2f);
        fighter.gameObject.SendMessage("ActiveDamageTrigger");
        // Only an undodged swing reaches the target's collider.
        if (!dodged)
            fighter.weapon.gameObject.SendMessage("OnTriggerEnter", target.GetComponent<Collider>());
        Host.Run(0.2f);
        fighter.gameObject.SendMessage("ResetDamageTrigger");
        fighter.gameObject.SendMessage("OnAttackEnd");
        Say("  " + fighter.name + " swings" + (dodged ? ", " + target.name + " dodges" : ""));
        // The target reacts at once; if it holds an attack trigger it swings back, so Swing and
        // Animate can nest.
        Animate(target);
    }

    /// <summary>
    /// A trigger that was never set reads false.
    /// </summary>
    static bool Take(Animator anim, string trigger)
    {
        bool set = anim.GetBool(trigger);
        anim.ResetTrigger(trigger);
        return set;
    }

    static void Click(string button)
    {
        Say("> " + button);
        // Find goes by object name and presses the first match; one frame then lets the click take
        // effect.
        GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
        Host.Frame();
    }

    static string TextOf(string name) { return GameObject.Find(name).GetComponentInChildren<Text>().text; }
    /// <summary>
    /// The fill amount is cut to a whole percent: 0.456 shows as 45%.
    /// </summary>
    static string Bar(CombatBehaviour f) { return f.status.GetHp() + " (" + (int)(f.GetComponentInChildren<InGameUI>().hp.fillAmount * 100) + "%)"; }
    /// <summary>
    /// Star sprites are named Star0 to Star2, so Substring(4) gives the index. The + 1 is integer
    /// addition done before the concatenation, so Star2 prints 3 stars.
    /// </summary>
    static string FindStar() { return int.Parse(UnityEngine.Object.FindObjectOfType<EndLevelUI>().star.sprite.name.Substring(4)) + 1 + " stars"; }
    static void Say(string line) { Console.WriteLine(line); }
}
