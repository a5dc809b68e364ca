/*
 * Opens game screens through g.ui and lets Host.Step run the mod's hooks. It then finds the added
 * buttons by name and reads the outcome from Host.Dramas, Host.Tips, Ranking() and Texts. It
 * covers the login rank button, the main town's market button and its market, the female and male
 * ranking screens, the colour and title of unit cards, and the value editor added to the NPC info
 * window. Settings and area are set before a screen opens, because the hooks read them when they
 * run.
 */
using System.Linq;
using Game.Ui;
using StandIn;
using StringTables;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DALRABEX.Tests
{
    public class ScreenTests : TestWorld
    {
        /// <summary>
        /// Sets the player's area, marks the town as a main town, and steps once so the hooks add
        /// the button and open the dramas. It then returns the town screen.
        /// </summary>
        private GameObject OpenMainTown(int area)
        {
            g.data.grid.GetGridData(player.data.unitData.point).areaBaseID = area;
            g.ui.OpenUI<UITown>(UIType.Town).town.buildTownData.isMainTown = true;
            Host.Step();
            return Screen(UIType.Town);
        }

        [Fact]
        public void LoginRankButtonOpensTheFightRankScreen()
        {
            // The rank button sits under an object named by GetString211. Clicking it opens the
            // fight-rank screen, whose first two children face opposite ways (y 180 and 0).
            var login = OpenScreen<UILogin>(UIType.Login);
            var button = Host.FindButton(login, StringTable.GetString212());
            Assert.Equal(StringTable.GetString211(), button.transform.parent.gameObject.name);

            button.onClick.Invoke();
            var rank = Screen(UIType.TownFightRank).transform;
            Assert.Equal(180, rank.GetChild(0).localEulerAngles.y);
            Assert.Equal(0, rank.GetChild(1).localEulerAngles.y);
            Assert.Equal(StringTable.GetString213(), Texts(rank.GetChild(2))[0]);
            // The content holds nine texts, and its tenth child is an image using the GetString223
            // sprite.
            var content = rank.GetComponentInChildren<ScrollRect>().content;
            Assert.Equal(9, Texts(content).Length);
            Assert.Equal(StringTable.GetString223(), content.GetChild(9).GetComponent<Image>().sprite.name);
        }

        [Fact]
        public void MainTownGetsTheMarketButtonForThePlayersAreaAndSixDramas()
        {
            // In area 6, the button sits beside goPosiRoot, active at (-305, -45), with a sprite
            // path built from GetString172 and GetString209. Six dramas open, and the third has
            // f10a on the left.
            var town = OpenMainTown(6);
            var button = Host.FindButton(town, StringTable.GetString208());
            var ui = g.ui.GetUI<UITown>(UIType.Town);
            Assert.Same(ui.goPosiRoot.transform.parent, button.transform.parent);
            Assert.True(button.gameObject.activeSelf);
            Assert.Equal(new Vector2(-305, -45), button.GetComponent<RectTransform>().anchoredPosition);
            Assert.Equal(StringTable.GetString172() + "/" + StringTable.GetString209(), button.GetComponent<Image>().sprite.name);
            Assert.Equal(new[] { 1150030071, 1150031040, 1150031070, 1150031180, 1150031220, 1150031400 }, Host.Dramas.Select(d => d.id));
            Assert.Same(U("f10a"), Host.Dramas[2].data.unitLeft);
        }

        [Fact]
        public void TownWithToggle1GetsOnlyTheDramasAndAnotherTownNothing()
        {
            // Toggle 1 hides the button, but the six dramas still open.
            SettingsStore.Instance().SetToggle(1);
            Assert.Null(Host.FindButton(OpenMainTown(6), StringTable.GetString208()));
            Assert.Equal(6, Host.Dramas.Count);

            Host.Dramas.Clear();
            SettingsStore.Instance().SetToggle(0);
            // A town that is not the main town gets neither the button nor any dramas.
            Assert.Null(Host.FindButton(OpenScreen<UITown>(UIType.Town), StringTable.GetString208()));
            Assert.Empty(Host.Dramas);
        }

        [Fact]
        public void TownButtonOpensTheAreasMarket()
        {
            // In area 8, the market is tied to the same town. It loses its "npcBg" child and shows
            // the GetString205 dialogue with portrait 115024004.
            var town = OpenMainTown(8);
            Host.Dramas.Clear();
            Host.Click(town, StringTable.GetString208());
            var market = g.ui.GetUI<UITownMarket>(UIType.TownMarket);
            Assert.Same(g.ui.GetUI<UITown>(UIType.Town).town, market.town);
            var npc = market.transform.GetChild(3);
            Assert.DoesNotContain(Enumerable.Range(0, npc.childCount), i => npc.GetChild(i).gameObject.name == "npcBg");
            Assert.Contains(market.gameObject.GetComponentsInChildren<Image>(), i => i.sprite?.name == StringTable.GetString194());
            Assert.Equal(StringTable.GetString205(), market.textDialogue.text);
            Assert.Equal("portrait 115024004", market.rimgNPC.texture.name);
            // Four dramas open; the second pairs f8a and f8b.
            Assert.Equal(new[] { 1150030088, 1150031140, 1150031440, 1150033051 }, Host.Dramas.Select(d => d.id));
            Assert.Equal(new[] { "f8a", "f8b" }, Ids(new[] { Host.Dramas[1].data.unitLeft, Host.Dramas[1].data.unitRight }));

            // These two buttons each open one more drama after the first four.
            Host.Click(market.gameObject, StringTable.GetString196());
            Host.Click(market.gameObject, StringTable.GetString197());
            Assert.Equal(new[] { 1150030004, 1150030014 }, Host.Dramas.Skip(4).Select(d => d.id));
        }

        [Fact]
        public void MarketBuyAndSellTakeTheAreasItemAndOpenTheRankings()
        {
            Host.Click(OpenMainTown(8), StringTable.GetString208());
            var market = Screen(UIType.TownMarket);
            // With two of the item, buy and sell each open a ranking page. Repeating either shows
            // the GetString254 tip instead.
            player.data.items[115006004] = 2;
            Host.Click(market, StringTable.GetString198());
            Assert.Equal(StringTable.GetString88(), Ranking().title);
            Host.Click(market, StringTable.GetString201());
            Assert.Equal(StringTable.GetString75(), Ranking().title);
            Host.Click(market, StringTable.GetString198());
            Host.Click(market, StringTable.GetString201());
            Assert.Equal(new[] { StringTable.GetString254(), StringTable.GetString254() }, Host.Tips);

            // With one item and the GetString199 condition holding, the GetString200 button shows
            // the GetString250 tip and leaves the count at 1.
            player.data.items[115006004] = 1;
            Host.TrueConditions.Add(StringTable.GetString199());
            Host.Click(Screen(UIType.Town), StringTable.GetString208());
            Host.Click(Screen(UIType.TownMarket), StringTable.GetString200());
            Assert.Equal(StringTable.GetString250(), Host.Tips.Last());
            Assert.Equal(1, player.data.items[115006004]);
        }

        [Fact]
        public void FemalePanelShowsThePagesListAndACardOpensItsUnit()
        {
            // Page 100 is the overall female list: 18 cards, the first three f10a, f10b and f9a.
            // Clicking a card named by an id opens that unit's info window.
            TownFightRankPanel.Instance().Open(100);
            var (title, cards) = Ranking();
            Assert.Equal(StringTable.GetString91(), title);
            Assert.Equal(new[] { "f10a", "f10b", "f9a" }, cards.Take(3).Select(c => c[1]));
            Assert.Equal(18, cards.Length);

            Host.Click(Screen(UIType.TownFightRank), "f9a");
            Assert.Same(U("f9a"), g.ui.GetUI<UINPCInfo>(UIType.NPCInfo).unit);
        }

        /// <summary>
        /// Page 1 shows band 1–2 led by f2a, page 4 band 3–4, and page 10 band 9–10. Page 5 falls
        /// back to the overall title and list.
        /// </summary>
        public static TheoryData<int, string, string> Pages => new TheoryData<int, string, string>
        {
            { 1, StringTable.GetString85(), "f2a" }, { 4, StringTable.GetString86(), "f4a" }, { 10, StringTable.GetString89(), "f10a" }, { 5, StringTable.GetString91(), "f10a" },
        };

        [Theory]
        [MemberData(nameof(Pages))]
        public void FemalePanelPagePicksTheBand(int page, string title, string first)
        {
            g.data.grid.GetGridData(player.data.unitData.point).areaBaseID = 2;
            TownFightRankPanel.Instance().Open(page);
            Assert.Equal(title, Ranking().title);
            Assert.Equal(first, Ranking().cards[0][1]);
        }

        [Fact]
        public void MaleViewShowsTheMaleListWithConsortTitles()
        {
            // A male card's first columns are rank, id, grade and title; the title depends on the
            // score.
            TownFightRankView.Instance().Open(100);
            var (title, cards) = Ranking();
            Assert.Equal(StringTable.GetString78(), title);
            Assert.Equal(new[] { "1", "m10a", "Grade10", StringTable.GetString193() }, cards[0].Take(4));
            Assert.Equal(StringTable.GetString191(), cards[1][3]);
            // Page 4 lists the male grade 3–4 band in rank order.
            TownFightRankView.Instance().Open(4);
            Assert.Equal(new[] { "m4a", "m4b", "m3a", "m3b" }, Ranking().cards.Select(c => c[1]));
        }

        /// <summary>
        /// Tag 0 uses the cut-offs 750/680/600/520 and tag 1 uses 700/640/580/520, each band with
        /// its own title and blue value. Example: tag 0 at 519 is below 520, so it gets
        /// GetString186 with blue 0x34.
        /// </summary>
        public static TheoryData<int, int, string, int> Titles => new TheoryData<int, int, string, int>
        {
            { 0, 750, StringTable.GetString182(), 0x0C }, { 0, 680, StringTable.GetString183(), 0x16 }, { 0, 600, StringTable.GetString184(), 0x20 },
            { 0, 520, StringTable.GetString185(), 0x2A }, { 0, 519, StringTable.GetString186(), 0x34 },
            { 1, 700, StringTable.GetString188(), 0x0C }, { 1, 640, StringTable.GetString189(), 0x16 }, { 1, 580, StringTable.GetString190(), 0x20 },
            { 1, 520, StringTable.GetString191(), 0x2A }, { 1, 519, StringTable.GetString192(), 0x34 },
        };

        [Theory]
        [MemberData(nameof(Titles))]
        public void CardTitleAndColourFollowTheScoreBands(int tag, int score, string title, int blue)
        {
            var list = new GameObject("list").transform;
            // Beauty is score minus 10 because grade 1 adds 10, so the rank score equals the row's
            // score.
            UnitCardBuilder.Build(list, Unit("x", score - 10, 1), 1, 8, tag);
            var text = list.gameObject.GetComponentsInChildren<Text>().First(t => t.text == title);
            Assert.Equal(blue / 255f, text.color.b, 3);
        }

        [Fact]
        public void CardRank1OfList100GetsTheSpecialTitleAndRanks1To4TheirBadges()
        {
            // Cards for ranks 1–5 of list 100, then rank 1 of list 8. Only rank 1 of list 100
            // replaces the score title, with blue 2/255; rank 1 of list 8 keeps the score title.
            var list = new GameObject("list").transform;
            for (int rank = 1; rank <= 5; rank++)
            {
                UnitCardBuilder.Build(list, U("f10a"), rank, 100, 0);
            }
            UnitCardBuilder.Build(list, U("f10a"), 1, 8, 0);
            var titles = Enumerable.Range(0, 6).Select(i => Texts(list.GetChild(i))[3]).ToArray();
            Assert.Equal(new[] { StringTable.GetString187(), StringTable.GetString185(), StringTable.GetString185() }, new[] { titles[0], titles[1], titles[5] });
            Assert.Equal(2 / 255f, list.GetChild(0).gameObject.GetComponentsInChildren<Text>().ElementAt(3).color.b, 3);
            // Each card's first child shows a badge. The part after '/' in the sprite name differs
            // for each of ranks 1 to 5.
            var badges = Enumerable.Range(0, 5).Select(i => list.GetChild(i).GetChild(0).GetComponent<Image>().sprite.name.Split('/')[1]);
            Assert.Equal(new[] { StringTable.GetString173(), StringTable.GetString174(), StringTable.GetString175(), StringTable.GetString176(), StringTable.GetString177() }, badges);
        }

        private GameObject OpenNpcWindow(WorldUnitBase unit)
        {
            // The editor is added only when the hooks run on Host.Step after InitData.
            g.ui.OpenUI<UINPCInfo>(UIType.NPCInfo).InitData(unit, false);
            Host.Step();
            return Screen(UIType.NPCInfo);
        }

        [Fact]
        public void ValueEditorIsAddedOnlyInMode1ForAnotherUnit()
        {
            // Without mode 1 there is no editor, and with mode 1 the player's own window still has
            // none. Another unit's window shows its rank score.
            Assert.Null(Host.FindButton(OpenNpcWindow(U("m4b")), StringTable.GetString160()));
            SettingsStore.Instance().SetMode(1);
            Assert.Null(Host.FindButton(OpenNpcWindow(player), StringTable.GetString160()));
            var window = OpenNpcWindow(U("m4b"));
            Assert.Contains(BeautyRanking.ComputeRankScore(U("m4b")).ToString(), Texts(window.transform));

            // Opening the editor sets UIMask.disableFastKey to 1. It shows the base score wrapped
            // in GetString167 … GetString72 and the current value.
            Host.Texts[StringTable.GetString165()] = StringTable.GetString166();
            U("m4b").SetUnitValue(1);
            Host.Click(window, StringTable.GetString160());
            Assert.Equal(1, UIMask.disableFastKey);
            var texts = Texts(window.transform);
            Assert.Contains(StringTable.GetString167() + BeautyRanking.ComputeBaseRankScore(U("m4b")) + StringTable.GetString72(), texts);
            Assert.Contains("1", texts);

            // The surrounding spaces are trimmed. Confirming stores 30, removes the confirm button
            // and restores fast keys, after which m4b leads its band.
            window.GetComponentInChildren<InputField>().text = " 30 ";
            Host.Click(window, StringTable.GetString170());
            Assert.Equal(0, UIMask.disableFastKey);
            Assert.Null(Host.FindButton(window, StringTable.GetString170()));
            Assert.Equal(30, U("m4b").GetUnitValue());
            BeautyRanking.GetInstance().RefreshMaleRankings();
            Assert.Equal(new[] { "m4b", "m4a", "m3a", "m3b" }, Ids(BeautyRanking.GetInstance().GetMaleGrade3To4Units()));
        }

        [Theory]
        [InlineData("", 170)]
        [InlineData("abc", 170)]
        [InlineData("30", 171)]
        public void ValueEditorLeavesTheValueOnEmptyOrNonNumericInputOrCancel(string input, int button)
        {
            SettingsStore.Instance().SetMode(1);
            U("m4b").SetUnitValue(7);
            var window = OpenNpcWindow(U("m4b"));
            Host.Click(window, StringTable.GetString160());
            window.GetComponentInChildren<InputField>().text = input;
            Host.Click(window, button == 170 ? StringTable.GetString170() : StringTable.GetString171());
            Assert.Equal(7, U("m4b").GetUnitValue());
            Assert.Equal(0, UIMask.disableFastKey);
        }
    }
}
