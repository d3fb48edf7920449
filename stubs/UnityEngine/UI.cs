// Stand-in of the Unity engine: UI components (Text, Image, Button), events, the event system and
// the event trigger of the hold buttons. They keep their state; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Clone(Func<Object, Object> map);
    }

    /// <summary>Persistent calls (target and method, as a scene wires them) and runtime listeners.</summary>
    public class UnityEvent : UnityEventBase
    {
        private List<(Object Target, string Method, object[] Args)> _Persistent = new List<(Object, string, object[])>();
        [NonSerialized] private List<UnityAction> _Listeners = new List<UnityAction>();

        /// <summary>Host side: what a scene's Inspector wiring does (target.Method(args) on Invoke).</summary>
        public void AddPersistentListener(Object target, string methodName, params object[] args)
        {
            _Persistent.Add((target, methodName, args));
        }

        public void Invoke()
        {
            foreach (var (target, method, args) in _Persistent.ToList())
            {
                if (target == null) continue;
                MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .First(x => x.Name == method && x.GetParameters().Length == args.Length);
                try { m.Invoke(target, args); }
                catch (TargetInvocationException e) { Engine.Report(e.InnerException); }
            }
            foreach (UnityAction call in _Listeners.ToList()) call();
        }

        internal override UnityEventBase Clone(Func<Object, Object> map)
        {
            UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType());
            copy._Persistent = _Persistent.Select(p => (map(p.Target), p.Method, p.Args)).ToList();
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult { }

    /// <summary>The pointer is over UI while the host presses a UI object.</summary>
    public class EventSystem : UIBehaviour
    {
        internal static bool _PointerOverUI;
        private static EventSystem _Current;

        public static EventSystem current
        {
            get
            {
                if (_Current == null) _Current = Engine.Components.OfType<EventSystem>().FirstOrDefault(e => !e._Destroyed);
                return _Current;
            }
            set { _Current = value; }
        }

        public bool IsPointerOverGameObject() { return _PointerOverUI; }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            if (_PointerOverUI) raycastResults.Add(new RaycastResult());
        }
    }

    public enum EventTriggerType { PointerDown = 2, PointerUp = 3 }

    public class EventTrigger : MonoBehaviour
    {
        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public Events.UnityEvent callback = new Events.UnityEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        /// <summary>Host side: runs the callbacks of the entries of that event type.</summary>
        public void Trigger(EventTriggerType type)
        {
            foreach (Entry e in triggers.Where(e => e.eventID == type).ToList()) e.callback.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic
    {
        private float _FillAmount = 1f;
        public Sprite sprite;
        public float fillAmount { get { return _FillAmount; } set { _FillAmount = Mathf.Clamp01(value); } }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        /// <summary>Interactable, and no CanvasGroup above it says otherwise.</summary>
        public bool IsInteractable()
        {
            if (!interactable) return false;
            for (Transform t = transform; t != null; t = t._Parent)
            {
                CanvasGroup g = t.gameObject.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable) return false;
            }
            return true;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>Stand-in of the blur image effect: only switched on and off.</summary>
    public class Blur : UnityEngine.MonoBehaviour { }
}

namespace UnityStandardAssets.Utility
{
    using UnityEngine;

    /// <summary>Stand-in: moves its object each frame by its speed, in its own space.</summary>
    public class AutoMoveAndRotate : MonoBehaviour
    {
        public Vector3 moveUnitsPerSecond;

        private void Update()
        {
            transform.Translate(moveUnitsPerSecond * Time.deltaTime);
        }
    }
}
