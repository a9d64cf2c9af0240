// Stand-in for the Unity engine (written for this project, not Unity's code): UnityEvent and the UI
// components, with the event-system interfaces the host uses for clicks and drags.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A listener as a scene stores it: a target object, a method name and an optional fixed argument.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object[] arguments;
    }

    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> persistentCalls = new List<PersistentCall>();

        /// <summary>Wires a listener as the Inspector would; it is cloned and re-pointed with its object.</summary>
        public void AddPersistentListener(Object target, string methodName, params object[] arguments) =>
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, arguments = arguments });

        internal UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            copy.persistentCalls = persistentCalls.Select(c => new PersistentCall
            {
                target = (Object)Cloner.CopyValue(c.target, map),
                methodName = c.methodName,
                arguments = c.arguments.Select(a => Cloner.CopyValue(a, map)).ToArray()
            }).ToList();
            return copy;
        }

        protected void InvokePersistent(params object[] eventArgs)
        {
            foreach (var call in persistentCalls.ToList())
            {
                if (!call.target) continue;
                var args = call.arguments.Length > 0 ? call.arguments : eventArgs;
                var method = Candidates(call).FirstOrDefault(m => Fits(m, args));
                if (method == null && call.arguments.Length == 0) { method = Candidates(call).FirstOrDefault(m => m.GetParameters().Length == 0); args = new object[0]; }
                if (method == null) throw new MissingMethodException(call.target.GetType().Name, call.methodName);
                try { method.Invoke(call.target, args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }

        static IEnumerable<MethodInfo> Candidates(PersistentCall call)
        {
            for (var t = call.target.GetType(); t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == call.methodName) yield return m;
        }

        static bool Fits(MethodInfo m, object[] args)
        {
            var ps = m.GetParameters();
            return ps.Length == args.Length && ps.Zip(args, (p, a) => a == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(a)).All(x => x);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction> runtime = new List<UnityAction>();
        public void AddListener(UnityAction call) => runtime.Add(call);
        public void Invoke()
        {
            InvokePersistent();
            foreach (var a in runtime.ToList()) a();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction<T0>> runtime = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => runtime.Add(call);
        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (var a in runtime.ToList()) a(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public struct RaycastResult
    {
        public Vector3 worldPosition;
    }

    public class PointerEventData
    {
        public Vector2 position;
        public Camera enterEventCamera;
        public RaycastResult pointerCurrentRaycast;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = string.Empty;
        public string text { get => m_Text; set => m_Text = value ?? string.Empty; }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
        [NonSerialized] Material ownMaterial;
        /// <summary>
        /// Reading material before one is set makes a new Material for this image, while Unity's
        /// Graphic returns a shared default material instead.
        /// </summary>
        public Material material { get => ownMaterial ?? (ownMaterial = new Material()); set => ownMaterial = value; }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public Image image => GetComponent<Image>();
        protected bool Usable => isActiveAndEnabled && interactable;
    }

    /// <summary>
    /// OnPointerClick ignores its eventData, so a click with any pointer button counts, while
    /// Unity's Button reacts only to the left button.
    /// </summary>
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>A click does nothing unless the button is active and interactable.</summary>
        public void OnPointerClick(PointerEventData eventData) { if (Usable) onClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;

        public bool isOn
        {
            get => m_IsOn;
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }

        /// <summary>
        /// As with Button, eventData is ignored here, while Unity's Toggle reacts only to
        /// left-button clicks.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { if (Usable) isOn = !isOn; }
    }

    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        [SerializeField] string m_Text = string.Empty;

        public string text
        {
            get => m_Text;
            set { value = value ?? string.Empty; if (m_Text == value) return; m_Text = value; onValueChanged.Invoke(value); }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public Sprite image;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged = new DropdownEvent();
        public List<OptionData> options = new List<OptionData>();
        [SerializeField] int m_Value;

        /// <summary>Ignored when equal or when there are no options; else clamped, and onValueChanged fires.</summary>
        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, options.Count - 1);
                onValueChanged.Invoke(m_Value);
            }
        }

        public void AddOptions(List<string> texts) => options.AddRange(texts.Select(t => new OptionData(t)));
        /// <summary>
        /// The stored value is left as it was, while Unity's ClearOptions also resets the value to
        /// 0.
        /// </summary>
        public void ClearOptions() => options.Clear();
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition = 1;
    }
}
