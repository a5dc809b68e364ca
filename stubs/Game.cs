// Stand-in for the game (its global namespace): the world, its units and data, events, frames,
// configuration and the tools the mod calls. State is static, as the game's is; the host (an
// example program or a test) fills it and reads what the mod did from StandIn.Host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using StandIn;
using UnhollowerBaseLib;
using UnityEngine;
using UnityEngine.UI;

public static class g
{
    public static UIMgr ui = new UIMgr();
    public static WorldMgr world = new WorldMgr();
    public static DataMgr data = new DataMgr();
    public static EventsMgr events = new EventsMgr();
    public static TimerMgr timer = new TimerMgr();
    public static ConfMgr conf = new ConfMgr();
    public static ResMgr res = new ResMgr();
    public static SoundsMgr sounds = new SoundsMgr();
    public static GameObject root = new GameObject("Game");
}

public class ETypeData : Il2CppObjectBase { }

public static class EGameType
{
    public static readonly string OpenUIEnd = nameof(OpenUIEnd);
    public static readonly string WorldRunStart = nameof(WorldRunStart);
    public static readonly string WorldRunEnd = nameof(WorldRunEnd);
}

public class EGameTypeData
{
    public class OpenUIEnd : ETypeData
    {
        public UIType.UITypeBase uiType;
    }
}

public static class EBattleType
{
    public static readonly string UnitHitDynIntHandler = nameof(UnitHitDynIntHandler);
}

public class EBattleTypeData
{
    public class UnitHitDynIntHandler : ETypeData
    {
        public UnitCtrlBase hitUnit;
        public DynInt dynV = new DynInt();
    }
}

public class DynInt
{
    public int baseValue;
    public readonly List<Func<int, int>> calls = new List<Func<int, int>>();
    public void ClearCall() => calls.Clear();
}

/// <summary>Keeps handlers by event key, in order; the host fires an event to each of them.</summary>
public class EventsMgr
{
    private readonly Dictionary<string, List<(Il2CppSystem.Action<ETypeData> call, int order, bool once)>> handlers =
        new Dictionary<string, List<(Il2CppSystem.Action<ETypeData>, int, bool)>>();

    private List<(Il2CppSystem.Action<ETypeData> call, int order, bool once)> Of(string key) =>
        handlers.TryGetValue(key, out var list) ? list : handlers[key] = new List<(Il2CppSystem.Action<ETypeData>, int, bool)>();

    public void On(string key, Il2CppSystem.Action<ETypeData> call, int order, bool isOnce)
    {
        var list = Of(key);
        list.Insert(list.Count(h => h.order <= order), (call, order, isOnce));
    }

    public void Off(string key, Il2CppSystem.Action<ETypeData> call) => Of(key).RemoveAll(h => h.call == call);

    public int Count(string key) => Of(key).Count;

    public void Emit(string key, ETypeData data)
    {
        var list = Of(key);
        foreach (var h in list.ToList())
        {
            if (h.once)
            {
                list.Remove(h);
            }
            h.call.Invoke(data);
        }
    }
}

public class TimerCoroutine
{
    internal Action call;
    internal int frames;
    internal bool loop;
    internal int due;
}

/// <summary>Frame callbacks, looping or once, run as the host steps frames.</summary>
public class TimerMgr
{
    public int frameCount;
    private readonly List<TimerCoroutine> timers = new List<TimerCoroutine>();

    public int Count => timers.Count;

    public TimerCoroutine Frame(Action call, int frames, bool loop)
    {
        frames = Math.Max(1, frames);
        var t = new TimerCoroutine { call = call, frames = frames, loop = loop, due = frameCount + frames };
        timers.Add(t);
        return t;
    }

    public void Stop(TimerCoroutine timer) => timers.Remove(timer);

    public void Step()
    {
        frameCount++;
        foreach (var t in timers.Where(t => t.due <= frameCount).ToList())
        {
            if (t.loop)
            {
                t.due += t.frames;
            }
            else
            {
                timers.Remove(t);
            }
            t.call();
        }
    }
}

public class WorldMgr
{
    public WorldUnitBase playerUnit;
    public WorldUnitMgr unit = new WorldUnitMgr();
    public BattleMgr battle = new BattleMgr();
    public MapEventMgr mapEvent = new MapEventMgr();

    /// <summary>The game's entry into the world; the mod hangs its work after it.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void IntoWorld()
    {
        Host.Calls.Add(nameof(IntoWorld));
    }
}

public class WorldUnitMgr
{
    private readonly System.Collections.Generic.List<WorldUnitBase> units = new System.Collections.Generic.List<WorldUnitBase>();

    public void AddUnit(WorldUnitBase unit) => units.Add(unit);

    public Il2CppSystem.Collections.Generic.List<WorldUnitBase> GetUnits(bool isDie) => new Il2CppSystem.Collections.Generic.List<WorldUnitBase>(units);

    public WorldUnitBase GetUnit(string unitID, bool isDie) => units.FirstOrDefault(u => u.data.unitData.unitID == unitID);
}

public class BattleMgr
{
    /// <summary>Starts a fresh battle scene.</summary>
    public void IntoBattle(DataMap.MonstData monst, object a, object b) => SceneType.battle = new SceneBattle();
}

public class MapEventMgr
{
    /// <summary>Map events belong to the game's map engine, which is not here.</summary>
    public void AddGridEvent(Vector2 point, int eventID, object data) { }
}

public class DataMap
{
    public class MonstData
    {
        public int id;
        public int level;
    }
}

public class WorldUnitBase
{
    public WorldUnitData data = new WorldUnitData();

    public void CreateAction(UnitActionBase action) => action.Run(this);
}

public class WorldUnitData
{
    public UnitData unitData = new UnitData();
    public DynUnitData dynUnitData = new DynUnitData();
    public MapBuildSchool school;
    /// <summary>The luck ids the unit holds, each once.</summary>
    public readonly List<int> luck = new List<int>();
    /// <summary>Held items: id to count.</summary>
    public readonly Dictionary<int, int> items = new Dictionary<int, int>();

    /// <summary>Takes one held item and answers true, or answers false when none is held.</summary>
    public bool CostItem(int itemID, bool showTip)
    {
        if (!items.TryGetValue(itemID, out var count) || count <= 0)
        {
            return false;
        }
        items[itemID] = count - 1;
        return true;
    }
}

public class UnitData
{
    public string unitID;
    public PropertyData propertyData = new PropertyData();
    public RelationData relationData = new RelationData();
    public ObjData objData = new ObjData();
    public AppellationTitle appellationTitle = new AppellationTitle();
    public HeartData heart = new HeartData();
    public Vector2 point;
    public Vector2 GetPoint() => point;
    public GridData pointGridData => g.data.grid.GetGridData(point);
}

public class PropertyData
{
    public string name;
    public UnitSexType sex;
    public int beauty;
    public ModelData modelData = new ModelData();
    public string GetName() => name;
}

public class ModelData
{
    public int nose;
}

public class RelationData
{
    public string married;
    public List<string> lover = new List<string>();
    /// <summary>Feelings toward other units, by their unit id.</summary>
    public readonly Dictionary<string, float> intim = new Dictionary<string, float>();
    public readonly Dictionary<string, float> hate = new Dictionary<string, float>();

    public void AddIntim(string unitID, float value, int type, string reason) => intim[unitID] = intim.GetValueOrDefault(unitID) + value;

    public void AddHate(string unitID, float value, int type, string reason) => hate[unitID] = hate.GetValueOrDefault(unitID) + value;
}

/// <summary>Stores ints under a key, or a key and a sub-key; 0 when never set.</summary>
public class ObjData
{
    private readonly Dictionary<(string, string), int> values = new Dictionary<(string, string), int>();
    public void SetString(string key, int value) => values[(key, null)] = value;
    public void SetString(string key, string subKey, int value) => values[(key, subKey)] = value;
    public int GetInt(string key) => values.GetValueOrDefault((key, null));
    public int GetInt(string key, string subKey) => values.GetValueOrDefault((key, subKey));
}

public class AppellationTitle
{
    public List<int> equipAppellationID = new List<int>();
}

public class HeartData
{
    public bool heroes;
    public bool IsHeroes() => heroes;
}

public class DynUnitData
{
    public int curGrade;
}

public class MapBuildSchool
{
    public string name;
    public SchoolData schoolData = new SchoolData();
}

public class SchoolData
{
    /// <summary>Each member's post name, by unit id.</summary>
    public readonly Dictionary<string, string> posts = new Dictionary<string, string>();
    public string GetPostTypeName(string unitID) => posts.GetValueOrDefault(unitID, "");
}

public enum UnitSexType { Man = 1, Woman = 2 }

public enum LanguageType { cn, English, rus }

public class UnitActionBase
{
    internal virtual void Run(WorldUnitBase unit) { }
}

public class UnitActionLuckAdd : UnitActionBase
{
    public int luckID;
    public UnitActionLuckAdd(int luckID) { this.luckID = luckID; }

    internal override void Run(WorldUnitBase unit)
    {
        if (!unit.data.luck.Contains(luckID))
        {
            unit.data.luck.Add(luckID);
        }
    }
}

public class UnitActionLuckDel : UnitActionBase
{
    public int luckID;
    public UnitActionLuckDel(int luckID) { this.luckID = luckID; }
    internal override void Run(WorldUnitBase unit) => unit.data.luck.Remove(luckID);
}

public class UnitActionRoleTrains : UnitActionBase
{
    public WorldUnitBase toUnit;
    public UnitActionRoleTrains(WorldUnitBase toUnit) { this.toUnit = toUnit; }
}

/// <summary>A chat between two units; the game calls OnEndCall when it ends.</summary>
public class UnitActionRoleChat : UnitActionBase
{
    public bool isRepetChat;
    public WorldUnitBase npcUnit;
    public WorldUnitBase toUnit;
    public int roleToUnitType;
    public bool isFirendDialog;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnEndCall() => Host.Calls.Add(nameof(OnEndCall));

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AddIntimEnd() => Host.Calls.Add(nameof(AddIntimEnd));
}

public class DataMgr
{
    public ObjData obj = new ObjData();
    public GridMgr grid = new GridMgr();
    public GlobleData globle = new GlobleData();
    public UnitDataMgr unit = new UnitDataMgr();
    public WorldData world = new WorldData();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SaveData() => Host.Calls.Add(nameof(SaveData));
}

public class GridMgr
{
    private readonly Dictionary<Vector2, GridData> grids = new Dictionary<Vector2, GridData>();
    public GridData GetGridData(Vector2 point) => grids.TryGetValue(point, out var d) ? d : grids[point] = new GridData();
}

public class GridData
{
    public int areaBaseID;
}

public class GlobleData
{
    public GameSetting gameSetting = new GameSetting();
}

public class GameSetting
{
    public LanguageType languageType;
}

public class UnitDataMgr
{
    public UnitData GetUnit(string unitID) => g.world.unit.GetUnit(unitID, false)?.data.unitData;
}

public class WorldData
{
    public string playerUnitID => g.world.playerUnit?.data.unitData.unitID;
}

public class ConfMgr
{
    public ConfRoleGrade roleGrade = new ConfRoleGrade();
    public ConfDramaNpc dramaNpc = new ConfDramaNpc();
}

/// <summary>Grade names are text keys, as the game's configuration holds them.</summary>
public class ConfRoleGrade
{
    public string GetGradeName(int grade) => "Grade" + grade;
    public ConfRoleGradeItem GetGradeItem(int grade, int phase) => new ConfRoleGradeItem { gradeName = "Grade" + grade + "_" + phase };
}

public class ConfRoleGradeItem
{
    public string gradeName;
}

public class ConfDramaNpc
{
    public PortraitModelData GetPortraitModelDataInModel(int id) => new PortraitModelData { id = id };
}

public class PortraitModelData
{
    public int id;
}

public class ResMgr
{
    public T Load<T>(string path) where T : UnityEngine.Object => Resources.Load<T>(path);
}

/// <summary>There is no sound device here.</summary>
public class SoundsMgr
{
    public void PlayEffect(string name, int priority) { }
}

public class MapBuildTown
{
    public BuildTownData buildTownData = new BuildTownData();
}

public class BuildTownData
{
    public bool isMainTown;
}

public class UnitConditionData
{
    public WorldUnitBase unitA;
    public WorldUnitBase unitB;
    public WorldUnitBase unitC;
    public UnitConditionData() { }
    public UnitConditionData(WorldUnitBase unitA) { this.unitA = unitA; }
}

/// <summary>One condition check; the game's evaluator answers from the host's true conditions.</summary>
public class UnitCondition
{
    public string condition;
    public UnitConditionData data;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool Condition()
    {
        Host.Conditions.Add(condition);
        return Host.TrueConditions.Contains(condition);
    }
}

public static class UnitConditionTool
{
    public static bool Condition(string condition, UnitConditionData data = null) =>
        new UnitCondition { condition = condition, data = data ?? new UnitConditionData(g.world.playerUnit) }.Condition();
}

public class DramaFunctionData
{
    public WorldUnitBase unitLeft;
    public WorldUnitBase unitRight;
}

/// <summary>Runs a drama function string; the game's handler records each one it is handed.</summary>
public class DramaFunction
{
    public DramaFunctionData _data;
    public DramaFunctionData data => _data;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OptionsFunction(string function, DramaFunctionData functionData)
    {
        _data = functionData;
        Host.Functions.Add(function);
    }
}

public static class DramaFunctionTool
{
    public static void OptionsFunction(string function, DramaFunctionData data = null) => new DramaFunction().OptionsFunction(function, data);
}

public static class BattleFunctionTool
{
    public static void OptionsFunction(string function) => Host.Functions.Add(function);
}

public class DramaData
{
    public WorldUnitBase unitLeft;
    public WorldUnitBase unitRight;
    public Dictionary<int, string> dialogueOptionsAddText = new Dictionary<int, string>();
}

public static class DramaTool
{
    public static void OpenDrama(int dramaID, DramaData data = null) => Host.Dramas.Add((dramaID, data ?? new DramaData()));
}

public static class GameTool
{
    /// <summary>Localisation: the text the host holds for a key, else the key itself.</summary>
    public static string LS(string key) => Host.Texts.GetValueOrDefault(key, key);
}

public static class CommonTool
{
    public static int Random(int min, int max) => System.Random.Shared.Next(min, max);
}

public static class SpriteTool
{
    public static Sprite GetSprite(string folder, string name) => new Sprite { name = folder + "/" + name };
    public static Sprite GetSpriteBigTex(string name) => new Sprite { name = name };
}

/// <summary>Portraits are blank textures named after the unit or model asked for.</summary>
public static class PortraitModel
{
    public static void CreateTexture(WorldUnitBase unit, RawImage image, Vector2 offset, float scale) =>
        image.texture = new Texture { name = "portrait " + unit.data.unitData.unitID };

    public static void CreateTextureInModelData(PortraitModelData model, RawImage image, Vector2 offset, float scale, bool a, bool b, Action onEnd) =>
        image.texture = new Texture { name = "portrait " + model.id };
}

/// <summary>Shows a model through a raw image; here the image gets a blank texture named after it.</summary>
public class ModelRenderTexture
{
    public GameObject gameObject;

    public ModelRenderTexture(GameObject model, RawImage output, Vector2 size)
    {
        gameObject = model;
        output.texture = new Texture { name = model.name };
    }
}

public enum UnitType { RoleNPC = 1, Monst = 6 }

public class SkillCreateData { }

public class UnitCtrlData
{
    public string name;
    public WorldUnitData worldUnitData;
}

public class UnitMove
{
    public Vector2 lastPosi;
    public void SetPosition(Vector2 posi) => lastPosi = posi;
}

public class UnitCtrlBase
{
    public UnitCtrlData data = new UnitCtrlData();
    public UnitType unitType;
    public UnitMove move = new UnitMove();
    /// <summary>Skill effects belong to the battle engine, which is not here.</summary>
    public void AddEffect(int effectID, UnitCtrlBase from, SkillCreateData createData) { }
}

public class UnitCtrlHumanNPC : UnitCtrlBase { }

public class BattleUnitMgr
{
    public readonly List<UnitCtrlBase> units = new List<UnitCtrlBase>();

    public T CreateUnitHuman<T>(WorldUnitData unitData, UnitType unitType, object a, object b, object c) where T : UnitCtrlBase, new()
    {
        var unit = new T { unitType = unitType };
        unit.data.name = unitData.unitData.propertyData.GetName();
        unit.data.worldUnitData = unitData;
        units.Add(unit);
        return unit;
    }

    public UnitCtrlBase CreateUnitMonst(int monstID, Vector2 posi, UnitType unitType, int level)
    {
        var unit = new UnitCtrlBase { unitType = unitType };
        unit.data.name = "Monst" + monstID;
        unit.move.SetPosition(posi);
        units.Add(unit);
        return unit;
    }
}

public class BattleMap
{
    public UnitCtrlBase playerUnitCtrl = new UnitCtrlBase();
    public Vector2 roomCenterPosi;
}

public class SceneBattle
{
    public BattleMap battleMap = new BattleMap();
    public BattleUnitMgr unit = new BattleUnitMgr();
}

public class SceneMap
{
    public MapWorld world = new MapWorld();
}

public class MapWorld
{
    public void CloseAllUI() => g.ui.CloseAll();
}

public static class SceneType
{
    public static SceneBattle battle = new SceneBattle();
    public static SceneMap map = new SceneMap();
}

// Imported by NpcInfoPanel.cs; nothing in it is used.
namespace GUI
{
    public class GUIBase { }
}

// Imported by NpcInfoPanel.cs and TownFightRankView.cs; nothing in it is used.
namespace MGUI
{
    public class MGUIBase { }
}
