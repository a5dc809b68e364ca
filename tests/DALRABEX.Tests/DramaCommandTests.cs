/*
 * Drives DramaFunctionTool.OptionsFunction with command texts joined by Cmd and reads the effects
 * from Host and the game state. Mod commands are run and cut out, and whatever remains is handed
 * to the game and recorded in Host.Functions. Rejected commands produce one tip made of
 * GetString113, the echoed command and a reason. The constructor fixes the shared drama data, the
 * player's battle position and the area. The spawn positions and ranking pages expected below
 * depend on those values.
 */
using System.Linq;
using Game.Ui;
using StandIn;
using StringTables;
using UnityEngine;
using Xunit;

namespace DALRABEX.Tests
{
    public class DramaCommandTests : TestWorld
    {
        /// <summary>
        /// Shared by every Run call; the left/right selectors and side kinds read its unitLeft
        /// (m6b) and unitRight (f2a).
        /// </summary>
        private readonly DramaFunctionData data;

        public DramaCommandTests()
        {
            data = new DramaFunctionData { unitLeft = U("m6b"), unitRight = U("f2a") };
            // Spawn positions below are offsets from this point, e.g. (5, 20) is 5 to the left and
            // (15, 22) is 5 to the right and 2 up.
            SceneType.battle.battleMap.playerUnitCtrl.move.lastPosi = new Vector2(10, 20);
            g.data.grid.GetGridData(player.data.unitData.point).areaBaseID = 2;
        }

        /// <summary>
        /// Runs a single command built from its parts against the shared drama data.
        /// </summary>
        private void Run(params string[] parts) => DramaFunctionTool.OptionsFunction(Cmd(parts), data);

        [Fact]
        public void ModCommandsRunHereAndTheRestIsHandedOn()
        {
            // The mod command sits between two game function names. It sets the toggle to 1, and
            // only the two outer names, joined by GetString102, reach the game.
            DramaFunctionTool.OptionsFunction("GameFn1|" + Cmd(StringTable.GetString105(), "1") + "|GameFn2", data);
            Assert.Equal(1, SettingsStore.Instance().GetToggle());
            Assert.Equal(new[] { "GameFn1" + StringTable.GetString102() + "GameFn2" }, Host.Functions);

            // An empty text and a lone GetString99 hand nothing to the game, so Host.Functions
            // still holds only the first entry.
            DramaFunctionTool.OptionsFunction("", data);
            DramaFunctionTool.OptionsFunction(StringTable.GetString99(), data);
            Run(StringTable.GetString105(), "0");
            Assert.Single(Host.Functions);
            Assert.Equal(0, SettingsStore.Instance().GetToggle());
        }

        [Fact]
        public void SpawnPutsTheTwoFeaturedBand10FemalesBesideThePlayer()
        {
            // Two band-10 females are spawned with unit type 3, at (17, 18) and (17, 22): 7 right
            // of the player and 2 down or up.
            Run(StringTable.GetString107());
            Assert.Equal(new[] { "f10a 3 (17, 18)", "f10b 3 (17, 22)" },
                SceneType.battle.unit.units.Select(u => $"{u.data.name} {(int)u.unitType} {u.move.lastPosi}"));

            // Only those of the band who are not the player can be spawned.
            g.world.playerUnit = U("f9a");
            // Zeroing these two beauties removes them from the refreshed lists. The band is then
            // left with f10a and the player f9a, so only f10a is added and the unit count grows
            // from 2 to 3.
            U("f10b").data.unitData.propertyData.beauty = 0;
            U("f9b").data.unitData.propertyData.beauty = 0;
            BeautyRanking.GetInstance().RefreshFemaleRankings();
            Run(StringTable.GetString107());
            Assert.Equal("f10a", SceneType.battle.unit.units.Last().data.name);
            Assert.Equal(3, SceneType.battle.unit.units.Count);
        }

        /// <summary>
        /// Rows are side, kind, and the expected "name type position". The kind picks the unit type
        /// and the offset, the side picks the drama's left or right unit, and an unknown kind
        /// spawns nothing.
        /// </summary>
        public static TheoryData<string, string, string> Spawns => new TheoryData<string, string, string>
        {
            { StringTable.GetString108(), StringTable.GetString116(), "m6b 1 (5, 20)" },
            { StringTable.GetString108(), StringTable.GetString117(), "m6b 2 (5, 20)" },
            { StringTable.GetString108(), StringTable.GetString118(), "m6b 3 (15, 20)" },
            { StringTable.GetString108(), StringTable.GetString119(), "m6b 4 (15, 22)" },
            { StringTable.GetString108(), StringTable.GetString120(), "m6b 5 (5, 20)" },
            { StringTable.GetString109(), StringTable.GetString118(), "f2a 3 (15, 20)" },
            { StringTable.GetString109(), "other", "" },
        };

        [Theory]
        [MemberData(nameof(Spawns))]
        public void SpawnPutsTheDramasUnitInBattleByKind(string side, string kind, string expected)
        {
            Run(side, kind);
            // Units are joined with commas, so an empty expectation means nothing was spawned.
            Assert.Equal(expected, string.Join(",", SceneType.battle.unit.units.Select(u => $"{u.data.name} {(int)u.unitType} {u.move.lastPosi}")));
        }

        [Fact]
        public void OpenDramaPutsTheRankedUnitsLeftRightOrBoth()
        {
            // Each lookup is sex, list, place. With both halves present, the first fills the left
            // and the second the right, e.g. female list 4 place 1 gives f4a and male list 4 place
            // 2 gives m4b.
            Run(StringTable.GetString110(), "0", "100", "2", "900");
            Run(StringTable.GetString111(), "1", "6", "1", "901");
            Run(StringTable.GetString110(), "0", "4", "1", "x", "1", "4", "2", "902");
            Assert.Equal(new[] { "900 f10b -", "901 - m6a", "902 f4a m4b" },
                Host.Dramas.Select(d => $"{d.id} {d.data.unitLeft?.data.unitData.unitID ?? "-"} {d.data.unitRight?.data.unitData.unitID ?? "-"}"));
        }

        /// <summary>
        /// Place 9 of female list 2 is empty; male list 3 is not a list; male list 4 has no place
        /// 9; two parts are too few. The reason differs between a failed left lookup and a failed
        /// right one.
        /// </summary>
        public static TheoryData<string[], string> BadDramas => new TheoryData<string[], string>
        {
            { new[] { StringTable.GetString110(), "0", "2", "9", "903" }, StringTable.GetString123() },
            { new[] { StringTable.GetString111(), "1", "3", "1", "903" }, StringTable.GetString124() },
            { new[] { StringTable.GetString110(), "0", "4", "1", "x", "1", "4", "9", "903" }, StringTable.GetString124() },
            { new[] { StringTable.GetString110(), "0" }, StringTable.GetString125() },
        };

        [Theory]
        [MemberData(nameof(BadDramas))]
        public void OpenDramaWithNoUnitAtTheRankOrTooFewPartsShowsATip(string[] parts, string tip)
        {
            Run(parts);
            Assert.Empty(Host.Dramas);
            // No drama opens, and the single tip echoes the full command between GetString113 and
            // the reason.
            Assert.Equal(StringTable.GetString113() + Cmd(parts) + tip, Host.Tips.Single());
        }

        /// <summary>
        /// Each ranking kind paired with the title of its page 1.
        /// </summary>
        public static TheoryData<string, string> BadPages => new TheoryData<string, string>
        {
            { StringTable.GetString103(), StringTable.GetString85() },
            { StringTable.GetString104(), StringTable.GetString71() },
        };

        [Theory]
        [MemberData(nameof(BadPages))]
        public void RankingCommandWithABadPageShowsATipAndOpensPage1(string kind, string title)
        {
            // "x" is not a page number, so a tip is shown and page 1 opens anyway.
            Run(kind, "x");
            Assert.Equal(StringTable.GetString113() + Cmd(kind, "x") + StringTable.GetString114(), Host.Tips.Single());
            Assert.Equal(title, Ranking().title);
        }

        [Fact]
        public void UnitValueGoesToThePlayerTheLeftOrTheRightUnit()
        {
            // Selectors GetString99, GetString116 and GetString117 pick the player, the left unit
            // and the right unit in that order.
            Run(StringTable.GetString112(), StringTable.GetString99(), "15");
            Run(StringTable.GetString112(), StringTable.GetString116(), "25");
            Run(StringTable.GetString112(), StringTable.GetString117(), "35");
            Assert.Equal(new[] { 15, 25, 35 }, new[] { player, U("m6b"), U("f2a") }.Select(u => u.GetUnitValue()));

            // An unknown selector changes no value, and its tip ends with the selector text
            // itself.
            Run(StringTable.GetString112(), "who", "5");
            Assert.Equal(StringTable.GetString113() + Cmd(StringTable.GetString112(), "who", "5") + StringTable.GetString127() + "who", Host.Tips.Single());
        }

        [Fact]
        public void UnknownKindIsOnlyLogged()
        {
            // An unknown kind opens nothing, shows no tip and hands nothing on.
            Run("nothing");
            Assert.Empty(Host.Dramas);
            Assert.Empty(Host.Tips);
            Assert.Empty(Host.Functions);
        }
    }
}
