// Engine stand-in: RectTransform and the UnityEngine.UI components the scripts use; nothing is drawn.
namespace UnityEngine
{
    // Anchors and pivot are the centre: anchoredPosition is the local x/y position.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        // Bottom-left, top-left, top-right, bottom-right, from position, size, rotation and scale.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Vector3 s = lossyScale;
            float w = sizeDelta.x / 2f, h = sizeDelta.y / 2f;
            Vector3[] local = { new Vector3(-w, -h, 0), new Vector3(-w, h, 0), new Vector3(w, h, 0), new Vector3(w, -h, 0) };
            for (int i = 0; i < 4; i++) fourCornersArray[i] = position + rotation * Vector3.Scale(s, local[i]);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1f;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour { }

    public class Scrollbar : Behaviour
    {
        float s;
        public float size { get => s; set => s = Mathf.Clamp01(value); }
    }

    public class AspectRatioFitter : Behaviour
    {
        public float aspectRatio = 1f;
    }
}
