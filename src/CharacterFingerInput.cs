/*
 * Turns player input into actions on the PlayerCombatBehaviour of the same object. Lean Touch
 * swipes become rolls or an attack, UI buttons call the same actions, and spell gestures from
 * DragDetector or spell buttons cast when the spell bar is full. Subscriptions are made in
 * OnEnable and dropped in OnDisable, so a disabled character stops reacting.
 */
using UnityEngine;
using Lean.Touch;
using System;

public class CharacterFingerInput : MonoBehaviour
{
    private Animator anim;
    private PlayerCombatBehaviour combat;
    private DragDetector pattern;
    public static Action<GesturePattern> OnGesture;

	// Use this for initialization
	void Start ()
    {
        anim = GetComponent<Animator>();
        combat = GetComponent<PlayerCombatBehaviour>();
        pattern = FindObjectOfType<DragDetector>();
    }

    protected virtual void OnEnable()
    {
        // Hook into the OnFingerSwipe event
        LeanTouch.OnFingerSwipe += OnFingerSwipe;
        DragDetector.OnGesture += OnCastSpell;
    }

    protected virtual void OnDisable()
    {
        // Unhook the OnFingerSwipe event
        LeanTouch.OnFingerSwipe -= OnFingerSwipe;
        DragDetector.OnGesture -= OnCastSpell;
    }

    public void OnRollButtonPress(string s)
    {
        combat.DoAction(s, combat.status.StaminaRoll);
        combat.NormalizeTime();
    }
    public void OnAttackButtonPress()
    {
        combat.Attack();
        combat.NormalizeTime();
    }
    public void OnSpellButton(string s)
    {
        OnCastSpell(s);
    }

    void OnCastSpell(string trigger)
    {
        if (combat.enemy.dead || Time.timeScale == 0 || combat.started == false)
            return;
        // CanMagic succeeds only when the bar is above 98% and then empties it, so each spell
        // costs one full bar.
        if (combat.status.CanMagic())
        {
            
                combat.DoAction("DoMagic", 0);
                combat.DoAction(trigger, 10);
                combat.getSpell(trigger);
            
        }
    }

    public void OnFingerSwipe(LeanFinger finger)
    {
        if (combat.enemy.dead || Time.timeScale == 0 || combat.started == false)
            return;
        // Swipes are ignored during an attack, and while DragDetector is dragging or has
        // recognized a pattern, so drawing a spell shape doesn't also trigger a roll.
        if (!combat.attacking && !pattern.beingDragged && !pattern.patterRecognized)
        {
            // The dominant axis picks the action: (-50, 20) has x below -20, so it rolls left. Up
            // attacks and down rolls back, while exact diagonals match no branch.
            Vector2 v2 = finger.SwipeScreenDelta;
            if (v2.x < -Mathf.Abs(v2.y))
            {
                combat.DoAction("Roll_L", combat.status.StaminaRoll);
                combat.NormalizeTime();
            }

            if (v2.x > Mathf.Abs(v2.y))
            {
                combat.DoAction("Roll_R", combat.status.StaminaRoll);
                combat.NormalizeTime();
            }
            if (v2.y < -Mathf.Abs(v2.x))
            {
                combat.DoAction("Roll_B", combat.status.StaminaRoll);
                combat.NormalizeTime();
            }

            if (v2.y > Mathf.Abs(v2.x))
            {
                combat.Attack();
                combat.NormalizeTime();
            }
        }
    }
}
