// Stand-in for the game's screens: opening one builds its object tree at once (with the parts
// the mod reaches for) and raises OpenUIEnd on the next frame; tips go on the host's record.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

public enum UILayer { UI, UI_First }

public static class UIType
{
    public class UITypeBase
    {
        public string uiName;
        public UILayer layer;
        public UITypeBase(string uiName, UILayer layer) { this.uiName = uiName; this.layer = layer; }
    }

    public static readonly UITypeBase Town = new UITypeBase(nameof(Town), UILayer.UI);
    public static readonly UITypeBase NPCInfo = new UITypeBase(nameof(NPCInfo), UILayer.UI);
    public static readonly UITypeBase Login = new UITypeBase(nameof(Login), UILayer.UI);
    public static readonly UITypeBase ModMain = new UITypeBase(nameof(ModMain), UILayer.UI);
    public static readonly UITypeBase TownFightRank = new UITypeBase(nameof(TownFightRank), UILayer.UI);
    public static readonly UITypeBase TownMarket = new UITypeBase(nameof(TownMarket), UILayer.UI);
    public static readonly UITypeBase PlayerInfo = new UITypeBase(nameof(PlayerInfo), UILayer.UI);
    public static readonly UITypeBase CheckPopup = new UITypeBase(nameof(CheckPopup), UILayer.UI_First);
    public static readonly UITypeBase TextInfo = new UITypeBase(nameof(TextInfo), UILayer.UI_First);
    public static readonly UITypeBase TextInfoLong = new UITypeBase(nameof(TextInfoLong), UILayer.UI_First);
}

/// <summary>Open screens by name; a screen opened again replaces the one before.</summary>
public class UIMgr
{
    private readonly Dictionary<string, UIBase> open = new Dictionary<string, UIBase>();

    public T OpenUI<T>(UIType.UITypeBase type) where T : UIBase, new()
    {
        CloseUI(type);
        var go = new GameObject(type.uiName);
        go.AddComponent<RectTransform>();
        var ui = go.AddComponent<T>();
        ui.uiType = type;
        ui.Build();
        open[type.uiName] = ui;
        g.timer.Frame(() => g.events.Emit(EGameType.OpenUIEnd, new EGameTypeData.OpenUIEnd { uiType = type }), 1, false);
        return ui;
    }

    public UIBase OpenUI(UIType.UITypeBase type) => OpenUI<UIBase>(type);

    public T GetUI<T>(UIType.UITypeBase type) where T : UIBase => open.GetValueOrDefault(type.uiName) as T;

    public void CloseUI(UIType.UITypeBase type)
    {
        if (open.Remove(type.uiName, out var ui))
        {
            UnityEngine.Object.Destroy(ui.gameObject);
        }
    }

    public void CloseAll() => new List<UIBase>(open.Values).ForEach(ui => CloseUI(ui.uiType));

    public IEnumerable<UIBase> OpenScreens() => open.Values;
}

public class UIBase : MonoBehaviour
{
    public UIType.UITypeBase uiType;

    /// <summary>Builds the screen's own parts, as its prefab holds them.</summary>
    internal virtual void Build() { }

    internal static GameObject Part(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        go.transform.SetParent(parent, false);
        return go;
    }

    internal static Text Label(string name, Transform parent)
    {
        var text = Part(name, parent).AddComponent<Text>();
        text.text = "";
        return text;
    }

    internal static Button ButtonPart(string name, Transform parent)
    {
        var go = Part(name, parent);
        go.AddComponent<Image>().sprite = new Sprite { name = name };
        return go.AddComponent<Button>();
    }
}

public class UILogin : UIBase
{
    // The login prefab's column where the mod hangs its button; with the mod's table giving each
    // entry its own name, that is the name it looks for.
    internal override void Build() => Part("GetString211", transform);
}

public class UITown : UIBase
{
    public MapBuildTown town = new MapBuildTown();
    public GameObject goBuildItem;
    public GameObject goPosiRoot;

    internal override void Build()
    {
        var map = Part("map", transform);
        goPosiRoot = Part("posiRoot", map.transform);
        var button = ButtonPart("buildItem", map.transform);
        Label("name", button.transform);
        goBuildItem = button.gameObject;
        goBuildItem.SetActive(false);
    }
}

public class UITownMarket : UIBase
{
    public MapBuildTown town;
    public Button btnBuy;
    public Button btnSell;
    public Text textBuy;
    public Text textSell;
    public Text textDialogue;
    public RawImage rimgNPC;

    internal override void Build()
    {
        Part("bg", transform).AddComponent<Image>();
        btnBuy = ButtonPart("btnBuy", transform);
        textBuy = Label("textBuy", btnBuy.transform);
        btnSell = ButtonPart("btnSell", transform);
        textSell = Label("textSell", btnSell.transform);
        var npc = Part("npc", transform);
        rimgNPC = Part("rimgNPC", npc.transform).AddComponent<RawImage>();
        Part("npcBg", npc.transform).AddComponent<Image>().sprite = new Sprite { name = "npcBg" };
        textDialogue = Label("textDialogue", npc.transform);
    }

    public void InitData(MapBuildTown town) => this.town = town;
}

public class UITownFightRank : UIBase { }

public class UIModMain : UIBase { }

public class UINPCInfo : UIBase
{
    public WorldUnitBase unit;

    public void InitData(WorldUnitBase unit, bool isPlayer) => this.unit = unit;
}

public class UINPCInfoProperty : MonoBehaviour
{
    public GameObject goBornLuckRoot;
    public UINPCInfo nPCInfo;
}

public class UICheckPopup : UIBase
{
    public void InitData(string title, string text, int buttons, Action onOk) => Label("text", transform).text = text;
}

public class UITextInfo : UIBase
{
    public void InitData(string title, string text, string extra) => Label("text", transform).text = text;
}

public class UITextInfoLong : UIBase
{
    public void InitData(string title, string text, string extra) => Label("text", transform).text = text;
}

public class UICustomDramaDyn
{
    public int dramaID;
    public DramaData dramaData = new DramaData();
    private readonly Dictionary<int, Action> optionCalls = new Dictionary<int, Action>();

    public UICustomDramaDyn(int dramaID) { this.dramaID = dramaID; }

    public void SetOptionCall(int optionID, Action call) => optionCalls[optionID] = call;

    public void OpenUI() => DramaTool.OpenDrama(dramaID, dramaData);
}

public static class UITipItem
{
    public static void AddTip(string text, float time = 1f) => Host.Tips.Add(text);
}

public static class UICostItemTool
{
    public static void AddTipText(string text) => Host.Tips.Add(text);
}

public static class UIMask
{
    public static int disableFastKey;
}

public class UISkyTipEffect : MonoBehaviour
{
    public string text;

    public void InitData(string text, Vector3 offset) => this.text = text;
}
