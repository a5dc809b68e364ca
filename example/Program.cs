// Plays the game's part on the stand-in: builds a small world, loads the mod as the game's mod
// loader does, starts each of the mod's jobs once from where the game would start it, and
// prints what the game saw.
using System;
using System.Collections.Generic;
using System.Linq;
using DALRABEX;
using Game.Ui;
using HarmonyLib;
using StandIn;
using StringTables;
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
    internal static class Program
    {
        /// <summary>
        /// Counts of Host.Dramas, Host.Tips and Host.Functions entries that News has already
        /// printed. News skips that many entries and then moves each count up to the list's length.
        /// For example, with tips at 1 and three tips recorded, it prints the second and third tips
        /// and sets tips to 3.
        /// </summary>
        private static int dramas, tips, functions;

        /// <summary>
        /// The sections run in a fixed order, and their numbered titles do not follow that order.
        /// Each section leaves shared static state behind: conditions in Host.TrueConditions, the
        /// stored toggle and mode, open screens and the player's items. Later sections read that
        /// state, so moving a section changes what the ones after it print.
        /// </summary>
        private static void Main()
        {
            // BuildWorld must run before the mod loads. It calls Host.Reset and creates every unit
            // and the player that the mod's handlers and rankings read.
            var player = BuildWorld();

            Title("1. Load: ModMain.Init");
            var mod = new ModMain();
            mod.Init();
            Console.WriteLine($"  handlers OpenUIEnd/WorldRunStart/WorldRunEnd: {g.events.Count(EGameType.OpenUIEnd)}/{g.events.Count(EGameType.WorldRunStart)}/{g.events.Count(EGameType.WorldRunEnd)}, frame timers: {g.timer.Count}");
            Patches();

            Title("10. Entering the world: WorldMgr.IntoWorld");
            // The rankings, lucks and news are printed only after the world is entered, so they
            // show what that entry produced.
            g.world.IntoWorld();
            Rankings();
            Lucks();
            News();

            Title("8. World run start");
            // Each emit holds exactly one of the two conditions. The first is removed before the
            // second is added, so the printed settings show the effect of each condition alone.
            Host.TrueConditions.Add(StringTable.GetString28());
            g.events.Emit(EGameType.WorldRunStart, new ETypeData());
            Settings("first condition holds");
            Host.TrueConditions.Remove(StringTable.GetString28());
            Host.TrueConditions.Add(StringTable.GetString29());
            g.events.Emit(EGameType.WorldRunStart, new ETypeData());
            Settings("second condition holds");
            Host.TrueConditions.Remove(StringTable.GetString29());

            Title("2. Login screen: rank button");
            Open<UILogin>(UIType.Login);
            Screen(UIType.Login);
            Console.WriteLine("  click the rank button:");
            // Screen with false only fetches the login screen's GameObject without printing it, so
            // the click can find the button by its text.
            Host.Click(Screen(UIType.Login, false), StringTable.GetString212());
            Screen(UIType.TownFightRank);

            Title("3. Town entry (main town, toggle 0)");
            var town = new MapBuildTown();
            town.buildTownData.isMainTown = true;
            // The town is assigned to the opened UITown, and then one frame is stepped before the
            // screen is printed.
            g.ui.OpenUI<UITown>(UIType.Town).town = town;
            Host.Step();
            Screen(UIType.Town);
            News();

            Title("4. Market: the town button");
            // The button is invoked directly. If FindButton returned null here this would throw,
            // so this section depends on the button having been added for a main town at toggle 0.
            Host.FindButton(Screen(UIType.Town, false), StringTable.GetString208()).onClick.Invoke();
            Screen(UIType.TownMarket);
            News();
            var market = Screen(UIType.TownMarket, false);
            Console.WriteLine("  chat, then talk again:");
            Host.Click(market, StringTable.GetString196());
            Host.Click(market, StringTable.GetString197());
            News();

            Title("5. Buy: item held, female ranking panel of the player's area");
            Host.Click(market, StringTable.GetString198());
            Screen(UIType.TownFightRank);
            Console.WriteLine("  buy again, no item left:");
            // The second buy click runs after the first, with no further item given to the player.
            Host.Click(market, StringTable.GetString198());
            News();

            Title("6. Sell: item held again, male ranking view of the player's area");
            // Gives the player one of item 115006004 again, which BuildWorld first granted, before
            // the sell clicks.
            player.data.items[115006004] = 1;
            Host.Click(market, StringTable.GetString201());
            Cards();
            Host.Click(market, StringTable.GetString201());
            News();
            Console.WriteLine("  the market again while the sell condition holds:");
            Host.TrueConditions.Add(StringTable.GetString199());
            Host.Click(Screen(UIType.Town, false), StringTable.GetString208());
            market = Screen(UIType.TownMarket, false);
            Host.Click(market, StringTable.GetString200());
            Host.TrueConditions.Clear();
            News();

            Title("5. Female ranking panel, page 100: the overall list");
            // Opens the panel and the view directly through their instances, without any button,
            // and prints their cards.
            TownFightRankPanel.Instance().Open(100);
            Cards();
            Title("6. Male ranking view, type 4");
            TownFightRankView.Instance().Open(4);
            Cards();

            Title("16. Stored settings");
            // Settings prints the stored values right after each call, so a refused value shows up
            // as an unchanged toggle.
            SettingsStore.Instance().SetToggle(5);
            Settings("toggle 5 refused");
            SettingsStore.Instance().SetMode(1);
            Settings("mode 1");

            Title("7. NPC value editor: click a ranking card (mode 1)");
            // The variable is named m4a but holds unit M4c.
            var m4a = g.world.unit.GetUnit("M4c", false);
            // GameTool.LS returns the host's text for a key. Mapping key 165 to itself plus key
            // 166 makes that text appear on the card being clicked.
            Host.Texts[StringTable.GetString165()] = StringTable.GetString165() + " " + StringTable.GetString166();
            // Clicks the ranking card whose text is M4c. One frame is stepped before the info
            // window is printed.
            Host.Click(Screen(UIType.TownFightRank, false), "M4c");
            Host.Step();
            Screen(UIType.NPCInfo);
            var npcInfo = Screen(UIType.NPCInfo, false);
            Host.Click(npcInfo, StringTable.GetString160());
            Console.WriteLine($"  dialog open, fast keys off: {UIMask.disableFastKey}");
            Screen(UIType.NPCInfo);
            // Each edit first reopens the dialog with button 160, then types into the first
            // InputField under the window. The three cases are: 40 with Confirm, the non-number
            // abc with Confirm, and 99 with Cancel. After each one the unit's value and the
            // fast-key flag are printed.
            npcInfo.GetComponentInChildren<InputField>().text = "40";
            Host.Click(npcInfo, StringTable.GetString170());
            Console.WriteLine($"  typed 40, Confirm: value {WorldUnitExtensions.GetUnitValue(m4a)}, score {BeautyRanking.ComputeRankScore(m4a)}, fast keys {UIMask.disableFastKey}");
            Host.Click(npcInfo, StringTable.GetString160());
            npcInfo.GetComponentInChildren<InputField>().text = "abc";
            Host.Click(npcInfo, StringTable.GetString170());
            Console.WriteLine($"  typed abc, Confirm: value {WorldUnitExtensions.GetUnitValue(m4a)}");
            Host.Click(npcInfo, StringTable.GetString160());
            npcInfo.GetComponentInChildren<InputField>().text = "99";
            Host.Click(npcInfo, StringTable.GetString171());
            Console.WriteLine($"  typed 99, Cancel: value {WorldUnitExtensions.GetUnitValue(m4a)}, fast keys {UIMask.disableFastKey}");
            BeautyRanking.GetInstance().RefreshMaleRankings();
            // IndexOf gives -1 when M4c is not in the band, so the printed place is 0. The first
            // unit in the band gives place 1.
            Console.WriteLine($"  M4c in the male band 3-4 after a refresh: place {BeautyRanking.GetInstance().GetMaleGrade3To4Units().IndexOf(m4a) + 1}");
            Console.WriteLine("  the player's own window:");
            // Opens the info window for the player with the second argument true, rather than for
            // another unit.
            g.ui.OpenUI<UINPCInfo>(UIType.NPCInfo).InitData(player, true);
            Host.Step();
            Screen(UIType.NPCInfo);

            Title("12. Drama commands");
            DramaCommands(player);

            Title("13. Condition terms");
            ConditionTerms();

            Title("14. Role chat end");
            RoleChats(player);

            Title("11. Luck: the player tops the female overall list");
            // The player's luck is cleared before each entry, so only the luck granted by that
            // entry is printed.
            WorldUnitExtensions.SetUnitValue(player, 200);
            player.data.luck.Clear();
            g.world.IntoWorld();
            Console.WriteLine("  player luck: " + string.Join(",", player.data.luck));
            News();
            Console.WriteLine("  toggle 1: nothing changes");
            SettingsStore.Instance().SetToggle(1);
            player.data.luck.Clear();
            g.world.IntoWorld();
            Console.WriteLine("  player luck: [" + string.Join(",", player.data.luck) + "]");
            SettingsStore.Instance().SetToggle(0);
            Console.WriteLine("  with the mod's main screen open, entering the world changes nothing:");
            WorldUnitExtensions.SetUnitValue(player, 0);
            g.ui.OpenUI<UIModMain>(UIType.ModMain);
            g.world.IntoWorld();
            Console.WriteLine("  player still first overall: " + (BeautyRanking.GetInstance().GetFemaleRankedUnits()[0] == player));
            g.ui.CloseUI(UIType.ModMain);

            Title("9. World run end (mode 1)");
            // Mode is 1 here because DramaCommands ends with SetMode(1) and nothing changes it
            // afterward.
            g.events.Emit(EGameType.WorldRunEnd, new ETypeData());
            Console.WriteLine("  player luck: " + string.Join(",", player.data.luck));
            News();

            Title("15. Saving");
            g.data.SaveData();
            // DataMgr.SaveData records its own name in Host.Calls, so finding that name shows the
            // game's save body was reached.
            Console.WriteLine("  the game's save ran: " + Host.Calls.Contains(nameof(DataMgr.SaveData)));

            Title("3. Town entry with the toggle at 1, and in a town that is not the main town");
            SettingsStore.Instance().SetToggle(1);
            // Reopens the same main town object, this time with toggle 1.
            g.ui.OpenUI<UITown>(UIType.Town).town = town;
            Host.Step();
            Console.WriteLine("  town button added: " + (Host.FindButton(Screen(UIType.Town, false), StringTable.GetString208()) != null));
            News();
            SettingsStore.Instance().SetToggle(0);
            g.ui.OpenUI<UITown>(UIType.Town);
            Host.Step();
            Console.WriteLine("  not the main town, button added: " + (Host.FindButton(Screen(UIType.Town, false), StringTable.GetString208()) != null));
            News();

            Title("1. Unload: ModMain.Destroy");
            // After Destroy, the handler and timer counts and the login screen show what remains.
            // Init then runs twice, and Patches shows how many prefixes and postfixes each patched
            // method carries after the repeated loads.
            mod.Destroy();
            Console.WriteLine($"  handlers OpenUIEnd/WorldRunStart/WorldRunEnd: {g.events.Count(EGameType.OpenUIEnd)}/{g.events.Count(EGameType.WorldRunStart)}/{g.events.Count(EGameType.WorldRunEnd)}, frame timers: {g.timer.Count}");
            Open<UILogin>(UIType.Login);
            Console.WriteLine("  login screen opened after unload:");
            Screen(UIType.Login);
            Console.WriteLine("  loaded twice more:");
            mod.Init();
            mod.Init();
            Patches();
            Console.WriteLine();
            Console.WriteLine("done");
        }

        /// <summary>
        /// Calls Host.Reset first, then adds 3 women and 3 men for each grade from 1 to 10, which
        /// is 60 units, plus the player. The third number falls by 10 for each letter and rises by
        /// 3 for each grade. For example, F10a gets 470 + 30 = 500, F10c gets 480, F1a gets 473,
        /// and M10a gets 498.
        /// </summary>
        private static WorldUnitBase BuildWorld()
        {
            Host.Reset();
            var school = new MapBuildSchool { name = "JadeSect" };
            for (int grade = 1; grade <= 10; grade++)
            {
                for (int k = 0; k < 3; k++)
                {
                    // Ids are built as F or M, then the grade, then a letter from a to c, for
                    // example F10a or M3b.
                    Host.AddUnit($"F{grade}{(char)('a' + k)}", UnitSexType.Woman, 470 - 10 * k + 3 * grade, grade);
                    Host.AddUnit($"M{grade}{(char)('a' + k)}", UnitSexType.Man, 468 - 10 * k + 3 * grade, grade);
                }
            }
            // Sets up a marriage, a lover, a hero flag and equipped titles on a few units, so that
            // cards and lists have these cases to show.
            U("F10a").data.unitData.relationData.married = "M10a";
            U("F10b").data.unitData.relationData.lover.Add("M9a");
            U("F8a").data.unitData.relationData.married = "M8b";
            U("M8a").data.unitData.heart.heroes = true;
            U("F6a").data.unitData.appellationTitle.equipAppellationID.AddRange(new[] { 1, 2 });
            // Three units join the JadeSect sect and each gets the post Elder under its id.
            foreach (var id in new[] { "F8a", "F8b", "M4a" })
            {
                U(id).data.school = school;
                school.schoolData.posts[id] = "Elder";
            }
            var player = Host.AddUnit("Player", UnitSexType.Woman, 480, 8);
            // The player stands at point (3,4), whose grid is given area id 8. This is the
            // player's area that the market's buy and sell sections refer to.
            player.data.unitData.point = new Vector2(3, 4);
            g.data.grid.GetGridData(player.data.unitData.point).areaBaseID = 8;
            player.data.items[115006004] = 1;
            g.world.playerUnit = player;
            // Sets the last position of the battle scene's player unit to (10,20) before any drama
            // command spawns battle units.
            SceneType.battle.battleMap.playerUnitCtrl.move.lastPosi = new Vector2(10, 20);
            return player;
        }

        /// <summary>
        /// The left unit is M6b and the right unit is F2a. Every command goes through Run, so each
        /// one is printed along with whatever news it produced.
        /// </summary>
        private static void DramaCommands(WorldUnitBase player)
        {
            var left = U("M6b");
            var right = U("F2a");
            var data = new DramaFunctionData { unitLeft = left, unitRight = right };
            Run("spawn the two featured band-10 females", Cmd(StringTable.GetString107()), data);
            foreach (var kind in new[] { StringTable.GetString116(), StringTable.GetString117(), StringTable.GetString118(), StringTable.GetString119(), StringTable.GetString120() })
            {
                Run("spawn the left unit, kind " + kind, Cmd(StringTable.GetString108(), kind), data);
            }
            Run("spawn the right unit", Cmd(StringTable.GetString109(), StringTable.GetString118()), data);
            // Prints every battle unit the spawn commands above created, with its type number and
            // position.
            foreach (var u in SceneType.battle.unit.units)
            {
                Console.WriteLine($"  battle unit {u.data.name} type {(int)u.unitType} at {u.move.lastPosi}");
            }
            Run("drama 900 with female overall #2 on the left", Cmd(StringTable.GetString110(), "0", "100", "2", "900"), data);
            Run("drama 901 with male band 6 #1 on the right", Cmd(StringTable.GetString111(), "1", "6", "1", "901"), data);
            Run("drama 902 with both", Cmd(StringTable.GetString110(), "0", "4", "1", "x", "1", "4", "1", "902"), data);
            Run("no unit at female band 2 #9", Cmd(StringTable.GetString110(), "0", "2", "9", "903"), data);
            Run("too few parts", Cmd(StringTable.GetString110(), "0"), data);
            // Joins a toggle command between two plain function names with "|", to show how the
            // mixed string reaches the game.
            Run("a plain function around the toggle command", "GameFn1|" + Cmd(StringTable.GetString105(), "1") + "|GameFn2", data);
            Settings("after the toggle command");
            Run("mode 0", Cmd(StringTable.GetString106(), "0"), data);
            Settings("after the mode command");
            Run("the male view at type 2", Cmd(StringTable.GetString104(), "2"), data);
            Cards();
            Run("the female panel at a bad page", Cmd(StringTable.GetString103(), "x"), data);
            Cards();
            Run("player value 15", Cmd(StringTable.GetString112(), StringTable.GetString99(), "15"), data);
            Run("left value 25", Cmd(StringTable.GetString112(), StringTable.GetString116(), "25"), data);
            Run("right value 35", Cmd(StringTable.GetString112(), StringTable.GetString117(), "35"), data);
            Run("unknown selector", Cmd(StringTable.GetString112(), "who", "5"), data);
            Console.WriteLine($"  values: player {WorldUnitExtensions.GetUnitValue(player)}, {left.data.unitData.unitID} {WorldUnitExtensions.GetUnitValue(left)}, {right.data.unitData.unitID} {WorldUnitExtensions.GetUnitValue(right)}");
            Run("an unknown kind", Cmd("nothing"), data);
            Run("the reserved function", StringTable.GetString99(), data);
            // The toggle and mode commands above changed the stored settings. They are reset to
            // toggle 0 and mode 1, which the later luck and world-run-end sections expect.
            SettingsStore.Instance().SetToggle(0);
            SettingsStore.Instance().SetMode(1);
        }

        /// <summary>
        /// Prints the label and the function string, hands the function to
        /// DramaFunctionTool.OptionsFunction, and then prints any dramas, tips or handed-on
        /// functions that resulted.
        /// </summary>
        private static void Run(string what, string function, DramaFunctionData data)
        {
            Console.WriteLine($"  {what}: {function}");
            DramaFunctionTool.OptionsFunction(function, data);
            News();
        }

        private static void ConditionTerms()
        {
            // Both rankings are refreshed first, so the terms are checked against current lists.
            BeautyRanking.GetInstance().RefreshFemaleRankings();
            BeautyRanking.GetInstance().RefreshMaleRankings();
            var data = new UnitConditionData { unitB = U("F10c"), unitC = U("M6b") };
            // Yes and B come from the same table entry, so they are the same text.
            string Yes = StringTable.GetString116(), P = StringTable.GetString99(), B = StringTable.GetString116(), C = StringTable.GetString117();
            var terms = new List<(string, string)>
            {
                ("player in any female list", Cmd(StringTable.GetString145(), P, P, Yes)),
                ("player in no male list", Cmd(StringTable.GetString145(), P, B, "no")),
                ("unitB in female band 10", Cmd(StringTable.GetString146(), B, P, "10", Yes)),
                ("unitC in male band 4", Cmd(StringTable.GetString146(), C, B, "4", Yes)),
                ("unitC in male band 6", Cmd(StringTable.GetString146(), C, B, "6", Yes)),
                ("unitB tops female band 10", Cmd(StringTable.GetString147(), B, P, "10", Yes)),
                ("unitC at male band 6 place 2", Cmd(StringTable.GetString148(), C, B, "6", "2", Yes)),
                ("an unknown kind", Cmd("nothing", P)),
                ("an unknown unit", Cmd(StringTable.GetString145(), "who", P, Yes)),
                ("unitB missing", Cmd(StringTable.GetString145(), B, P, Yes)),
            };
            foreach (var (what, term) in terms)
            {
                // Condition 142 is added before each term. Host.Conditions.Last() is the last
                // condition string that reached UnitCondition.Condition, which shows what the game
                // was actually asked.
                Host.TrueConditions.Add(StringTable.GetString142());
                // The "unitB missing" case gets an empty UnitConditionData, so unitB is null for
                // that term alone.
                bool result = UnitConditionTool.Condition(term, what == "unitB missing" ? new UnitConditionData() : data);
                Console.WriteLine($"  {what}: {term} -> the game saw \"{Host.Conditions.Last()}\", {result}");
            }
            // Puts a plain term and "|" before the first term, to show what the game sees for a
            // combined string.
            UnitConditionTool.Condition("GameTerm|" + terms[0].Item2, data);
            Console.WriteLine($"  with a plain term before it, the game saw \"{Host.Conditions.Last()}\"");
            Host.TrueConditions.Clear();
        }

        /// <summary>
        /// Ends six chats between M3a or F3a and the player, varying roleToUnitType, the
        /// friend-dialog flag and the repeat flag. The last chat holds two conditions while
        /// OnEndCall and AddIntimEnd run. Afterward, each unit's intimacy and hate toward the
        /// player's id, Player, are printed, with 0 when no entry exists.
        /// </summary>
        private static void RoleChats(WorldUnitBase player)
        {
            var man = U("M3a");
            var woman = U("F3a");
            new UnitActionRoleChat { npcUnit = man, toUnit = player, roleToUnitType = 1 }.OnEndCall();
            new UnitActionRoleChat { npcUnit = woman, toUnit = player, roleToUnitType = 2 }.OnEndCall();
            new UnitActionRoleChat { npcUnit = woman, toUnit = player, roleToUnitType = 1, isFirendDialog = true }.OnEndCall();
            new UnitActionRoleChat { npcUnit = man, toUnit = player, roleToUnitType = 1, isRepetChat = true }.OnEndCall();
            new UnitActionRoleChat { npcUnit = man, toUnit = player, roleToUnitType = 3 }.OnEndCall();
            var chat = new UnitActionRoleChat { npcUnit = man, toUnit = player, roleToUnitType = 1 };
            Host.TrueConditions.Add(StringTable.GetString132());
            Host.TrueConditions.Add(StringTable.GetString133());
            chat.OnEndCall();
            chat.AddIntimEnd();
            Host.TrueConditions.Clear();
            foreach (var u in new[] { man, woman })
            {
                var r = u.data.unitData.relationData;
                Console.WriteLine($"  {u.data.unitData.unitID} toward the player: intimacy {r.intim.GetValueOrDefault("Player")}, hate {r.hate.GetValueOrDefault("Player")}");
            }
        }

        /// <summary>
        /// Looks up a unit by id with isDie false. Callers use the result directly.
        /// </summary>
        private static WorldUnitBase U(string id) => g.world.unit.GetUnit(id, false);

        /// <summary>
        /// Joins the prefix from table entry 100 and the given parts with "_". For example,
        /// Cmd("a", "b") gives the prefix, then _a_b. With no parts it gives the prefix alone.
        /// </summary>
        private static string Cmd(params string[] parts) => string.Join("_", new[] { StringTable.GetString100() }.Concat(parts));

        /// <summary>
        /// Prints "-" when the unit is null.
        /// </summary>
        private static string Name(WorldUnitBase u) => u?.data.unitData.propertyData.GetName() ?? "-";

        private static void Title(string text)
        {
            Console.WriteLine();
            Console.WriteLine("== " + text);
        }

        /// <summary>
        /// Steps one frame after opening, so anything the mod does a frame after the open has
        /// already happened when the screen is printed.
        /// </summary>
        private static void Open<T>(UIType.UITypeBase type) where T : UIBase, new()
        {
            g.ui.OpenUI<T>(type);
            Host.Step();
        }

        /// <summary>
        /// Looks the screen up by its type, prints its tree unless print is false, and returns its
        /// GameObject either way.
        /// </summary>
        private static GameObject Screen(UIType.UITypeBase type, bool print = true)
        {
            var go = g.ui.GetUI<UIBase>(type).gameObject;
            if (print)
            {
                Console.Write(Host.Print(go));
            }
            return go;
        }

        /// <summary>One line a ranking card: rank, name, grade, title, score, sect and post.</summary>
        private static void Cards()
        {
            // The cards are the children of the first ScrollRect's content. The heading is the
            // first Text under the screen's first child.
            var content = Screen(UIType.TownFightRank, false).GetComponentInChildren<ScrollRect>().content;
            var title = Screen(UIType.TownFightRank, false).transform.GetChild(0).GetComponentInChildren<Text>().text;
            Console.WriteLine($"  {title}: {content.childCount} cards");
            for (int i = 0; i < content.childCount; i++)
            {
                // One card's line joins all the Text values under it with " | ", in the order
                // GetComponentsInChildren returns them.
                var texts = content.GetChild(i).gameObject.GetComponentsInChildren<Text>().Select(t => t.text);
                Console.WriteLine("    " + string.Join(" | ", texts));
            }
        }

        /// <summary>
        /// Prints the twelve lists, five grade bands and an overall list for each sex, with each
        /// unit's name and ComputeRankScore.
        /// </summary>
        private static void Rankings()
        {
            var r = BeautyRanking.GetInstance();
            var lists = new (string, List<WorldUnitBase>)[]
            {
                ("female 1-2", r.GetFemaleGrade1To2Units()), ("female 3-4", r.GetFemaleGrade3To4Units()), ("female 5-6", r.GetFemaleGrade5To6Units()),
                ("female 7-8", r.GetFemaleGrade7To8Units()), ("female 9-10", r.GetFemaleGrade9To10Units()), ("female overall", r.GetFemaleRankedUnits()),
                ("male 1-2", r.GetMaleGrade1To2Units()), ("male 3-4", r.GetMaleGrade3To4Units()), ("male 5-6", r.GetMaleGrade5To6Units()),
                ("male 7-8", r.GetMaleGrade7To8Units()), ("male 9-10", r.GetMaleGrade9To10Units()), ("male overall", r.GetMaleRankedUnits()),
            };
            foreach (var (name, list) in lists)
            {
                Console.WriteLine($"  {name}: " + string.Join(" ", list.Select(u => $"{Name(u)}({BeautyRanking.ComputeRankScore(u)})")));
            }
        }

        private static void Lucks()
        {
            var all = g.world.unit.GetUnits(false).ToList();
            // Groups units that hold exactly the same luck list, joined in order as the group key,
            // so "1,2" and "2,1" form separate groups. Units with no luck are left out.
            foreach (var group in all.Where(u => u.data.luck.Count > 0).GroupBy(u => string.Join(",", u.data.luck)))
            {
                Console.WriteLine($"  luck {group.Key}: " + string.Join(" ", group.Select(Name)));
            }
            // The player's luck is printed in brackets even when it is empty.
            Console.WriteLine("  player luck: [" + string.Join(",", g.world.playerUnit.data.luck) + "]");
        }

        /// <summary>
        /// The toggle is read through SettingsStore. The mode is read straight from g.data.obj,
        /// under ToggleKey with ModeKey as the sub-key.
        /// </summary>
        private static void Settings(string when) =>
            Console.WriteLine($"  {when}: toggle={SettingsStore.Instance().GetToggle()} mode={g.data.obj.GetInt(SettingsStore.ToggleKey, SettingsStore.ModeKey)}");

        /// <summary>
        /// Lists each method Harmony reports as patched, together with its count of prefixes plus
        /// postfixes. Transpilers and finalizers are not counted. A count of x2 means two patches
        /// sit on one method.
        /// </summary>
        private static void Patches() =>
            Console.WriteLine("  patches: " + string.Join(", ", Harmony.GetAllPatchedMethods().Select(m =>
            {
                var info = Harmony.GetPatchInfo(m);
                return $"{m.DeclaringType.Name}.{m.Name} x{info.Prefixes.Count + info.Postfixes.Count}";
            })));

        /// <summary>Prints the dramas, tips and handed-on functions since the last call.</summary>
        private static void News()
        {
            // Skip starts each list after the entries already printed, so each call shows only
            // what happened since the previous call.
            foreach (var d in Host.Dramas.Skip(dramas))
            {
                Console.WriteLine($"  drama {d.id} left={Name(d.data.unitLeft)} right={Name(d.data.unitRight)}");
            }
            foreach (var t in Host.Tips.Skip(tips))
            {
                Console.WriteLine("  tip " + t);
            }
            foreach (var f in Host.Functions.Skip(functions))
            {
                Console.WriteLine("  function handed on: " + f);
            }
            dramas = Host.Dramas.Count;
            tips = Host.Tips.Count;
            functions = Host.Functions.Count;
        }
    }
}
