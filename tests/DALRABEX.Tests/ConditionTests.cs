/*
 * Checks how UnitConditionTool.Condition decides the mod's ranking terms, built with Cmd, against
 * the seeded ranked units. Host.TrueConditions chooses which texts the game side treats as true,
 * and Host.Conditions records what is actually handed on to it. The first test shows that a marked
 * term is resolved from the current rankings and replaced before the rest goes to the game. It
 * also shows that the term's outcome changes only once the rankings are refreshed after a value
 * change. The theory then covers each kind, unit selector and polarity, and the last tests cover
 * an empty list and a missing unit.
 */
using Game.Ui;
using StandIn;
using StringTables;
using Xunit;

namespace DALRABEX.Tests
{
    public class ConditionTests : TestWorld
    {
        /// <summary>
        /// Last argument of most terms; the cases set it against "no", which flips the expected
        /// outcome.
        /// </summary>
        private static readonly string Keep = StringTable.GetString116();

        [Fact]
        public void MarkedTermsAreDecidedFromTheRankingsBeforeTheGameEvaluates()
        {
            // The game side treats this joined text as true: the untouched "GameTerm" part, a
            // GetString102 separator, and GetString142 where the mod's term stood.
            Host.TrueConditions.Add("GameTerm" + StringTable.GetString102() + StringTable.GetString142());
            var term = Cmd(StringTable.GetString147(), StringTable.GetString99(), StringTable.GetString99(), "100", Keep);
            // The player's default value leaves it outside the range the term asks for, so the
            // term is false.
            Assert.False(UnitConditionTool.Condition("GameTerm|" + term));
            // The game received GetString143 in place of the term rather than the GetString142
            // registered as true, so the whole condition came out false.
            Assert.Equal("GameTerm" + StringTable.GetString102() + StringTable.GetString143(), Host.Conditions[0]);

            // Raising the value is not enough on its own; the female lists must be rebuilt before
            // the same term sees the player.
            player.SetUnitValue(500);
            BeautyRanking.GetInstance().RefreshFemaleRankings();
            Assert.True(UnitConditionTool.Condition("GameTerm|" + term));
        }

        /// <summary>
        /// Each row is a term text and the result expected when only GetString142 holds on the game
        /// side.
        /// </summary>
        public static TheoryData<string, bool> Terms
        {
            get
            {
                // P and F both come from GetString99, and B and M both from GetString116, so the
                // same text acts as a different argument depending on its position.
                string P = StringTable.GetString99(), B = StringTable.GetString116(), C = StringTable.GetString117(), F = StringTable.GetString99(), M = StringTable.GetString116();
                string any = StringTable.GetString145(), band = StringTable.GetString146(), top = StringTable.GetString147(), place = StringTable.GetString148();
                // Example: unitB is f4a, which sits first in the female grade 3–4 list, so "place
                // 4 2" is false and "place 4 1" is true; m4a is not second in the male list, so
                // "place 4 2" with "no" is true. The unknown selector "who" and the unknown kind
                // "kind" are false even with "no".
                return new TheoryData<string, bool>
                {
                    { Cmd(any, P, F, Keep), false },
                    { Cmd(any, P, F, "no"), true },
                    { Cmd(any, B, F, Keep), true },
                    { Cmd(any, C, M, Keep), true },
                    { Cmd(band, B, F, "4", Keep), true },
                    { Cmd(band, C, M, "6", Keep), false },
                    { Cmd(top, B, F, "4", Keep), true },
                    { Cmd(top, C, M, "4", "no"), false },
                    { Cmd(place, B, F, "4", "2", Keep), false },
                    { Cmd(place, B, F, "4", "1", Keep), true },
                    { Cmd(place, C, M, "4", "2", "no"), true },
                    { Cmd(any, "who", F, "no"), false },
                    { Cmd("kind", P, F, "no"), false },
                };
            }
        }

        [Theory]
        [MemberData(nameof(Terms))]
        public void EachKindSelectorAndPolarityDecidesTheTerm(string term, bool expected)
        {
            // With GetString142 true, a term that the mod decides as true leaves a condition that
            // holds, so only the term decides the result.
            Host.TrueConditions.Add(StringTable.GetString142());
            // The B selector reads unitB (a grade-4 female) and the C selector reads unitC (a
            // grade-4 male).
            var data = new UnitConditionData { unitB = U("f4a"), unitC = U("m4a") };
            Assert.Equal(expected, UnitConditionTool.Condition(term, data));
        }

        [Fact]
        public void TopOfAnEmptyListDecidesFalse()
        {
            Host.TrueConditions.Add(StringTable.GetString142());
            // With both lists emptied, "top" has no first unit to compare, whether the list asked
            // for is female or male.
            RankNobody();
            string top = StringTable.GetString147();
            Assert.False(UnitConditionTool.Condition(Cmd(top, StringTable.GetString99(), StringTable.GetString99(), "4", Keep)));
            Assert.False(UnitConditionTool.Condition(Cmd(top, StringTable.GetString99(), StringTable.GetString116(), "4", Keep)));
        }

        [Fact]
        public void AMissingUnitDecidesFalse()
        {
            Host.TrueConditions.Add(StringTable.GetString142());
            // An empty UnitConditionData has no unitC, so the term is false even with "no", which
            // would otherwise invert a false.
            Assert.False(UnitConditionTool.Condition(Cmd(StringTable.GetString145(), StringTable.GetString117(), StringTable.GetString99(), "no"), new UnitConditionData()));
        }
    }
}
