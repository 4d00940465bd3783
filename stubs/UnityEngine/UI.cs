// Stand-in for Unity's UI and Events (not the real engine). The console is the renderer:
// a Text that is active in the hierarchy prints "name: text" each time it shows a new text.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color;
        public Font font;
        public int fontSize = 14;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        private string shown = "";

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            return new TextGenerationSettings { fontSize = fontSize, scaleFactor = 1 };
        }

        internal static void Render()
        {
            foreach (Text item in PlayerLoop.Live<Text>())
            {
                if (item.text != item.shown)
                {
                    Console.WriteLine(item.gameObject.name + ": " + item.text);
                    item.shown = item.text;
                }
            }
        }
    }

    public struct TextGenerationSettings
    {
        public int fontSize;
        public float scaleFactor;
    }

    /// <summary>
    /// A plain estimate: each character is half the font size wide, each line the font size high.
    /// </summary>
    public class TextGenerator
    {
        public float GetPreferredWidth(string text, TextGenerationSettings settings)
        {
            int longest = text.Split('\n').Max(line => line.Length);
            return longest * settings.fontSize * 0.5f * settings.scaleFactor;
        }

        public float GetPreferredHeight(string text, TextGenerationSettings settings)
        {
            return text.Split('\n').Length * settings.fontSize * settings.scaleFactor;
        }
    }

    public class Image : Behaviour
    {
        public Color color;
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>
    /// Shows its text through textComponent, as the engine's input field does.
    /// </summary>
    public class InputField : Behaviour
    {
        public Text textComponent;
        private string value = "";

        public string text
        {
            get { return value; }
            set
            {
                this.value = value;
                if (textComponent != null)
                {
                    textComponent.text = value;
                }
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction listener)
        {
            listeners.Add(listener);
        }

        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToList())
            {
                listener();
            }
        }
    }
}
