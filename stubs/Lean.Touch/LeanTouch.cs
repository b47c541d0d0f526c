// Stand-in for Lean Touch (Lean.Touch): the host reports a finger put down at one screen point and
// lifted at another, and OnFingerSwipe gets it with the difference as its swipe.
using System;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public Vector2 StartScreenPosition, ScreenPosition;
        public Vector2 SwipeScreenDelta { get { return ScreenPosition - StartScreenPosition; } }
    }

    public static class LeanTouch
    {
        public static event Action<LeanFinger> OnFingerSwipe;

        public static void Swipe(Vector2 down, Vector2 up)
        {
            OnFingerSwipe?.Invoke(new LeanFinger { StartScreenPosition = down, ScreenPosition = up });
        }
    }
}
