// Stand-in for Unity's UI (UnityEngine.UI): widgets that keep their state and draw nothing.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        Material mMaterial;

        public Material material
        {
            get { return mMaterial != null ? mMaterial : (mMaterial = new Material()); }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;

        // One line of fontSize units per line of text.
        public float preferredHeight
        {
            get { return fontSize * (text ?? "").Split('\n').Length; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        Sprite mOverrideSprite;

        public Sprite overrideSprite
        {
            get { return mOverrideSprite != null ? mOverrideSprite : sprite; }
            set { mOverrideSprite = value; }
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0f;
        public float maxValue = 1f;
        float m_Value;

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v != m_Value)
                {
                    m_Value = v;
                    onValueChanged.Invoke(v);
                }
            }
        }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }

    /// <summary>
    /// A plain field in this stub, so setting it moves no content, unlike Unity, whose setter
    /// scrolls the content.
    /// </summary>
    public class ScrollRect : MonoBehaviour
    {
        public Vector2 normalizedPosition;
    }
}
