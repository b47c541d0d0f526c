/*
 * Turns swipes and recognised gestures into tutorial triggers for TutorialInputCheck instead of
 * acting on the player directly. Handlers are added in OnEnable and removed in OnDisable, so a
 * disabled object stops getting events.
 */
using UnityEngine;
using Lean.Touch;
using System;

public class TutorialInputController : MonoBehaviour
{
    private PlayerCombatBehaviour combat;
    private DragDetector pattern;
    public static Action<GesturePattern> OnGesture;
    public TutorialInputCheck tutorial;

    void Start()
    {
        combat = GetComponent<PlayerCombatBehaviour>();
        pattern = FindObjectOfType<DragDetector>();
    }

    protected virtual void OnEnable()
    {
        LeanTouch.OnFingerSwipe += OnFingerSwipe;
        DragDetector.OnGesture += OnCastSpell;
    }
    protected virtual void OnDisable()
    {
        LeanTouch.OnFingerSwipe -= OnFingerSwipe;
        DragDetector.OnGesture -= OnCastSpell;
    }

    void OnCastSpell(string trigger)
    {
        tutorial.CheckAction(trigger);
    }

    public void OnFingerSwipe(LeanFinger finger)
    {
        // Swipes are ignored once the enemy is dead, while paused at timeScale 0, during an
        // attack, or while a drag or gesture pattern is active.
        if (combat.enemy.dead || Time.timeScale == 0) return;
        if (combat.attacking == false && pattern.beingDragged == false && pattern.patterRecognized == false)
        {
            Vector2 swipe = finger.SwipeScreenDelta;

            // The dominant axis decides the action: a swipe of (-50, 20) gives Roll_L, and an
            // exact diagonal matches none.
            if (swipe.x < -Mathf.Abs(swipe.y))
            {
                tutorial.CheckAction("Roll_L");
            }

            if (swipe.x > Mathf.Abs(swipe.y))
            {
                 tutorial.CheckAction("Roll_R");
            }

            if (swipe.y < -Mathf.Abs(swipe.x))
            {
                tutorial.CheckAction("Roll_B");
            }

            if (swipe.y > Mathf.Abs(swipe.x))
            {
                tutorial.CheckAction("Attack");
            }
        }
    }
}
