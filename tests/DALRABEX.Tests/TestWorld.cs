using System.Collections.Generic;
using System.Linq;
using DALRABEX;
using Game.Ui;
using StandIn;
using StringTables;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DALRABEX.Tests
{
    /// <summary>
    /// A fresh game with the mod loaded: for each sex and each grade 1 to 10 two units, "f5a" and
    /// "f5b" say, beauty 450 + grade and 445 + grade, so every band holds four and each sex's order
    /// is fixed; the player "p" is a grade 5 woman outside every list.
    /// </summary>
    public abstract class TestWorld
    {
        protected readonly WorldUnitBase player;
        protected readonly ModMain mod = new ModMain();

        protected TestWorld()
        {
            Host.Reset();
            foreach (var sex in new[] { "f", "m" })
            {
                for (int grade = 1; grade <= 10; grade++)
                {
                    Unit(sex + grade + "a", 450 + grade, grade);
                    Unit(sex + grade + "b", 445 + grade, grade);
                }
            }
            player = Unit("p", 300, 5);
            g.world.playerUnit = player;
            mod.Init();
            BeautyRanking.GetInstance().RefreshFemaleRankings();
            BeautyRanking.GetInstance().RefreshMaleRankings();
        }

        protected static WorldUnitBase Unit(string id, int beauty, int grade) =>
            Host.AddUnit(id, id[0] == 'm' ? UnitSexType.Man : UnitSexType.Woman, beauty, grade);

        /// <summary>Takes every unit's beauty to 0 and rebuilds the rankings, which are then empty.</summary>
        protected static void RankNobody()
        {
            foreach (var unit in g.world.unit.GetUnits(false))
            {
                unit.data.unitData.propertyData.beauty = 0;
            }
            BeautyRanking.GetInstance().RefreshFemaleRankings();
            BeautyRanking.GetInstance().RefreshMaleRankings();
        }

        protected static WorldUnitBase U(string id) => g.world.unit.GetUnit(id, false);

        /// <summary>A mod drama command or condition term: the prefix and the parts, joined with '_'.</summary>
        protected static string Cmd(params string[] parts) => string.Join("_", new[] { StringTable.GetString100() }.Concat(parts));

        protected static string[] Ids(IEnumerable<WorldUnitBase> units) => units.Select(u => u.data.unitData.unitID).ToArray();

        /// <summary>Opens a screen and steps the frame on which the game raises its OpenUIEnd.</summary>
        protected static GameObject OpenScreen<T>(UIType.UITypeBase type) where T : UIBase, new()
        {
            var screen = g.ui.OpenUI<T>(type);
            Host.Step();
            return screen.gameObject;
        }

        protected static GameObject Screen(UIType.UITypeBase type) => g.ui.GetUI<UIBase>(type).gameObject;

        protected static string[] Texts(Transform t) => t.gameObject.GetComponentsInChildren<Text>().Select(x => x.text).ToArray();

        /// <summary>The ranking screen's title and, for each card, its texts: rank, name, grade, title, score, sect, post.</summary>
        protected static (string title, string[][] cards) Ranking()
        {
            var screen = Screen(UIType.TownFightRank);
            var content = screen.GetComponentInChildren<ScrollRect>().content;
            var cards = Enumerable.Range(0, content.childCount).Select(i => Texts(content.GetChild(i))).ToArray();
            return (Texts(screen.transform.GetChild(0))[0], cards);
        }
    }
}
