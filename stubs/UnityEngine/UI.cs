// Stand-in for Unity's UI module (UnityEngine.UI): the widgets the scripts set — a Text's text,
// an Image's sprite, a Button, an InputField's text. Nothing is drawn; the host's `show` prints them.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }
}
