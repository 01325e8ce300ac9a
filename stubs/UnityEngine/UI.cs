// Stand-in for Unity's UI package (not Unity's code): the parts the game's screens use. Nothing is
// drawn; a Text prints each change of what it shows.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public sealed class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public sealed class Text : Graphic
    {
        string shown = "";

        public string text
        {
            get => shown;
            set
            {
                if (value == shown) return;
                shown = value ?? "";
                Host.Print($"Text {name}: {shown}");
            }
        }
    }

    public sealed class Slider : Behaviour
    {
        public float value;
    }

    public sealed class Outline : Behaviour
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
    }
}
