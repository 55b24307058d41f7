// Stand-in for Unity UI (UnityEngine.UI), UnityEngine.Events and UnityEngine.EventSystems: the members the game calls.
// UnityEvent.AddPersistentListener is not Unity API: it is what an inspector-wired listener is, a target and a method
// name, so that Instantiate points the copy's listener at the copied target.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method;
        public object arg;
    }

    [Serializable]
    public class UnityEvent
    {
        public List<PersistentCall> calls = new List<PersistentCall>();
        public List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void AddPersistentListener(Object target, string method, object arg = null) => calls.Add(new PersistentCall { target = target, method = method, arg = arg });

        public void Invoke()
        {
            foreach (var c in calls.ToArray())
            {
                var m = c.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .First(x => x.Name == c.method && x.GetParameters().Length == (c.arg == null ? 0 : 1));
                m.Invoke(c.target, c.arg == null ? null : new[] { c.arg });
            }
            foreach (var l in listeners.ToArray())
                l();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        public float fillAmount = 1;
        public int fillOrigin;
        public void SetNativeSize()
        {
            if (sprite != null && rectTransform != null)
                rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// A plain field here: setting it neither clamps to the slider's range nor raises an event,
        /// unlike Unity's Slider.value.
        /// </summary>
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
