/*
 * Covers the mod's lifecycle and the game hooks it installs. These are Init and Destroy with their
 * event handlers, timers and Harmony patches, plus the world-run start and end handlers, entering
 * the world, saving, and the SettingsStore limits. It also covers how ending a role chat shifts an
 * NPC's intimacy or hate toward the player. The state lives in g (events, timer, data.obj) and in
 * SettingsStore, and each test observes it directly or through Host's records.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Ui;
using HarmonyLib;
using StandIn;
using StringTables;
using Xunit;

namespace DALRABEX.Tests
{
    public class ModMainTests : TestWorld
    {
        [Fact]
        public void InitPatchesOnceAndDestroyRemovesItsHandlers()
        {
            // The command writes 7 as the mode, readable straight from g.data.obj under ToggleKey
            // and ModeKey, so the settings are kept in game data.
            DramaFunctionTool.OptionsFunction(Cmd(StringTable.GetString106(), "7"));
            Assert.Equal(7, g.data.obj.GetInt(SettingsStore.ToggleKey, SettingsStore.ModeKey));

            // After Destroy, no handler remains for the three event types, no timer is left, and
            // the login screen gets no rank button.
            mod.Destroy();
            Assert.Equal(0, g.events.Count(EGameType.OpenUIEnd) + g.events.Count(EGameType.WorldRunStart) + g.events.Count(EGameType.WorldRunEnd));
            Assert.Equal(0, g.timer.Count);
            Assert.Null(Host.FindButton(OpenScreen<UILogin>(UIType.Login), StringTable.GetString212()));

            // Calling Init twice must not stack patches: exactly six methods are patched, each
            // with exactly one prefix or postfix.
            mod.Init();
            mod.Init();
            var patched = Harmony.GetAllPatchedMethods().ToList();
            Assert.Equal(6, patched.Count);
            Assert.All(patched, m =>
            {
                var info = Harmony.GetPatchInfo(m);
                Assert.Equal(1, info.Prefixes.Count + info.Postfixes.Count);
            });
        }

        [Fact]
        public void WorldRunStartSetsTheToggleFromEachConditionThatHolds()
        {
            // With the GetString28 condition alone the toggle becomes 1. Once the GetString29
            // condition also holds, the next start leaves it at 0, so that outcome wins.
            Host.TrueConditions.Add(StringTable.GetString28());
            g.events.Emit(EGameType.WorldRunStart, new ETypeData());
            Assert.Equal(1, SettingsStore.Instance().GetToggle());

            Host.TrueConditions.Add(StringTable.GetString29());
            g.events.Emit(EGameType.WorldRunStart, new ETypeData());
            Assert.Equal(0, SettingsStore.Instance().GetToggle());
        }

        [Fact]
        public void WorldRunEndRebuildsAppliesLuckOpensDramasAndRunsTheFunctionInMode1()
        {
            // An unranked grade-10 unit with beauty 600 tops the female list after the rebuild. It
            // gets the same luck f10a receives as the top female elsewhere, and it is paired with
            // f10a in the last drama.
            var newcomer = Unit("f10z", 600, 10);
            g.events.Emit(EGameType.WorldRunEnd, new ETypeData());
            Assert.Contains(115010006, newcomer.data.luck);
            Assert.Equal(new[] { "1150031001 f4a -", "1150031110 f6a -", "1150031250 f10z f10a" },
                Host.Dramas.Select(d => $"{d.id} {d.data.unitLeft?.data.unitData.unitID ?? "-"} {d.data.unitRight?.data.unitData.unitID ?? "-"}"));
            Assert.DoesNotContain(StringTable.GetString30(), Host.Functions);

            // Only with mode 1 is the GetString30 function handed to the game at the end of a run.
            SettingsStore.Instance().SetMode(1);
            g.events.Emit(EGameType.WorldRunEnd, new ETypeData());
            Assert.Equal(StringTable.GetString30(), Host.Functions.Last());
        }

        [Fact]
        public void EnteringTheWorldRebuildsAndAppliesLuckUnlessTheModScreenIsOpen()
        {
            var newcomer = Unit("f10z", 600, 10);
            // While the mod screen is open, entering the world neither rebuilds the lists nor adds
            // luck; after it closes, both happen.
            g.ui.OpenUI<UIModMain>(UIType.ModMain);
            g.world.IntoWorld();
            Assert.Empty(newcomer.data.luck);
            Assert.DoesNotContain(newcomer, BeautyRanking.GetInstance().GetFemaleRankedUnits());

            g.ui.CloseUI(UIType.ModMain);
            g.world.IntoWorld();
            Assert.Same(newcomer, BeautyRanking.GetInstance().GetFemaleRankedUnits()[0]);
            Assert.Equal(new[] { 115010006 }, newcomer.data.luck);
        }

        [Fact]
        public void SavingStillRunsTheGamesSave()
        {
            // The save hook still lets the game's own SaveData run, as Host.Calls records.
            g.data.SaveData();
            Assert.Contains(nameof(DataMgr.SaveData), Host.Calls);
        }

        [Fact]
        public void StoredSettingsTakeOnlyAToggleOf0Or1AndAnyMode()
        {
            // A toggle of 2 is refused and 1 stays. A mode of 2 is stored, yet IsModeOn is false
            // for it; other tests switch the mode on with 1.
            SettingsStore.Instance().SetToggle(1);
            SettingsStore.Instance().SetToggle(2);
            Assert.Equal(1, SettingsStore.Instance().GetToggle());
            SettingsStore.Instance().SetMode(2);
            Assert.Equal(2, g.data.obj.GetInt(SettingsStore.ToggleKey, SettingsStore.ModeKey));
            Assert.False(SettingsStore.Instance().IsModeOn());
        }

        /// <summary>
        /// Same-sex pairs gain hate with chat type 2. Opposite sexes gain intimacy with type 1, as
        /// do same-sex pairs in a friendship chat. A repeated chat, type 3, or both conditions
        /// holding change nothing.
        /// </summary>
        [Theory]
        // player sex, npc, chat type, friendship chat, repeated, conditions that hold, intimacy, hate
        [InlineData(UnitSexType.Woman, "m3a", 1, false, false, 0, 60, 0)]
        [InlineData(UnitSexType.Woman, "f3a", 2, false, false, 0, 0, 60)]
        [InlineData(UnitSexType.Man, "m3a", 2, false, false, 0, 0, 60)]
        [InlineData(UnitSexType.Man, "f3a", 1, false, false, 0, 60, 0)]
        [InlineData(UnitSexType.Woman, "f3a", 1, true, false, 0, 60, 0)]
        [InlineData(UnitSexType.Man, "m3a", 2, true, false, 1, 60, 0)]
        [InlineData(UnitSexType.Woman, "m3a", 1, false, true, 0, 0, 0)]
        [InlineData(UnitSexType.Woman, "m3a", 3, false, false, 0, 0, 0)]
        [InlineData(UnitSexType.Woman, "m3a", 1, false, false, 2, 0, 0)]
        public void RoleChatEndChangesTheNpcsFeelingTowardThePlayer(UnitSexType sex, string npc, int type, bool friend, bool repeat, int conditions, float intim, float hate)
        {
            player.data.unitData.propertyData.sex = sex;
            // Take registers the first 0, 1 or 2 of the two condition strings.
            foreach (var c in new[] { StringTable.GetString132(), StringTable.GetString133() }.Take(conditions))
            {
                Host.TrueConditions.Add(c);
            }
            new UnitActionRoleChat { npcUnit = U(npc), toUnit = player, roleToUnitType = type, isFirendDialog = friend, isRepetChat = repeat }.OnEndCall();
            var relation = U(npc).data.unitData.relationData;
            // Both maps are keyed by "p" for the player; a missing key reads as 0.
            Assert.Equal(intim, relation.intim.GetValueOrDefault("p"));
            Assert.Equal(hate, relation.hate.GetValueOrDefault("p"));
        }
    }
}
