// Stand-in for Unity's UI components, UnityEvent and the SceneManagement namespace.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public class Toggle : Selectable
    {
        /// <summary>
        /// A plain field: setting it fires nothing here, while Unity's isOn property raises
        /// onValueChanged.
        /// </summary>
        public bool isOn;
    }

    public class Outline : MonoBehaviour
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Persistent calls (the bindings an inspector makes, copied by Instantiate) run first, then added listeners.</summary>
    [Serializable]
    public class UnityEvent
    {
        [SerializeField] private List<PersistentCall> persistentCalls = new List<PersistentCall>();
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        /// <summary>Binds a public method of a scene object, as the inspector does (not Unity runtime API).</summary>
        public void AddPersistentListener(UnityAction call)
        {
            persistentCalls.Add(new PersistentCall { target = (Object)call.Target, methodName = call.Method.Name });
        }

        public void AddPersistentListener(UnityAction<int> call, int argument)
        {
            persistentCalls.Add(new PersistentCall { target = (Object)call.Target, methodName = call.Method.Name, intArgument = argument, hasArgument = true });
        }

        public void Invoke()
        {
            foreach (PersistentCall call in persistentCalls)
            {
                if (call.target)
                {
                    call.target.GetType().GetMethod(call.methodName, call.hasArgument ? new[] { typeof(int) } : Type.EmptyTypes)
                        .Invoke(call.target, call.hasArgument ? new object[] { call.intArgument } : null);
                }
            }
            listeners.ForEach(listener => listener());
        }

        [Serializable]
        private class PersistentCall
        {
            public Object target;
            public string methodName;
            public int intArgument;
            public bool hasArgument;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Empty in this stub, with none of Unity's scene loading methods.
    /// </summary>
    public static class SceneManager
    {
    }
}
