/*
 * This code opens the town market window for a town building and rebuilds parts of it according to
 * an event ID. Open calls InitData first, then a fixed series of helpers: replace a background
 * image, add two drama buttons, rewire the buy and sell buttons, set the dialogue and portrait,
 * and play the opening dramas. Each helper switches on eventID with separate branches for 2, 4, 6,
 * 8, 9 and 10. Cases 9 and 10 share their values, and any other ID falls back to the values for 2.
 * The buy and sell handlers spend an item chosen by eventID before opening a rank view, or show a
 * tip when CostItem returns false.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Ui
{
    class TownMarketBuilder
    {
        /// <summary>
        /// InitData runs before the helpers because they read and rewire fields and children of the
        /// window it prepares. eventID is captured by each click handler, so the value passed here
        /// is the one every later click uses.
        /// </summary>
        public static void Open(MapBuildTown mapBuildTown, int eventID)
        {
			UITownMarket UITownMarket = g.ui.OpenUI<UITownMarket>(UIType.TownMarket);
			UITownMarket.InitData(mapBuildTown);
			ReplaceBackground(UITownMarket);
			AddChatButton(UITownMarket, eventID);
			AddTalkAgainButton(UITownMarket, eventID);
			SetupBuyButton(UITownMarket, eventID);
			SetupSellButton(UITownMarket, eventID);
			SetupDialogue(UITownMarket, eventID);
			PlayOpeningDramas();
		}

        private static void ReplaceBackground(UITownMarket UITownMarket)
        {
			// This reaches an existing element by child index, so any change to the window's
			// hierarchy changes which object is removed. DestroyImmediate removes it at once,
			// before the replacement is added.
			Component.DestroyImmediate(UITownMarket.transform.GetChild(3).GetChild(1).gameObject);

			GameObject zh = UiBuilder.CreateImage(SpriteTool.GetSpriteBigTex(StringTables.StringTable.GetString194()));
			zh.transform.SetParent(UITownMarket.transform, false);
			// Moving the image to last sibling draws it above the window's existing children. The
			// buttons added afterwards come later still, so they are drawn on top of it.
			zh.transform.SetAsLastSibling();
			// Anchoring both corners at (1, 1) measures anchoredPosition from the window's
			// top-right corner: this image sits 1500 units left of it and 415 units down.
			zh.GetComponent<RectTransform>().anchorMin = new Vector2(1.0f, 1.0f);
			zh.GetComponent<RectTransform>().anchorMax = new Vector2(1.0f, 1.0f);
			zh.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1500f, -415f);
		}

        private static void AddChatButton(UITownMarket UITownMarket, int eventID)
        {
			GameObject zh1 = UiBuilder.CreateImage(SpriteTool.GetSprite(StringTables.StringTable.GetString46(), StringTables.StringTable.GetString195()));
			zh1.transform.SetParent(UITownMarket.transform, false);
			zh1.GetComponent<RectTransform>().anchorMin = new Vector2(1.0f, 1.0f);
			zh1.GetComponent<RectTransform>().anchorMax = new Vector2(1.0f, 1.0f);
			// Measured from the top-right corner, this button sits at (-1065, -680), 145 units
			// left of the talk-again button at (-920, -680).
			zh1.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1065f, -680f);
			var component1 = zh1.AddComponent<Button>();
			component1.onClick.AddListener((Action)delegate
			{
				// Turning interactable off and on again leaves the button enabled once the click
				// is handled.
				component1.interactable = false;
				component1.interactable = true;
				// Worked mapping: eventID 6 opens 1150030003. Both 9 and 10 open 1150030005. An
				// unlisted ID such as 3 opens 1150030001, the same as 2.
				switch (eventID)
				{
					case 2:
						DramaTool.OpenDrama(1150030001);
						break;

					case 4:
						DramaTool.OpenDrama(1150030002);
						break;

					case 6:
						DramaTool.OpenDrama(1150030003);
						break;

					case 8:
						DramaTool.OpenDrama(1150030004);
						break;

					case 9:
						DramaTool.OpenDrama(1150030005);
						break;

					case 10:
						DramaTool.OpenDrama(1150030005);
						break;

					default:
						DramaTool.OpenDrama(1150030001);
						break;
				}
			});

			// The label takes the image's sizeDelta and font index 0, so the text is centred over
			// the whole sprite.
			GameObject zh2 = UiBuilder.CreateText(GameTool.LS(StringTables.StringTable.GetString196()), zh1.GetComponent<RectTransform>().sizeDelta, 0);
			zh2.transform.SetParent(zh1.transform, false);
			zh2.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
			zh2.GetComponent<Text>().color = Color.black;
			zh2.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
		}

        private static void AddTalkAgainButton(UITownMarket UITownMarket, int eventID)
        {
			//再次对话按钮
			GameObject zh1 = UiBuilder.CreateImage(SpriteTool.GetSprite(StringTables.StringTable.GetString46(), StringTables.StringTable.GetString195()));
			zh1.transform.SetParent(UITownMarket.transform, false);
			zh1.GetComponent<RectTransform>().anchorMin = new Vector2(1.0f, 1.0f);
			zh1.GetComponent<RectTransform>().anchorMax = new Vector2(1.0f, 1.0f);
			zh1.GetComponent<RectTransform>().anchoredPosition = new Vector2(-920f, -680f);
			var component1 = zh1.AddComponent<Button>();
			component1.onClick.AddListener((Action)delegate
			{
				component1.interactable = false;
				component1.interactable = true;
				// Each ID's drama here is its chat drama plus 10. For example, eventID 4 opens
				// 1150030012 here and 1150030002 from the chat button.
				switch (eventID)
				{
					case 2:
						DramaTool.OpenDrama(1150030011);
						break;

					case 4:
						DramaTool.OpenDrama(1150030012);
						break;

					case 6:
						DramaTool.OpenDrama(1150030013);
						break;

					case 8:
						DramaTool.OpenDrama(1150030014);
						break;

					case 9:
						DramaTool.OpenDrama(1150030015);
						break;

					case 10:
						DramaTool.OpenDrama(1150030015);
						break;

					default:
						DramaTool.OpenDrama(1150030011);
						break;
				}
			});

			GameObject zh2 = UiBuilder.CreateText(GameTool.LS(StringTables.StringTable.GetString197()), zh1.GetComponent<RectTransform>().sizeDelta, 0);
			zh2.transform.SetParent(zh1.transform, false);
			zh2.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
			zh2.GetComponent<Text>().color = Color.black;
			zh2.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
		}

        private static void SetupBuyButton(UITownMarket UITownMarket, int eventID)
        {
			//购买按钮
			if (g.data.globle.gameSetting.languageType == LanguageType.English)
			{
				UITownMarket.btnBuy.GetComponent<RectTransform>().sizeDelta = new Vector2(130f, 40f);//修改按钮尺寸，太字母会自动变化为跟汉字一致，用数值重置
			}
			UITownMarket.textBuy.text = GameTool.LS(StringTables.StringTable.GetString198());
			// Clearing the listeners first means a click runs only the handler below.
			// RemoveAllListeners does not remove listeners set up in the Unity inspector.
			UITownMarket.btnBuy.onClick.RemoveAllListeners();
			UITownMarket.btnBuy.onClick.AddListener((Action)delegate
			{
				// Item mapping: 2 uses 115006001, 4 uses 115006002, 6 uses 115006003, 8 uses
				// 115006004, and 9 and 10 both use 115006005. The default uses 115006001. A false
				// result from CostItem shows the matching tip from GetString251 to GetString255
				// instead of opening the panel.
				switch (eventID)
				{
					case 2:
						if (g.world.playerUnit.data.CostItem(115006001, true))
						{
							// Every successful branch opens the same TownFightRankPanel with
							// argument 1; eventID only chooses which item is spent and which tip
							// is shown.
							TownFightRankPanel.Instance().Open(1);
						}
						else
						{
							UITipItem.AddTip(GameTool.LS(StringTables.StringTable.GetString251()));
						}
						break;

					case 4:
						if (g.world.playerUnit.data.CostItem(115006002, true))
						{
							TownFightRankPanel.Instance().Open(1);
						}
						else
						{
							UITipItem.AddTip(GameTool.LS(StringTables.StringTable.GetString252()));
						}
						break;

					case 6:
						if (g.world.playerUnit.data.CostItem(115006003, true))
						{
							TownFightRankPanel.Instance().Open(1);
						}
						else
						{
							UITipItem.AddTip(GameTool.LS(StringTables.StringTable.GetString253()));
						}
						break;

					case 8:
						if (g.world.playerUnit.data.CostItem(115006004, true))
						{
							TownFightRankPanel.Instance().Open(1);
						}
						else
						{
							UITipItem.AddTip(GameTool.LS(StringTables.StringTable.GetString254()));
						}
						break;

					case 9:
						if (g.world.playerUnit.data.CostItem(115006005, true))
						{
							TownFightRankPanel.Instance().Open(1);
						}
						else
						{
							UITipItem.AddTip(GameTool.LS(StringTables.StringTable.GetString255()));
						}
						break;

					case 10:
						if (g.world.playerUnit.data.CostItem(115006005, true))
						{
							TownFightRankPanel.Instance().Open(1);
						}
						else
						{
							UITipItem.AddTip(GameTool.LS(StringTables.StringTable.GetString255()));
						}
						break;

					default:
						if (g.world.playerUnit.data.CostItem(115006001, true))
						{
							TownFightRankPanel.Instance().Open(1);
						}
						else
						{
							UITipItem.AddTip(GameTool.LS(StringTables.StringTable.GetString251()));
						}
						break;
				}
			});
		}

        private static void SetupSellButton(UITownMarket UITownMarket, int eventID)
        {
			//出售按钮
			if (g.data.globle.gameSetting.languageType == LanguageType.English)
			{
				UITownMarket.btnSell.GetComponent<RectTransform>().sizeDelta = new Vector2(130f, 40f);//修改按钮尺寸，太字母会自动变化为跟汉字一致，用数值重置
			}
			// When this string-table condition holds, the sell button gets different text, and
			// clicking it only shows the GetString250 tip, spending no item.
			if (UnitConditionTool.Condition(StringTables.StringTable.GetString199()))
			{
				UITownMarket.textSell.text = GameTool.LS(StringTables.StringTable.GetString200());
				UITownMarket.btnSell.onClick.RemoveAllListeners();
				UITownMarket.btnSell.onClick.AddListener((Action)delegate
				{
					UITipItem.AddTip(GameTool.LS(StringTables.StringTable.GetString250()));
				});
			}
			else
			{
				UITownMarket.textSell.text = GameTool.LS(StringTables.StringTable.GetString201());
				UITownMarket.btnSell.onClick.RemoveAllListeners();
				// This uses the same item and tip mapping as the buy button, but a successful
				// spend opens TownFightRankView instead of TownFightRankPanel.
				UITownMarket.btnSell.onClick.AddListener((Action)delegate
				{
					switch (eventID)
					{
						case 2:
							if (g.world.playerUnit.data.CostItem(115006001, true))
							{
								TownFightRankView.Instance().Open(1);
							}
							else
							{
								UITipItem.AddTip(GameTool.LS(StringTables.StringTable.GetString251()));
							}
							break;

						case 4:
							if (g.world.playerUnit.data.CostItem(115006002, true))
							{
								TownFightRankView.Instance().Open(1);
							}
							else
							{
								UITipItem.AddTip(GameTool.LS(StringTables.StringTable.GetString252()));
							}
							break;

						case 6:
							if (g.world.playerUnit.data.CostItem(115006003, true))
							{
								TownFightRankView.Instance().Open(1);
							}
							else
							{
								UITipItem.AddTip(GameTool.LS(StringTables.StringTable.GetString253()));
							}
							break;

						case 8:
							if (g.world.playerUnit.data.CostItem(115006004, true))
							{
								TownFightRankView.Instance().Open(1);
							}
							else
							{
								UITipItem.AddTip(GameTool.LS(StringTables.StringTable.GetString254()));
							}
							break;

						case 9:
							if (g.world.playerUnit.data.CostItem(115006005, true))
							{
								TownFightRankView.Instance().Open(1);
							}
							else
							{
								UITipItem.AddTip(GameTool.LS(StringTables.StringTable.GetString255()));
							}
							break;

						case 10:
							if (g.world.playerUnit.data.CostItem(115006005, true))
							{
								TownFightRankView.Instance().Open(1);
							}
							else
							{
								UITipItem.AddTip(GameTool.LS(StringTables.StringTable.GetString255()));
							}
							break;

						default:
							if (g.world.playerUnit.data.CostItem(115006001, true))
							{
								TownFightRankView.Instance().Open(1);
							}
							else
							{
								UITipItem.AddTip(GameTool.LS(StringTables.StringTable.GetString251()));
							}
							break;
					}
				});
			}
		}

        private static void SetupDialogue(UITownMarket UITownMarket, int eventID)
        {
			//设置初始语言
			switch (eventID)
			{
				case 2:
					UITownMarket.textDialogue.text = GameTool.LS(StringTables.StringTable.GetString202());
					// The portrait is rendered into the window's rimgNPC at offset (0, -5.5) and
					// scale 1. Every branch passes identical arguments apart from the portrait ID.
					PortraitModel.CreateTextureInModelData(g.conf.dramaNpc.GetPortraitModelDataInModel(115024001), UITownMarket.rimgNPC, new Vector2(0f, -5.5f), 1f, false, true, null);
					break;

				case 4:
					UITownMarket.textDialogue.text = GameTool.LS(StringTables.StringTable.GetString203());
					PortraitModel.CreateTextureInModelData(g.conf.dramaNpc.GetPortraitModelDataInModel(115024002), UITownMarket.rimgNPC, new Vector2(0f, -5.5f), 1f, false, true, null);
					break;

				case 6:
					UITownMarket.textDialogue.text = GameTool.LS(StringTables.StringTable.GetString204());
					PortraitModel.CreateTextureInModelData(g.conf.dramaNpc.GetPortraitModelDataInModel(115024003), UITownMarket.rimgNPC, new Vector2(0f, -5.5f), 1f, false, true, null);
					break;

				case 8:
					UITownMarket.textDialogue.text = GameTool.LS(StringTables.StringTable.GetString205());
					PortraitModel.CreateTextureInModelData(g.conf.dramaNpc.GetPortraitModelDataInModel(115024004), UITownMarket.rimgNPC, new Vector2(0f, -5.5f), 1f, false, true, null);
					break;

				case 9:
					UITownMarket.textDialogue.text = GameTool.LS(StringTables.StringTable.GetString206());
					PortraitModel.CreateTextureInModelData(g.conf.dramaNpc.GetPortraitModelDataInModel(115024005), UITownMarket.rimgNPC, new Vector2(0f, -5.5f), 1f, false, true, null);
					break;

				case 10:
					UITownMarket.textDialogue.text = GameTool.LS(StringTables.StringTable.GetString206());
					PortraitModel.CreateTextureInModelData(g.conf.dramaNpc.GetPortraitModelDataInModel(115024005), UITownMarket.rimgNPC, new Vector2(0f, -5.5f), 1f, false, true, null);
					break;

				default:
					UITownMarket.textDialogue.text = GameTool.LS(StringTables.StringTable.GetString202());
					PortraitModel.CreateTextureInModelData(g.conf.dramaNpc.GetPortraitModelDataInModel(115024001), UITownMarket.rimgNPC, new Vector2(0f, -5.5f), 1f, false, true, null);
					break;
			}
		}

        /// <summary>
        /// Opens four dramas in call order, plus a fifth chosen by the player's sex.
        /// </summary>
        private static void PlayOpeningDramas()
        {
			//开场剧情
			DramaTool.OpenDrama(1150030088);
			// This drama receives a DramaData whose left and right units come from BeautyRanking's
			// featured and second-featured female units, both queried with argument 8.
			DramaTool.OpenDrama(1150031140, new DramaData
			{
				unitLeft = BeautyRanking.GetInstance().GetFemaleFeaturedUnit(8),
				unitRight = BeautyRanking.GetInstance().GetFemaleSecondFeaturedUnit(8)
			});
			DramaTool.OpenDrama(1150031440);
			// A Man opens 1150033001 and a Woman opens 1150033051. Any other sex value adds no
			// fifth drama.
			if (g.world.playerUnit.data.unitData.propertyData.sex == UnitSexType.Man)
			{
				DramaTool.OpenDrama(1150033001);
			}
			else if (g.world.playerUnit.data.unitData.propertyData.sex == UnitSexType.Woman)
			{
				DramaTool.OpenDrama(1150033051);
			}
		}
    }
}
