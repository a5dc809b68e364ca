/*
 * Opens the town rating screen and fills it with a ranked list of characters. Open stores the
 * requested page, asks the UI manager for the screen, resolves the page to a list key, and fetches
 * the matching list and heading from BeautyRanking. It then builds a title bar and a scroll view,
 * and hands the view's content to AddUnitRows, which adds one card per character through
 * UnitCardBuilder. One shared instance keeps the last page, list and heading between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StringTables;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Ui
{
    class TownFightRankPanel
    {
        /// <summary>
        /// Screen returned by the UI manager; every widget built in Open is parented under it.
        /// </summary>
        private UITownFightRank rank;

        private GameObject rankView;

        /// <summary>
        /// Characters in display order; index i becomes rank i + 1 on the cards. Each Open call
        /// that gets past the null-screen check replaces it.
        /// </summary>
        private List<WorldUnitBase> datalist;

        /// <summary>
        /// List key resolved from the page: 100 stays 100, 1 becomes the player's current area ID,
        /// and any other page is used as given.
        /// </summary>
        private int cityId;

        private string cityName;

        private int rankType;

        /// <summary>
        /// Private, so the only instance is the one the holder below creates.
        /// </summary>
        private TownFightRankPanel()
        {

        }

		public static TownFightRankPanel Instance()
        {
            return InstanceHolder.Shared;
        }

        /// <summary>
        /// The argument is stored in rankType before it is resolved. Cards use rankType to detect
        /// the special list, which is the one opened with 100, so this order matters.
        /// </summary>
        public void Open(int page)//创建城镇评分界面大小等
        {
			rankType = page;

			rank = g.ui.OpenUI<UITownFightRank>(UIType.TownFightRank);//创建城镇评分界面

            // If the screen cannot be opened, the method logs and stops here. rankType has already
            // changed, but the list, key and heading keep their previous values.
            if (rank == null)
            {
				Logger.LogError(StringTable.GetString154());
                return;
            }

            if (page == 100)
            {
                cityId = page;
            }
            else if (page == 1)
            {
                // Page 1 follows the player, so the area ID where the player stands picks the
                // list. An area ID that matches no case below falls through to the general list.
                cityId = g.world.playerUnit.data.unitData.pointGridData.areaBaseID;
            }
            else
            {
                cityId = page;
            }

            // Keys 2, 4, 6 and 8 each pick a two-grade bracket. 9 and 10 share the top bracket and
            // heading. Every other key, including 100, gets the general ranked list.
            switch (cityId)
            {
                case 2:
                    datalist = BeautyRanking.GetInstance().GetFemaleGrade1To2Units();
                    cityName = GameTool.LS(StringTable.GetString85());
                    break;
                case 4:
                    datalist = BeautyRanking.GetInstance().GetFemaleGrade3To4Units();
                    cityName = GameTool.LS(StringTable.GetString86());
                    break;
                case 6:
                    datalist = BeautyRanking.GetInstance().GetFemaleGrade5To6Units();
                    cityName = GameTool.LS(StringTable.GetString87());
                    break;
                case 8:
                    datalist = BeautyRanking.GetInstance().GetFemaleGrade7To8Units();
                    cityName = GameTool.LS(StringTable.GetString88());
                    break;
                case 9:
                    datalist = BeautyRanking.GetInstance().GetFemaleGrade9To10Units();
                    cityName = GameTool.LS(StringTable.GetString89());
                    break;

				case 10:
					datalist = BeautyRanking.GetInstance().GetFemaleGrade9To10Units();
					cityName = GameTool.LS(StringTable.GetString89());
					break;
				default:
                    datalist = BeautyRanking.GetInstance().GetFemaleRankedUnits();
                    cityName = GameTool.LS(StringTable.GetString91());
                    break;
            }

            GameObject titleBackground = UiBuilder.CreateImage(SpriteTool.GetSprite(StringTable.GetString46(), StringTable.GetString155()));//添加背景图片图片
			titleBackground.transform.SetParent(rank.transform, false);
			// The Russian heading gets a wider bar, 470 by 40 instead of 220 by 40. The title text
			// below copies this size, so both keep the same width.
			if (g.data.globle.gameSetting.languageType == LanguageType.rus)
			{
				titleBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(470, 40);//改变背 景图片大小
			}
			else
			{
				titleBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(220, 40);
			}

			titleBackground.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 430);//添加背景图片位置
            titleBackground.GetComponent<Image>().color = new Color(1, 1, 1, 1);

            GameObject title = UiBuilder.CreateText(cityName, titleBackground.GetComponent<RectTransform>().sizeDelta, 0);//在背景图片上添加城镇标题
            title.transform.SetParent(titleBackground.transform, false);
            title.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            title.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);//设置标题的坐标位置
            title.GetComponent<Text>().fontSize = 25;//设置字号
            title.GetComponent<Text>().color = Color.white;


            // The scroll area is 780 by 840, and each card built by UnitCardBuilder is 750 wide.
            rankView = UiBuilder.CreateScrollView(new Vector2(780, 840), Switch.On, Level.High, new Vector2(0, 10), new Vector2());//添加城镇评分界面大小
            rankView.transform.SetParent(rank.transform, false);
            rankView.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -50);//设置评分界面坐标位置

            // Cards go under the scroll content rather than the view itself, because the content
            // is what the ScrollRect moves.
            RectTransform content = rankView.GetComponent<ScrollRect>().content;

            Logger.LogInfo(StringTable.GetString156() + datalist.Count);
            Logger.LogInfo(StringTable.GetString157());

            AddUnitRows(content);

            Logger.LogInfo(StringTable.GetString158());
           
        }

		/// <summary>
		/// Needs datalist from an earlier Open and adds rows for whatever list that call loaded.
		/// Ranks start at 1, and tag 0 makes every card use the official title scale.
		/// </summary>
		public void AddUnitRows(Transform content)//创建城镇NPC
		{
			if (datalist.Count <= 0)
			{
				return;
			}

			for (int i = 0; i < datalist.Count; i++)
			{
				UnitCardBuilder.Build(content, datalist[i], i + 1, rankType, 0);//添加至角色排名
			}
		}

        /// <summary>
        /// Holds the one shared instance; Instance returns this same object on every call.
        /// </summary>
        private class InstanceHolder
        {
            internal static readonly TownFightRankPanel Shared = new TownFightRankPanel();
        }
    }
}
