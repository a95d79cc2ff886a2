// Plain stand-in for the Unity engine: the UI components, sprites, audio and camera that the
// scripts use. Nothing is drawn; the host prints what is on screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }

        /// <summary>
        /// The rect and pivot are ignored and the sprite takes the texture's name, whereas Unity
        /// makes a sprite from that area of the texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(texture.name); }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { name = "Texture " + width + "x" + height; }

        /// <summary>No image is decoded: the stand-in draws nothing. It takes any non-empty file.</summary>
        public bool LoadImage(byte[] data)
        {
            name = "loaded image";
            return data != null && data.Length > 0;
        }
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;

        /// <summary>Prints the clip's name where a player would hear it.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (volume > 0 && clip != null) Console.WriteLine("Sound: " + clip.name);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T arg);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) Call(() => call()); }

        /// <summary>A listener's exception is printed, and the other listeners still run.</summary>
        internal static void Call(Action call)
        {
            try { call(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public class UnityEvent<T>
    {
        readonly List<UnityAction<T>> listeners = new List<UnityAction<T>>();
        public void AddListener(UnityAction<T> call) { listeners.Add(call); }
        public void Invoke(T arg) { foreach (UnityAction<T> call in listeners.ToArray()) UnityEvent.Call(() => call(arg)); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        /// <summary>
        /// No pointer input reaches this stub, so onClick fires only when code calls Invoke on it.
        /// </summary>
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField : Selectable
    {
        public string text = "";
        /// <summary>Fired when the user has finished typing.</summary>
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public Sprite image;
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
        }

        int current;
        public List<OptionData> options = new List<OptionData>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        /// <summary>As in Unity, a change of value calls the listeners.</summary>
        public int value
        {
            get { return current; }
            set
            {
                int clamped = Math.Clamp(value, 0, Math.Max(options.Count - 1, 0));
                if (clamped == current || options.Count == 0) return;
                current = clamped;
                onValueChanged.Invoke(current);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        /// <summary>
        /// Unity's EventSystem.current is null until an EventSystem component exists in a scene.
        /// Here it is always a plain object, and nothing sets currentSelectedGameObject.
        /// </summary>
        public static EventSystem current = new EventSystem();
        public GameObject currentSelectedGameObject;
    }
}
