// Stand-in for Unity's UI components (UnityEngine.UI Text, Image, Button, InputField, Scrollbar) and
// UnityEngine.Experimental.UIElements.ScrollView. Not Unity: they hold what the scripts set; nothing is drawn.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        public TextAnchor alignment;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public Sprite overrideSprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Button : Selectable { }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class Scrollbar : Selectable
    {
        public float value;
    }
}

namespace UnityEngine.Experimental.UIElements
{
    public class ScrollView { }
}
