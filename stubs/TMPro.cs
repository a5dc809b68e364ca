// Stand-in for TextMeshPro (TMPro): the text and input parts the mod's builders use, holding
// their settings and listeners.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : Object { }

    public class TMP_SpriteAsset : Object { }

    public enum TextAlignmentOptions { Center }

    public class TextMeshProUGUI : Graphic
    {
        public string text;
        public float fontSize;
        public TMP_FontAsset font;
        public TMP_SpriteAsset spriteAsset;
        public TextAlignmentOptions alignment;
    }

    public class TMP_InputField : Selectable
    {
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        public UnityEvent<string> onSelect = new UnityEvent<string>();
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
        public Graphic placeholder;
        public TextMeshProUGUI textComponent;
    }
}
