// Stand-in for Unity (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): the UI
// components, events and drag handlers that the game's scripts call. Nothing is drawn; a click is
// the host invoking a button's onClick.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();

        /// <summary>
        /// Clears every listener, while Unity's RemoveAllListeners drops only those added by
        /// AddListener and keeps persistent ones.
        /// </summary>
        public void RemoveAllListeners() { calls.Clear(); }

        // A copied object's events call the copied parts, as Unity's persistent listeners do.
        internal UnityEventBase Copy(Func<object, object> remap)
        {
            UnityEventBase e = (UnityEventBase)MemberwiseClone();
            e.calls = calls.Select(d => d.Target == null || remap(d.Target) == d.Target ? d : Delegate.CreateDelegate(d.GetType(), remap(d.Target), d.Method)).ToList();
            return e;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
                call();
        }
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { calls.Add(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (UnityAction<T0, T1> call in calls.ToArray())
                call(arg0, arg1);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }

    public class PointerEventData
    {
        public Vector2 position;
        /// <summary>
        /// The event system argument is dropped here, while Unity's PointerEventData keeps it as
        /// its eventSystem.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
