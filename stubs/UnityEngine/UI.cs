// A plain stand-in for Unity's UI: a text, an image and an input field, with only the members that
// src/ calls. Nothing is drawn; the start's `show` prints what they hold.
namespace UnityEngine.UI {

    public class Graphic : MonoBehaviour {
        public Color color = new Color(1, 1, 1);
    }

    public class Text : Graphic {
        public string text = "";
    }

    public class Image : Graphic { }

    public class InputField : MonoBehaviour {
        // The Image on the field's own object.
        public Image image => GetComponent<Image>();
    }
}
