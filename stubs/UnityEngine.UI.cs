// Stand-in for Unity's UI package (UnityEngine.UI): the components the mod builds screens from,
// holding their settings; a button's onClick holds and invokes its listeners.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Tiled }

        public Sprite sprite;
        public Type type;

        /// <summary>Sizes the object to its sprite.</summary>
        public void SetNativeSize()
        {
            // Unity takes the size from the sprite's pixel rect and pixels per unit, for simple
            // and filled images only; this stub copies the sprite's own size field, 100 by 100
            // unless set, whatever the image type.
            if (sprite != null && GetComponent<RectTransform>() is RectTransform rect)
            {
                rect.sizeDelta = sprite.size;
            }
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        public string text;
        public Font font;
        public int fontSize = 14;
        public TextAnchor alignment;
        public FontStyle fontStyle;
        public float lineSpacing = 1f;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        internal override Component CloneFor(GameObject owner)
        {
            var b = (Button)base.CloneFor(owner);
            b.onClick = new ButtonClickedEvent();
            return b;
        }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, IntegerNumber }

        public string text = "";
        public ContentType contentType;
        public UnityEvent<string> onValueChange = new UnityEvent<string>();
        public Graphic placeholder;
        public Text textComponent;
    }

    public class Toggle : Selectable
    {
        public Graphic graphic;
    }

    public class Scrollbar : Selectable
    {
        public enum Direction { BottomToTop }

        public Direction direction;
        public RectTransform handleRect;
    }

    public class ScrollRect : MonoBehaviour
    {
        public enum ScrollbarVisibility { AutoHideAndExpandViewport }

        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public float scrollSensitivity = 1f;
        public Scrollbar verticalScrollbar;
        public ScrollbarVisibility verticalScrollbarVisibility;
        public float verticalScrollbarSpacing;
    }

    public class RectMask2D : MonoBehaviour { }

    public class ContentSizeFitter : MonoBehaviour
    {
        public enum FitMode { Unconstrained, PreferredSize }

        public FitMode verticalFit;
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }

    public class VerticalLayoutGroup : MonoBehaviour
    {
        public float spacing;
        public bool childControlHeight = true;
        public bool childControlWidth = true;
        public bool childForceExpandHeight = true;
        public bool childForceExpandWidth = true;
        public TextAnchor childAlignment;
    }

    public class CanvasScaler : MonoBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize }

        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution;
    }

    public class GraphicRaycaster : MonoBehaviour { }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public RectTransform template;
        public Text captionText;
        public Text itemText;
        public Il2CppSystem.Collections.Generic.List<OptionData> options = new Il2CppSystem.Collections.Generic.List<OptionData>();
    }
}
