// Stand-in for Unity's UI (UnityEngine.UI): graphics that hold what the text screen prints.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1);
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        public void SetNativeSize()
        {
            ((RectTransform)transform).sizeDelta = sprite == null ? Vector2.zero : sprite.m_Size;
        }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public float preferredWidth => text.Length * 30f;
    }
}
