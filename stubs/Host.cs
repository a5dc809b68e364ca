// The host's side of the game stand-in: what the game did (dramas, tips, handed-on functions,
// conditions asked, its own methods run), a fresh world, frame stepping, and a print of an
// object tree, which is how a screen is looked at here.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace StandIn
{
    public static class Host
    {
        public static readonly List<(int id, DramaData data)> Dramas = new List<(int, DramaData)>();
        public static readonly List<string> Tips = new List<string>();
        /// <summary>Function strings handed to the game's drama and battle function handlers.</summary>
        public static readonly List<string> Functions = new List<string>();
        /// <summary>Condition strings handed to the game's evaluator.</summary>
        public static readonly List<string> Conditions = new List<string>();
        /// <summary>Condition strings that the game's evaluator holds to be true.</summary>
        public static readonly HashSet<string> TrueConditions = new HashSet<string>();
        /// <summary>The game's own patched methods, each time they ran.</summary>
        public static readonly List<string> Calls = new List<string>();
        /// <summary>Localised texts by key, as the game's language files would hold them.</summary>
        public static readonly Dictionary<string, string> Texts = new Dictionary<string, string>();

        /// <summary>An empty game: no units, no screens, no handlers, nothing stored.</summary>
        public static void Reset()
        {
            g.ui = new UIMgr();
            g.world = new WorldMgr();
            g.data = new DataMgr();
            g.events = new EventsMgr();
            g.timer = new TimerMgr();
            g.conf = new ConfMgr();
            g.res = new ResMgr();
            g.sounds = new SoundsMgr();
            g.root = new GameObject("Game");
            SceneType.battle = new SceneBattle();
            SceneType.map = new SceneMap();
            UIMask.disableFastKey = 0;
            Dramas.Clear();
            Tips.Clear();
            Functions.Clear();
            Conditions.Clear();
            TrueConditions.Clear();
            Calls.Clear();
            Texts.Clear();
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                g.timer.Step();
            }
        }

        public static WorldUnitBase AddUnit(string id, UnitSexType sex, int beauty, int grade)
        {
            var unit = new WorldUnitBase();
            unit.data.unitData.unitID = id;
            unit.data.unitData.propertyData.name = id;
            unit.data.unitData.propertyData.sex = sex;
            unit.data.unitData.propertyData.beauty = beauty;
            unit.data.dynUnitData.curGrade = grade;
            g.world.unit.AddUnit(unit);
            return unit;
        }

        /// <summary>The first button under root whose own subtree shows the given text.</summary>
        public static Button FindButton(GameObject root, string label) =>
            root.GetComponentsInChildren<Button>().FirstOrDefault(b => b.gameObject.GetComponentsInChildren<Text>().Any(t => t.text == label));

        public static void Click(GameObject root, string label) => FindButton(root, label).onClick.Invoke();

        public static string Print(GameObject go)
        {
            var sb = new StringBuilder();
            Print(go.transform, 0, sb);
            return sb.ToString();
        }

        private static void Print(Transform t, int depth, StringBuilder sb)
        {
            var go = t.gameObject;
            sb.Append(' ', depth * 2).Append(go.name);
            if (!go.activeSelf)
            {
                sb.Append(" (inactive)");
            }
            if (t is RectTransform r)
            {
                sb.Append($" size={r.sizeDelta} pos={r.anchoredPosition}");
            }
            if (t.localEulerAngles.y != 0)
            {
                sb.Append($" rot={t.localEulerAngles}");
            }
            foreach (var part in go.GetComponents().Select(Describe).Where(d => d != null))
            {
                sb.Append(" [").Append(part).Append(']');
            }
            sb.AppendLine();
            foreach (var child in t.children)
            {
                Print(child, depth + 1, sb);
            }
        }

        private static string Describe(Component c) => c switch
        {
            Image i => "Image " + (i.sprite?.name ?? "-") + (i.color.a < 1 ? " " + i.color : ""),
            RawImage ri => "RawImage " + (ri.texture?.name ?? "-"),
            Text tx => $"Text \"{tx.text}\" {tx.fontSize}pt {tx.color}",
            Button b => $"Button {b.onClick.listenerCount} listener(s)",
            InputField f => $"InputField \"{f.text}\"",
            ScrollRect _ => "ScrollRect",
            TextMeshProUGUI tm => $"TMP \"{tm.text}\"",
            UISkyTipEffect e => "SkyTip " + e.text,
            _ => null,
        };
    }
}
