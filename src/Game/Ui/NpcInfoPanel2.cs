using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Ui
{
    /// <summary>
    /// Adds a ranking button and score to the NPC info window, plus an overlay that edits the
    /// unit's stored value.
    /// </summary>
    class NpcInfoPanel2
    {
		private UINPCInfo npcInfo;

		private WorldUnitBase unit;

		internal NpcInfoPanel2(EGameTypeData.OpenUIEnd data)
		{
			// When this setting is off, nothing is added and the fields stay null.
			if (!SettingsStore.Instance().IsModeOn())
			{
				return;
			}
			this.npcInfo = g.ui.GetUI<UINPCInfo>(UIType.NPCInfo);
			this.unit = this.npcInfo.unit;
			// The player's own info window gets no button or score.
			if (g.world.playerUnit.data.unitData.unitID == this.unit.data.unitData.unitID)//判断是否是自己
			{
				return;
			}
			GameObject zh = new GameObject();
			zh.transform.SetParent(this.npcInfo.transform, false);
			zh.AddComponent<Image>();
			zh.GetComponent<Image>().sprite = SpriteTool.GetSprite(StringTables.StringTable.GetString46(), StringTables.StringTable.GetString61());
			zh.AddComponent<RectTransform>();

			// English labels are longer, so the button is 110 wide instead of 80. The label child
			// copies this width below.
			if (g.data.globle.gameSetting.languageType == LanguageType.English)//英文字母太多了，刷新一遍长度才对
			{
				zh.GetComponent<RectTransform>().sizeDelta = new Vector2(110f, 30f);
			}
			else
			{
				zh.GetComponent<RectTransform>().sizeDelta = new Vector2(80f, 30f);
			}
			zh.GetComponent<RectTransform>().anchoredPosition = new Vector2(-760f, -150f);
			zh.AddComponent<Button>();
			zh.GetComponent<Button>().onClick.AddListener(new Action(this.ShowValueEditor));
			GameObject zh1 = new GameObject();
			zh1.transform.SetParent(zh.transform, false);
			zh1.AddComponent<RectTransform>();
			zh1.GetComponent<RectTransform>().sizeDelta = zh.GetComponent<RectTransform>().sizeDelta;
			zh1.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
			zh1.AddComponent<Text>();
			zh1.GetComponent<Text>().font = UiBuilder.GetFont(0);
			zh1.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
			zh1.GetComponent<Text>().color = Color.black;
			zh1.GetComponent<Text>().fontSize = 16;
			zh1.GetComponent<Text>().text = GameTool.LS(StringTables.StringTable.GetString160());
			GameObject zh2 = new GameObject();
			zh2.transform.SetParent(this.npcInfo.transform, false);
			zh2.AddComponent<Text>();
			zh2.GetComponent<Text>().font = UiBuilder.GetFont(0);
			zh2.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
			zh2.GetComponent<Text>().color = Color.white;
			zh2.GetComponent<Text>().fontSize = 17;
			// The score is computed once here and is not refreshed after an edit in the value
			// dialog.
			zh2.GetComponent<Text>().text = BeautyRanking.ComputeRankScore(this.unit).ToString();
			zh2.AddComponent<RectTransform>();
			zh2.GetComponent<RectTransform>().sizeDelta = new Vector2(90f, 32f);
			zh2.GetComponent<RectTransform>().anchoredPosition = new Vector2(-695f, -150f);
		}

		/// <summary>
		/// Opens a modal overlay over the info window. Both the confirm and cancel buttons restore
		/// the fast-key flag and destroy the overlay, along with all its children.
		/// </summary>
		private void ShowValueEditor()
		{
			// Disables hotkeys while the dialog is open. Every closing path must set this back to
			// 0, or the keys stay blocked.
			UIMask.disableFastKey = 1;
			GameObject zh = new GameObject();
			zh.transform.SetParent(this.npcInfo.transform, false);
			zh.AddComponent<RectTransform>();
			// A 4096×2160 backdrop at 80% black covers the whole window and dims it, which keeps
			// clicks from reaching the controls underneath.
			zh.GetComponent<RectTransform>().sizeDelta = new Vector2(4096f, 2160f);
			zh.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
			zh.AddComponent<Image>();
			zh.GetComponent<Image>().color = new Color(0, 0, 0, 0.8f);
			GameObject zh1 = new GameObject();
			zh1.transform.SetParent(zh.transform, false);
			zh1.AddComponent<Image>();
			zh1.GetComponent<Image>().sprite = SpriteTool.GetSpriteBigTex(StringTables.StringTable.GetString162());
			zh1.AddComponent<RectTransform>();
			zh1.GetComponent<RectTransform>().sizeDelta = new Vector2(1204f, 653.333f);
			zh1.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
			GameObject zh2 = UiBuilder.CreateImage(SpriteTool.GetSprite(StringTables.StringTable.GetString46(), StringTables.StringTable.GetString163()));
			zh2.transform.SetParent(zh1.transform, false);
			zh2.GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 40f);
			zh2.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 242f);
			GameObject zh3 = UiBuilder.CreateText(GameTool.LS(StringTables.StringTable.GetString164()), zh2.GetComponent<RectTransform>().sizeDelta, 1);
			zh3.transform.SetParent(zh2.transform, false);
			zh3.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
			zh3.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
			zh3.GetComponent<Text>().fontSize = 25;
			zh3.GetComponent<Text>().color = Color.white;
			GameObject zh4 = new GameObject();
			zh4.transform.SetParent(zh1.transform, false);
			zh4.AddComponent<Text>();
			zh4.GetComponent<Text>().font = UiBuilder.GetFont(1);
			zh4.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
			zh4.GetComponent<Text>().color = Color.black;
			zh4.GetComponent<Text>().fontSize = 20;
			zh4.GetComponent<Text>().lineSpacing = 1.5f;
			string text = GameTool.LS(StringTables.StringTable.GetString165());
			// The placeholder text is replaced with the unit's base score wrapped between two
			// table strings.
			text = text.Replace(StringTables.StringTable.GetString166(), StringTables.StringTable.GetString167() + BeautyRanking.ComputeBaseRankScore(this.unit) + StringTables.StringTable.GetString72());
			zh4.GetComponent<Text>().text = text;
			zh4.AddComponent<RectTransform>();
			zh4.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 200);
			zh4.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 100f);
			GameObject zh5 = new GameObject();
			zh5.transform.SetParent(zh1.transform, false);
			zh5.AddComponent<Text>();
			zh5.GetComponent<Text>().font = UiBuilder.GetFont(1);
			zh5.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
			zh5.GetComponent<Text>().color = Color.black;
			zh5.GetComponent<Text>().fontSize = 22;
			zh5.GetComponent<Text>().text = GameTool.LS(StringTables.StringTable.GetString168());
			zh5.AddComponent<RectTransform>();
			zh5.GetComponent<RectTransform>().sizeDelta = new Vector2(150f, 32f);
			zh5.GetComponent<RectTransform>().anchoredPosition = new Vector2(-130f, -50f);
			// The field is pre-filled with the unit's current stored value, which is a separate
			// number from the score shown on the info window.
			GameObject zh6 = UiBuilder.CreateInputField(null, SpriteTool.GetSprite(StringTables.StringTable.GetString46(), StringTables.StringTable.GetString169()), WorldUnitExtensions.GetUnitValue(this.unit).ToString());
			zh6.transform.SetParent(zh1.transform, false);
			// Integer content type limits what can be typed, but the text is still parsed again on
			// confirm.
			zh6.GetComponent<InputField>().contentType = InputField.ContentType.IntegerNumber;
			zh6.GetComponent<RectTransform>().sizeDelta = new Vector2(100f, 50f);
			zh6.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -50f);
			GameObject zh7 = new GameObject();
			zh7.transform.SetParent(zh1.transform, false);
			zh7.AddComponent<Image>();
			zh7.GetComponent<Image>().sprite = SpriteTool.GetSprite(StringTables.StringTable.GetString46(), StringTables.StringTable.GetString61());
			zh7.AddComponent<RectTransform>();
			zh7.GetComponent<RectTransform>().sizeDelta = new Vector2(80f, 40f);
			zh7.GetComponent<RectTransform>().anchoredPosition = new Vector2(200f, -240f);
			zh7.AddComponent<Button>();
			zh7.GetComponent<Button>().onClick.AddListener((Action)delegate
			{
				string text1 = zh6.GetComponent<InputField>().text.Trim();
				int value;
				// Empty input, a lone sign, or a number outside the int range fails TryParse. In
				// that case the value is left unchanged, but the dialog still closes.
				if (!string.IsNullOrEmpty(text1) && int.TryParse(text1, out value))
				{
					WorldUnitExtensions.SetUnitValue(this.unit, value);
				}
				UIMask.disableFastKey = 0;
				GameObject.Destroy(zh);
			});
			GameObject zh8 = new GameObject();
			zh8.transform.SetParent(zh7.transform, false);
			zh8.AddComponent<RectTransform>();
			zh8.GetComponent<RectTransform>().sizeDelta = zh7.GetComponent<RectTransform>().sizeDelta;
			zh8.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
			zh8.AddComponent<Text>();
			zh8.GetComponent<Text>().font = UiBuilder.GetFont(1);
			zh8.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
			zh8.GetComponent<Text>().color = Color.black;
			zh8.GetComponent<Text>().fontSize = 22;
			zh8.GetComponent<Text>().text = GameTool.LS(StringTables.StringTable.GetString170());
			GameObject zh9 = new GameObject();
			zh9.transform.SetParent(zh1.transform, false);
			zh9.AddComponent<Image>();
			zh9.GetComponent<Image>().sprite = SpriteTool.GetSprite(StringTables.StringTable.GetString46(), StringTables.StringTable.GetString61());
			zh9.AddComponent<RectTransform>();
			zh9.GetComponent<RectTransform>().sizeDelta = new Vector2(80f, 40f);
			zh9.GetComponent<RectTransform>().anchoredPosition = new Vector2(-200f, -240f);
			zh9.transform.SetParent(zh1.transform, false);
			zh9.AddComponent<Button>();
			// Cancel closes the dialog without writing anything.
			zh9.GetComponent<Button>().onClick.AddListener((Action)delegate
			{
				UIMask.disableFastKey = 0;
				UnityEngine.Object.Destroy(zh);
			});
			GameObject zh10 = new GameObject();
			zh10.transform.SetParent(zh9.transform, false);
			zh10.AddComponent<RectTransform>();
			zh10.GetComponent<RectTransform>().sizeDelta = zh9.GetComponent<RectTransform>().sizeDelta;
			zh10.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
			zh10.AddComponent<Text>();
			zh10.GetComponent<Text>().font = UiBuilder.GetFont(1);
			zh10.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
			zh10.GetComponent<Text>().color = Color.black;
			zh10.GetComponent<Text>().fontSize = 22;
			zh10.GetComponent<Text>().text = GameTool.LS(StringTables.StringTable.GetString171());
		}
    }
}
