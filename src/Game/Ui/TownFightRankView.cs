/*
 * Shows a ranking list of male units inside the game's UITownFightRank window. Open turns its page
 * argument into an area ID and maps that ID to one of BeautyRanking's male lists and a localized
 * title. It then adds a title bar and a 780x840 scroll view to the window and calls Populate to
 * add one card per unit. The chosen list, title and page live in fields of a single shared
 * instance, so Populate uses whatever the last Open stored.
 */
using MGUI;
using StringTables;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Ui
{
    internal class TownFightRankView
    { 
        private UITownFightRank jsbRankPanel;
        private GameObject jsbRankPanelData;
        private List<WorldUnitBase> jsbRankPanelDataList;
        private int areaBaseID;
        private string rankTitle;

        /// <summary>
        /// The raw page from Open, passed to every card even when page 1 was turned into the
        /// player's area ID.
        /// </summary>
        private int rankType;

        /// <summary>
        /// Private constructor; the only instance is the one InstanceHolder creates.
        /// </summary>
        private TownFightRankView() { }

        public static TownFightRankView Instance()
        {
            return InstanceHolder.Instance;
        }

        /// <summary>
        /// page selects the list. 1 uses the player's current area ID, and any other value, 100
        /// included, is used as the area ID itself.
        /// </summary>
        public void Open(int page)
        {
            rankType = page;
            // If the window cannot be opened, nothing is built; rankType is already updated, but
            // the list and title keep their earlier values.
            jsbRankPanel = g.ui.OpenUI<UITownFightRank>(UIType.TownFightRank);

            if (jsbRankPanel == null)
            {
                Logger.LogError(StringTable.GetString154());
                return;
            }

            if (page == 100) 
            {
                this.areaBaseID = page;
            }
            else if (page == 1)
            {
                this.areaBaseID = g.world.playerUnit.data.unitData.pointGridData.areaBaseID;
            }
            else
            {
                this.areaBaseID = page;
            }

            // Area IDs 2, 4, 6 and 8 select the grade 1-2, 3-4, 5-6 and 7-8 lists, and 9 and 10
            // share the grade 9-10 list and title. Every other value, including 100 and the odd
            // IDs 1, 3, 5 and 7, falls to the full ranked list. Example: page 1 with the player in
            // area 6 shows GetMaleGrade5To6Units under the GetString74() title.
            switch (this.areaBaseID)
            {
                case 2:
                    this.jsbRankPanelDataList = BeautyRanking.GetInstance().GetMaleGrade1To2Units();
                    this.rankTitle = GameTool.LS(StringTable.GetString71());
                    break;
                case 4:
                    this.jsbRankPanelDataList = BeautyRanking.GetInstance().GetMaleGrade3To4Units();
                    this.rankTitle = GameTool.LS(StringTable.GetString73());
                    break;
                case 6:
                    this.jsbRankPanelDataList = BeautyRanking.GetInstance().GetMaleGrade5To6Units();
                    this.rankTitle = GameTool.LS(StringTable.GetString74());
                    break;
                case 8:
                    this.jsbRankPanelDataList = BeautyRanking.GetInstance().GetMaleGrade7To8Units();
                    this.rankTitle = GameTool.LS(StringTable.GetString75());
                    break;
                case 9:
                    this.jsbRankPanelDataList = BeautyRanking.GetInstance().GetMaleGrade9To10Units();
                    this.rankTitle = GameTool.LS(StringTable.GetString76());
                    break;
                case 10:
                    this.jsbRankPanelDataList = BeautyRanking.GetInstance().GetMaleGrade9To10Units();
                    this.rankTitle = GameTool.LS(StringTable.GetString76());
                    break;
                default:
                    this.jsbRankPanelDataList = BeautyRanking.GetInstance().GetMaleRankedUnits();
                    this.rankTitle = GameTool.LS(StringTable.GetString78());
                    break;
            }

            var bgTitle = UiBuilder.CreateImage(SpriteTool.GetSprite(StringTable.GetString46(), StringTable.GetString155()));
            bgTitle.transform.SetParent(jsbRankPanel.transform, false);
            // The Russian title gets a wider background (470 versus 220) to fit its text, as in
            // TownFightRankPanel.
            if (g.data.globle.gameSetting.languageType == LanguageType.rus)
            {
                bgTitle.GetComponent<RectTransform>().sizeDelta = new Vector2(470f, 40f);
            }
            else
            {
                bgTitle.GetComponent<RectTransform>().sizeDelta = new Vector2(220f, 40f);
            }
            
            bgTitle.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 430f);
            bgTitle.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);

            var rankNameText = UiBuilder.CreateText(this.rankTitle, bgTitle.GetComponent<RectTransform>().sizeDelta, 0);
            rankNameText.transform.SetParent(bgTitle.transform, false);
            rankNameText.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            rankNameText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
            rankNameText.GetComponent<Text>().fontSize = 25;
            rankNameText.GetComponent<Text>().color = Color.white;

            // The scroll view is placed at y -50, below the title bar at y 430.
            this.jsbRankPanelData = UiBuilder.CreateScrollView(new Vector2(780f, 840f), Switch.On, Level.High, new Vector2(0f, 10f), default(Vector2));
            this.jsbRankPanelData.transform.SetParent(jsbRankPanel.transform, false);
            this.jsbRankPanelData.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -50f);
            var content = this.jsbRankPanelData.GetComponent<ScrollRect>().content;


            Logger.LogInfo(StringTable.GetString156() + this.jsbRankPanelDataList.Count);

            Logger.LogInfo(StringTable.GetString157());
            // Cards go into the ScrollRect's content transform, so they scroll inside the 780x840
            // view.
            this.Populate(content);
            Logger.LogInfo(StringTable.GetString158());
        }

        /// <summary>
        /// Requires a list set by an earlier Open, since it reads the field without a null check.
        /// Ranks are 1-based: the third unit in the list is built with rank 3.
        /// </summary>
        public void Populate(Transform content)
        { 
            if (this.jsbRankPanelDataList.Count > 0)
            {
                for (int i = 0; i < this.jsbRankPanelDataList.Count; i++)
                {
                    UnitCardBuilder.Build(content, this.jsbRankPanelDataList[i], i + 1, this.rankType, 1);
                }
            }
        }

        /// <summary>
        /// Holds the singleton. The runtime runs the static constructor once, on first access to
        /// Instance, so creation is lazy and happens a single time even across threads.
        /// </summary>
        private class InstanceHolder
        {
            internal static readonly TownFightRankView Instance;

            static InstanceHolder()
            {
                Instance = new TownFightRankView();
            }
        }
    }
}
