/*
 * Adds a clickable image to the login screen that opens the town fight rank window and fills it.
 * The constructor builds the button once, and each click runs OpenTownFightRank. That method opens
 * the window and stores it in ui_town_rank. InitIndexModel and BattleModel then place two
 * character models on it before the title banner, a scroll view of nine text blocks and one
 * picture are added. ui_town_rank is the only shared state, so BattleModel depends on it being set
 * first.
 */
using StringTables;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Ui
{
    class FightRankPanel
    {
        /// <summary>
        /// Set by each OpenTownFightRank call; BattleModel parents its images here, so it must be
        /// assigned and non-null before InitIndexModel runs.
        /// </summary>
        UITownFightRank ui_town_rank;
        public FightRankPanel()
        {
            UILogin login = g.ui.GetUI<UILogin>(UIType.Login);
            var sprite = SpriteTool.GetSprite(StringTable.GetString46(), StringTable.GetString195());
            GameObject go = UiBuilder.CreateImage(sprite);
            // Parented under a named child of the login window; false keeps the local layout
            // values instead of preserving the world position.
            go.transform.SetParent(login.transform.Find(StringTable.GetString211()), false);
            // Both anchors at (1, 1) pin the button to the parent's top-right corner, so the
            // anchoredPosition of (-112, -380) below is measured left and down from that corner.
            go.GetComponent<RectTransform>().anchorMin = new Vector2(1, 1);
            go.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
            // Only English gets a fixed 190x50 size; other languages keep the size CreateImage
            // gave.
            if (g.data.globle.gameSetting.languageType == LanguageType.English)
            {
                go.GetComponent<RectTransform>().sizeDelta = new Vector2(190, 50);
            }
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(-112, -380);
            Button b = go.AddComponent<Button>();
            // The handler turns interactable off and back on within the same call, then opens the
            // window; every click runs the whole build in OpenTownFightRank again.
            b.onClick.AddListener((System.Action)(() =>
            {
                b.interactable = false;
                b.interactable = true;
                OpenTownFightRank();
            }));
            // The label reads the button's sizeDelta after the English resize, so it must come
            // after that step to match the button, e.g. 190x50 in English.
            GameObject go1 = UiBuilder.CreateText(GameTool.LS(StringTable.GetString212()), go.GetComponent<RectTransform>().sizeDelta, 0);
            go1.transform.SetParent(go.transform, false);
            go1.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            go1.GetComponent<Text>().color = Color.black;
            go1.GetComponent<Text>().fontSize = 16;
        }
        /// <summary>
        /// Opens the rank window and builds its contents; if OpenUI returns null nothing is built.
        /// Each call adds a new set of objects to the window that OpenUI returns.
        /// </summary>
        private void OpenTownFightRank()
        {
            ui_town_rank = g.ui.OpenUI<UITownFightRank>(UIType.TownFightRank);
            if (ui_town_rank == null) return;
            // Models are added first, so the banner and scroll view added later draw over them
            // where they overlap.
            InitIndexModel();
            GameObject go = UiBuilder.CreateImage(SpriteTool.GetSprite(StringTable.GetString46(), StringTable.GetString155()));
            go.transform.SetParent(ui_town_rank.transform, false);
            // Banner width depends on language, 320 in English and 220 otherwise, both 40 high,
            // placed 430 above the window's anchor point.
            if (g.data.globle.gameSetting.languageType == LanguageType.English)
            {
                go.GetComponent<RectTransform>().sizeDelta = new Vector2(320, 40);
            }
            else
            {
                go.GetComponent<RectTransform>().sizeDelta = new Vector2(220, 40);
            }
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 430);
            go.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            // The label takes the banner's size, so it must follow the sizeDelta choice above.
            GameObject go1 = UiBuilder.CreateText(GameTool.LS(StringTable.GetString213()), go.GetComponent<RectTransform>().sizeDelta, 0);
            go1.transform.SetParent(go.transform, false);
            go1.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            go1.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            go1.GetComponent<Text>().fontSize = 25;
            go1.GetComponent<Text>().color = Color.white;

            // A 725x830 scroll view offset to (30, -60); every text block and the picture below go
            // into its content rect.
            GameObject co = UiBuilder.CreateScrollView(new Vector2(725, 830), Switch.On, Level.High, new Vector2(0f, 30), Vector2.zero);
            co.transform.SetParent(ui_town_rank.transform, false);
            co.GetComponent<RectTransform>().anchoredPosition = new Vector2(30, -60);
            RectTransform content = co.GetComponent<ScrollRect>().content;

            // Nine text blocks follow in order. The odd ones (1, 3, 5, 7, 9) are bold at size 24,
            // and the even ones keep the default size and style, all black and 670 wide. Each gets
            // a vertical ContentSizeFitter, so its height grows to fit its text instead of staying
            // at 20.
            GameObject initRankList1 = UiBuilder.CreateText(GameTool.LS(StringTable.GetString214()), new Vector2(670, 20), 0);
            initRankList1.transform.SetParent(content, false);
            initRankList1.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, 0);
            initRankList1.AddComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            initRankList1.GetComponent<Text>().color = Color.black;
            initRankList1.GetComponent<Text>().fontSize = 24;
            initRankList1.GetComponent<Text>().fontStyle = FontStyle.Bold;
            GameObject initRankList2 = UiBuilder.CreateText(GameTool.LS(StringTable.GetString215()), new Vector2(670, 20), 0);
            initRankList2.transform.SetParent(content, false);
            initRankList2.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, 0);
            initRankList2.AddComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            initRankList2.GetComponent<Text>().color = Color.black;
            GameObject initRankList3 = UiBuilder.CreateText(GameTool.LS(StringTable.GetString216()), new Vector2(670, 20), 0);
            initRankList3.transform.SetParent(content, false);
            initRankList3.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, 0);
            initRankList3.AddComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            initRankList3.GetComponent<Text>().color = Color.black;
            initRankList3.GetComponent<Text>().fontSize = 24;
            initRankList3.GetComponent<Text>().fontStyle = FontStyle.Bold;
            GameObject initRankList4 = UiBuilder.CreateText(GameTool.LS(StringTable.GetString217()), new Vector2(670, 20), 0);
            initRankList4.transform.SetParent(content, false);
            initRankList4.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, 0);
            initRankList4.AddComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            initRankList4.GetComponent<Text>().color = Color.black;
            GameObject initRankList5 = UiBuilder.CreateText(GameTool.LS(StringTable.GetString218()), new Vector2(670, 20), 0);
            initRankList5.transform.SetParent(content, false);
            initRankList5.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, 0);
            initRankList5.AddComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            initRankList5.GetComponent<Text>().color = Color.black;
            initRankList5.GetComponent<Text>().fontSize = 24;
            initRankList5.GetComponent<Text>().fontStyle = FontStyle.Bold;
            GameObject initRankList6 = UiBuilder.CreateText(GameTool.LS(StringTable.GetString219()), new Vector2(670, 20), 0);
            initRankList6.transform.SetParent(content, false);
            initRankList6.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, 0);
            initRankList6.AddComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            initRankList6.GetComponent<Text>().color = Color.black;
            GameObject initRankList7 = UiBuilder.CreateText(GameTool.LS(StringTable.GetString220()), new Vector2(670, 20), 0);
            initRankList7.transform.SetParent(content, false);
            initRankList7.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, 0);
            initRankList7.AddComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            initRankList7.GetComponent<Text>().color = Color.black;
            initRankList7.GetComponent<Text>().fontSize = 24;
            initRankList7.GetComponent<Text>().fontStyle = FontStyle.Bold;
            GameObject initRankList8 = UiBuilder.CreateText(GameTool.LS(StringTable.GetString221()), new Vector2(670, 20), 0);
            initRankList8.transform.SetParent(content, false);
            initRankList8.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, 0);
            initRankList8.AddComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            initRankList8.GetComponent<Text>().color = Color.black;
            GameObject initRankList9 = UiBuilder.CreateText(GameTool.LS(StringTable.GetString222()), new Vector2(670, 20), 0);
            initRankList9.transform.SetParent(content, false);
            initRankList9.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, 0);
            initRankList9.AddComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            initRankList9.GetComponent<Text>().color = Color.black;
            initRankList9.GetComponent<Text>().fontSize = 24;
            initRankList9.GetComponent<Text>().fontStyle = FontStyle.Bold;

            // Last item in the content, after the ninth text block: a 360x360 picture from the
            // big-texture sprite source.
            var list = UiBuilder.CreateImage(SpriteTool.GetSpriteBigTex(StringTable.GetString223()));
            list.transform.SetParent(content, false);
            list.GetComponent<RectTransform>().sizeDelta = new Vector2(360, 360);
            list.GetComponent<RectTransform>().anchoredPosition = new Vector2(170, 0);

        }
        /// <summary>
        /// Places two models on the window, both 800x1000 and scaled to 0.8: one at (-650, 40)
        /// turned 180 degrees about Y, and one at (650, 40) unrotated.
        /// </summary>
        private void InitIndexModel()
        {
            BattleModel(new Vector2(800, 1000), new Vector2(-650, 40), StringTable.GetString224(), new Vector3(0.8f, 0.8f, 0.8f), new Vector2(0, 0), new Vector3(0, 180, 0));
            BattleModel(new Vector2(800, 1000), new Vector2(650, 40), StringTable.GetString225(), new Vector3(0.8f, 0.8f, 0.8f), new Vector2(0, 0), new Vector3(0.0f, 0.0f, 0.0f));
        }
        /// <summary>
        /// Shows a loaded character prefab through a raw image parented to ui_town_rank. The same
        /// localScale goes on both the raw image and the new ModelRenderTexture's object, so 0.8
        /// shrinks each of them.
        /// </summary>
        private void BattleModel(Vector2 rectDelta, Vector2 pos, string characterID, Vector3 localScale, Vector2 renderTexture, Vector3 localEulerAngles)
        {
            var ui = UiBuilder.CreateRawImage(rectDelta);
            ui.transform.SetParent(ui_town_rank.transform, false);
            ui.GetComponent<RectTransform>().anchoredPosition = pos;
            // With raycastTarget off, the large 800x1000 image does not catch clicks meant for
            // controls it overlaps.
            ui.GetComponent<RawImage>().raycastTarget = false;
            ui.transform.localScale = localScale;
            ui.transform.localEulerAngles = localEulerAngles;
            RawImage output = ui.GetComponent<RawImage>();
            output.gameObject.SetActive(true);
            // characterID is loaded as a prefab by that key, and a fresh instance is created on
            // every call; renderTexture is passed through unchanged.
            new ModelRenderTexture(Object.Instantiate(g.res.Load<GameObject>(characterID)), output, renderTexture).gameObject.transform.localScale = localScale;
        }
    }
}
