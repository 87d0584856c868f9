// Stand-in for Unity's UI package (UnityEngine.UI): Text, Image, Button, Toggle and CanvasScaler keep what
// the game sets on them; a Button prints its name when clicked and calls its listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public float lineSpacing = 1f;
        public bool resizeTextForBestFit;
        public int resizeTextMaxSize = 40;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick;

        public Button()
        {
            onClick = new ButtonClickedEvent(this);
        }

        public class ButtonClickedEvent
        {
            readonly Button owner;
            readonly List<Action> listeners = new List<Action>();

            public ButtonClickedEvent(Button owner)
            {
                this.owner = owner;
            }

            public void AddListener(Action call)
            {
                listeners.Add(call);
            }

            public void Invoke()
            {
                Console.WriteLine("Button clicked: " + owner.name);
                foreach (Action call in listeners.ToArray())
                {
                    call();
                }
            }
        }
    }

    public class Toggle : MonoBehaviour
    {
        /// <summary>
        /// A plain field: setting it calls no listener, unlike Unity's Toggle, whose isOn setter
        /// raises onValueChanged when the value changes.
        /// </summary>
        public bool isOn;
    }

    public class CanvasScaler : MonoBehaviour
    {
        public float matchWidthOrHeight;
    }
}
