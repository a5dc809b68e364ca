/*
 * Checks BeautyRanking's lists, scores, featured picks and lookups, and then
 * LuckEventHandler.ApplyLuckBonuses, against the seeded units. The ids used here begin with f or m
 * and the grade. Lists are rebuilt only by the refresh calls, so tests that add units or change
 * values call Refresh before reading them. The luck tests then check which units get which luck,
 * which tips are shown and which functions are handed to the game for the player's standing.
 */
using System.Linq;
using Game.Ui;
using StandIn;
using StringTables;
using Xunit;

namespace DALRABEX.Tests
{
    public class RankingTests : TestWorld
    {
        private static BeautyRanking Rank => BeautyRanking.GetInstance();

        /// <summary>
        /// Rebuilds both sexes so every list getter below sees the current units.
        /// </summary>
        private static void Refresh()
        {
            Rank.RefreshFemaleRankings();
            Rank.RefreshMaleRankings();
        }

        [Fact]
        public void FiltersTakeSexBeautyPlusValueGradeBandsAndGradesAbove1Overall()
        {
            // These units probe the edges. For band 3–4, f3y at 439 is out while f3z at 430 plus
            // value 10 is in; for band 9–10, f9y at 339 is out and f9z at 340 is in. Grade-1 f1z
            // appears in its band but not the overall list, and male m4z only in the male lists.
            Unit("f3y", 439, 3);
            Unit("f3z", 430, 3).SetUnitValue(10);
            Unit("f9y", 339, 9);
            Unit("f9z", 340, 9);
            Unit("f1z", 600, 1);
            Unit("m4z", 900, 4);
            Refresh();
            Assert.Equal(new[] { "f4a", "f4b", "f3a", "f3b", "f3z" }, Ids(Rank.GetFemaleGrade3To4Units()));
            Assert.Contains("f9z", Ids(Rank.GetFemaleGrade9To10Units()));
            Assert.DoesNotContain("f9y", Ids(Rank.GetFemaleGrade9To10Units()));
            Assert.Equal("f1z", Ids(Rank.GetFemaleGrade1To2Units())[0]);
            Assert.DoesNotContain("f1z", Ids(Rank.GetFemaleRankedUnits()));
            Assert.DoesNotContain("m4z", Ids(Rank.GetFemaleRankedUnits()));
            Assert.Equal("m4z", Ids(Rank.GetMaleRankedUnits())[0]);
        }

        [Fact]
        public void ScoreAddsGradeTitlesHeroicHeartAndValueAndOrdersTheLists()
        {
            // Worked score: beauty 400, plus 60 for grade 6, plus 100 for the two equipped titles,
            // plus 100 for the heroic heart, plus 40 value, gives 700. The base score leaves out
            // the value, giving 660.
            var titled = Unit("f6y", 400, 6);
            titled.data.unitData.appellationTitle.equipAppellationID.AddRange(new[] { 1, 2 });
            titled.data.unitData.heart.heroes = true;
            titled.SetUnitValue(40);
            Assert.Equal(400 + 60 + 100 + 100 + 40, BeautyRanking.ComputeRankScore(titled));
            Assert.Equal(400 + 60 + 100 + 100, BeautyRanking.ComputeBaseRankScore(titled));
            Refresh();
            // At 700, f6y goes ahead of every seeded unit in the grade 5–6 list.
            Assert.Equal(new[] { "f6y", "f6a", "f6b", "f5a", "f5b" }, Ids(Rank.GetFemaleGrade5To6Units()));
        }

        [Fact]
        public void BandsKeep15AndTheOverallList30()
        {
            // Fourteen extra grade-7 units per sex overflow the band, which keeps 15 led by the
            // highest beauty, m713 at 513. The overall lists stop at 30.
            for (int i = 0; i < 14; i++)
            {
                Unit("m7" + i, 500 + i, 7);
                Unit("f7" + i, 500 + i, 7);
            }
            Refresh();
            Assert.Equal(15, Rank.GetMaleGrade7To8Units().Count);
            Assert.Equal("m713", Ids(Rank.GetMaleGrade7To8Units())[0]);
            Assert.Equal(15, Rank.GetFemaleGrade7To8Units().Count);
            Assert.Equal(30, Rank.GetMaleRankedUnits().Count);
            Assert.Equal(30, Rank.GetFemaleRankedUnits().Count);
        }

        [Fact]
        public void FeaturedPicksPreferUnmarriedWithoutLoversThenUnmarriedAndLeaveThePlayerOut()
        {
            // f8a is married and f8b has a lover, so the picks drop to the unmarried grade-7 units
            // f7a and f7b.
            U("f8a").data.unitData.relationData.married = "m8a";
            U("f8b").data.unitData.relationData.lover.Add("m8b");
            Assert.Equal(new[] { "f7a", "f7b" }, Ids(new[] { Rank.GetFemaleFeaturedUnit(8), Rank.GetFemaleSecondFeaturedUnit(8) }));

            // With f7a as the player it is skipped, and f7b fills both picks.
            g.world.playerUnit = U("f7a");
            Assert.Equal(new[] { "f7b", "f7b" }, Ids(new[] { Rank.GetFemaleFeaturedUnit(8), Rank.GetFemaleSecondFeaturedUnit(8) }));

            // In male band 4 with m4a as the player, the picks are m4b and then m3a.
            g.world.playerUnit = U("m4a");
            Assert.Equal(new[] { "m4b", "m3a" }, Ids(new[] { Rank.GetMaleFeaturedUnit(4), Rank.GetMaleSecondFeaturedUnit(4) }));

            // With nobody unmarried the band's third and fourth stand in, never the player.
            foreach (var id in new[] { "f8b", "f7a", "f7b" })
            {
                // f8a is already married from above, so now nobody in the band qualifies.
                U(id).data.unitData.relationData.married = "m8a";
            }
            g.world.playerUnit = U("f7a");
            Assert.Null(Rank.GetFemaleFeaturedUnit(8));
            Assert.Equal("f7b", Rank.GetFemaleSecondFeaturedUnit(8).data.unitData.unitID);
        }

        [Fact]
        public void WithNobodyRankedLuckSkipsTheTopsAndNoFemaleIsFeatured()
        {
            // With every list empty, no luck is given. Both GetString92 and GetString82 still go
            // to the game, and no female is featured.
            RankNobody();
            LuckEventHandler.ApplyLuckBonuses();
            Assert.Empty(player.data.luck);
            Assert.Equal(new[] { StringTable.GetString92(), StringTable.GetString82() }, Host.Functions);
            Assert.Null(Rank.GetFemaleFeaturedUnit(10));
            Assert.Null(Rank.GetFemaleSecondFeaturedUnit(10));

            // A male player with no standing instead ends with the GetString67 function.
            player.data.unitData.propertyData.sex = UnitSexType.Man;
            LuckEventHandler.ApplyLuckBonuses();
            Assert.Equal(StringTable.GetString67(), Host.Functions.Last());
        }

        [Fact]
        public void LookupsBySexListAndPlace()
        {
            // The arguments are sex (0 female, 1 male), list (100 overall, or a band number such
            // as 4), and a 1-based place. Sex 2, place 5 of the four-unit female band, and male
            // list 3 all give null.
            Assert.Equal("f9a", Rank.GetUnitAtRank(0, 100, 3).data.unitData.unitID);
            Assert.Equal("m4b", Rank.GetUnitAtRank(1, 4, 2).data.unitData.unitID);
            Assert.Null(Rank.GetUnitAtRank(2, 4, 1));
            Assert.Null(Rank.GetUnitAtRank(0, 4, 5));
            Assert.Null(Rank.GetUnitAtRank(1, 3, 1));
        }

        [Fact]
        public void LuckGivesBaseLuckSwapsTheTopsAndLeavesAPlayerWithNoStandingBothFunctions()
        {
            // The seeded units receive one luck each, as listed. The player ranks nowhere, so it
            // gets no luck or tip, and both functions run.
            LuckEventHandler.ApplyLuckBonuses();
            Assert.Equal(new[] { 115010006 }, U("f10a").data.luck);
            Assert.Equal(new[] { 115010005 }, U("f1b").data.luck);
            Assert.Equal(new[] { 115010008 }, U("m10a").data.luck);
            Assert.Equal(new[] { 115010007 }, U("m9b").data.luck);
            Assert.Empty(player.data.luck);
            Assert.Empty(Host.Tips);
            Assert.Equal(new[] { StringTable.GetString92(), StringTable.GetString82() }, Host.Functions);
        }

        [Fact]
        public void LuckDoesNothingWithTheToggleAt1()
        {
            // Toggle 1 turns the whole step off: no luck and no functions.
            SettingsStore.Instance().SetToggle(1);
            LuckEventHandler.ApplyLuckBonuses();
            Assert.Empty(U("f10a").data.luck);
            Assert.Empty(Host.Functions);
        }

        [Fact]
        public void LuckForThePlayerAtTheTopOfTheOverallList()
        {
            // Value 500 puts the player first overall. It gets its own luck and a single tip, and
            // only GetString82 is handed on.
            player.SetUnitValue(500);
            Refresh();
            LuckEventHandler.ApplyLuckBonuses();
            Assert.Equal(new[] { 115010002 }, player.data.luck);
            Assert.Equal(new[] { StringTable.GetString83() }, Host.Tips);
            Assert.Equal(new[] { StringTable.GetString82() }, Host.Functions);
        }

        [Fact]
        public void LuckForThePlayerInTheBandOfItsGradeAndTheOverallList()
        {
            // Value 160 places the player in its band and in the overall list. It gets one luck
            // and two tips, one per list, each wrapped in GetString69 … GetString72, and only
            // GetString92 runs.
            player.SetUnitValue(160);
            Refresh();
            LuckEventHandler.ApplyLuckBonuses();
            Assert.Equal(new[] { 115010001 }, player.data.luck);
            Assert.Equal(new[]
            {
                StringTable.GetString69() + StringTable.GetString84() + StringTable.GetString87() + StringTable.GetString72(),
                StringTable.GetString69() + StringTable.GetString90() + StringTable.GetString91() + StringTable.GetString72(),
            }, Host.Tips);
            Assert.Equal(new[] { StringTable.GetString92() }, Host.Functions);
        }

        [Fact]
        public void LuckForAMalePlayerInABandOnlyOrWhoseConditionHolds()
        {
            // A grade-1 male with value 300 lands in a band only. It gets one luck, a tip for that
            // band and the GetString79 function.
            player.data.unitData.propertyData.sex = UnitSexType.Man;
            player.data.dynUnitData.curGrade = 1;
            player.SetUnitValue(300);
            Refresh();
            LuckEventHandler.ApplyLuckBonuses();
            Assert.Equal(new[] { 115010003 }, player.data.luck);
            Assert.Equal(new[] { StringTable.GetString69() + StringTable.GetString70() + StringTable.GetString71() + StringTable.GetString72() }, Host.Tips);
            Assert.Equal(new[] { StringTable.GetString79() }, Host.Functions);

            player.data.luck.Clear();
            // Once the GetString65 condition holds, the same standing gives no luck.
            Host.TrueConditions.Add(StringTable.GetString65());
            LuckEventHandler.ApplyLuckBonuses();
            Assert.Empty(player.data.luck);
        }
    }
}
