// Stand-in for the game engine's UI, event, pointer and scene-loading namespaces, with only the
// members the game's scripts call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        /// <summary>
        /// Does nothing in this stub, where Unity resizes the image's RectTransform to the sprite's
        /// pixel size.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public class Outline : Behaviour
    {
        public Color effectColor;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEngine.Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Behaviour
    {
        public class SliderEvent : UnityEngine.Events.UnityEvent<float>
        {
        }

        float _value;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get { return _value; }
            // There is no range clamp in this stub, unlike Unity's Slider, which keeps the value
            // between minValue and maxValue.
            set
            {
                if (_value == value) return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Toggle : Behaviour
    {
        /// <summary>
        /// A plain field in this stub, so setting it fires no event, unlike Unity's Toggle, whose
        /// isOn setter invokes onValueChanged.
        /// </summary>
        public bool isOn;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Persistent calls stand for the bindings a scene file holds (target and method, with an
    /// argument given when pressed); they are copied with a prefab, pointing at the copy's objects.
    /// </summary>
    public abstract class UnityEventBase
    {
        internal List<KeyValuePair<Object, string>> persistent = new List<KeyValuePair<Object, string>>();

        public void AddPersistentListener(Object target, string method)
        {
            persistent.Add(new KeyValuePair<Object, string>(target, method));
        }

        internal UnityEventBase CopyPersistent(Func<Object, Object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (KeyValuePair<Object, string> p in persistent) copy.persistent.Add(new KeyValuePair<Object, string>(map(p.Key), p.Value));
            return copy;
        }

        protected void InvokePersistent(object arg)
        {
            foreach (KeyValuePair<Object, string> p in persistent.ToArray())
            {
                MethodInfo m = p.Key.GetType().GetMethod(p.Value);
                ParameterInfo[] ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { arg is string ? Convert.ChangeType(arg, ps[0].ParameterType) : arg };
                try
                {
                    m.Invoke(p.Key, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            Invoke(null);
        }

        public void Invoke(string arg)
        {
            InvokePersistent(arg);
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg)
        {
            InvokePersistent(arg);
            foreach (UnityAction<T0> a in listeners.ToArray()) a(arg);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene loads at the end of this frame; names match without regard to case.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }
    }
}
