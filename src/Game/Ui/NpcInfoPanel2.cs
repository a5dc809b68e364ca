/*
 * When the settings store reports the mode as on, and the NPC info window shows a unit other than
 * the player, this code adds a button and a rank-score label to that window. Clicking the button
 * builds a modal value editor on the same window. The constructor fills both fields: the window
 * and the unit it shows. ShowValueEditor reads these fields, so it can only be reached after the
 * constructor has passed its early returns. In the editor, the confirm and cancel handlers each
 * reset UIMask.disableFastKey and destroy the overlay that holds the whole dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Ui
{
    class NpcInfoPanel2
    {
		/// <summary>
		/// The window fetched in the constructor. Every object created here is parented under its
		/// transform, so all of them are destroyed together with the window.
		/// </summary>
		private UINPCInfo npcInfo;

		/// <summary>
		/// The unit the window is showing. The score and description read it, and the confirm
		/// handler writes its value.
		/// </summary>
		private WorldUnitBase unit;

		internal NpcInfoPanel2(EGameTypeData.OpenUIEnd data)
		{
			// With the mode off, both fields stay null and no button exists, so ShowValueEditor
			// cannot be triggered from this panel.
			if (!SettingsStore.Instance().IsModeOn())
			{
				return;
			}
			this.npcInfo = g.ui.GetUI<UINPCInfo>(UIType.NPCInfo);
			this.unit = this.npcInfo.unit;
			// Comparing unit IDs means the player's own info window gets neither the button nor
			// the score label.
			if (g.world.playerUnit.data.unitData.unitID == this.unit.data.unitData.unitID)//判断是否是自己
			{
				return;
			}
			GameObject button = new GameObject();
			button.transform.SetParent(this.npcInfo.transform, false);
			button.AddComponent<Image>();
			button.GetComponent<Image>().sprite = SpriteTool.GetSprite(StringTables.StringTable.GetString46(), StringTables.StringTable.GetString61());
			button.AddComponent<RectTransform>();

			if (g.data.globle.gameSetting.languageType == LanguageType.English)//英文字母太多了，刷新一遍长度才对
			{
				button.GetComponent<RectTransform>().sizeDelta = new Vector2(110f, 30f);
			}
			else
			{
				button.GetComponent<RectTransform>().sizeDelta = new Vector2(80f, 30f);
			}
			// The button is centred at x -760 and the score text at x -695, both at y -150. Moving
			// one of them usually means moving the other.
			button.GetComponent<RectTransform>().anchoredPosition = new Vector2(-760f, -150f);
			button.AddComponent<Button>();
			// Each click builds a fresh overlay and dialog; nothing is cached between clicks.
			button.GetComponent<Button>().onClick.AddListener(new Action(this.ShowValueEditor));
			GameObject buttonLabel = new GameObject();
			buttonLabel.transform.SetParent(button.transform, false);
			buttonLabel.AddComponent<RectTransform>();
			// The label takes the button's final sizeDelta, including the language-dependent
			// width, so its text centres across the whole button.
			buttonLabel.GetComponent<RectTransform>().sizeDelta = button.GetComponent<RectTransform>().sizeDelta;
			buttonLabel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
			buttonLabel.AddComponent<Text>();
			buttonLabel.GetComponent<Text>().font = UiBuilder.GetFont(0);
			buttonLabel.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
			buttonLabel.GetComponent<Text>().color = Color.black;
			buttonLabel.GetComponent<Text>().fontSize = 16;
			buttonLabel.GetComponent<Text>().text = GameTool.LS(StringTables.StringTable.GetString160());
			GameObject scoreText = new GameObject();
			scoreText.transform.SetParent(this.npcInfo.transform, false);
			scoreText.AddComponent<Text>();
			scoreText.GetComponent<Text>().font = UiBuilder.GetFont(0);
			scoreText.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
			scoreText.GetComponent<Text>().color = Color.white;
			scoreText.GetComponent<Text>().fontSize = 17;
			// The rank score is computed once, when the panel is built. The confirm handler in
			// ShowValueEditor does not update this label after it writes a new value.
			scoreText.GetComponent<Text>().text = BeautyRanking.ComputeRankScore(this.unit).ToString();
			scoreText.AddComponent<RectTransform>();
			scoreText.GetComponent<RectTransform>().sizeDelta = new Vector2(90f, 32f);
			scoreText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-695f, -150f);
		}

		/// <summary>
		/// Builds the editor in order: overlay, dialog, title, description, input, then confirm and
		/// cancel. Each later piece is parented to the dialog, except the title text, which sits on
		/// its background.
		/// </summary>
		private void ShowValueEditor()
		{
			// Set to 1 while the dialog is open. Both button handlers set it back to 0 before
			// destroying the overlay.
			UIMask.disableFastKey = 1;
			GameObject overlay = new GameObject();
			overlay.transform.SetParent(this.npcInfo.transform, false);
			overlay.AddComponent<RectTransform>();
			// An oversized 4096x2160 rectangle in black at 0.8 alpha darkens the window. Because
			// it carries an Image, it also catches clicks meant for the controls behind it.
			overlay.GetComponent<RectTransform>().sizeDelta = new Vector2(4096f, 2160f);
			overlay.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
			overlay.AddComponent<Image>();
			overlay.GetComponent<Image>().color = new Color(0, 0, 0, 0.8f);
			// The dialog is a child of the overlay, so destroying the overlay in either handler
			// removes the dialog and every control inside it.
			GameObject dialog = new GameObject();
			dialog.transform.SetParent(overlay.transform, false);
			dialog.AddComponent<Image>();
			dialog.GetComponent<Image>().sprite = SpriteTool.GetSpriteBigTex(StringTables.StringTable.GetString162());
			dialog.AddComponent<RectTransform>();
			dialog.GetComponent<RectTransform>().sizeDelta = new Vector2(1204f, 653.333f);
			dialog.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
			GameObject titleBackground = UiBuilder.CreateImage(SpriteTool.GetSprite(StringTables.StringTable.GetString46(), StringTables.StringTable.GetString163()));
			titleBackground.transform.SetParent(dialog.transform, false);
			titleBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 40f);
			titleBackground.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 242f);
			// The title text is sized to its 200x40 background and uses font index 1, matching the
			// rest of the dialog.
			GameObject titleText = UiBuilder.CreateText(GameTool.LS(StringTables.StringTable.GetString164()), titleBackground.GetComponent<RectTransform>().sizeDelta, 1);
			titleText.transform.SetParent(titleBackground.transform, false);
			titleText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
			titleText.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
			titleText.GetComponent<Text>().fontSize = 25;
			titleText.GetComponent<Text>().color = Color.white;
			GameObject descriptionText = new GameObject();
			descriptionText.transform.SetParent(dialog.transform, false);
			descriptionText.AddComponent<Text>();
			descriptionText.GetComponent<Text>().font = UiBuilder.GetFont(1);
			descriptionText.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
			descriptionText.GetComponent<Text>().color = Color.black;
			descriptionText.GetComponent<Text>().fontSize = 20;
			descriptionText.GetComponent<Text>().lineSpacing = 1.5f;
			string description = GameTool.LS(StringTables.StringTable.GetString165());
			// The description uses the base rank score, not the full score shown on the panel. The
			// string from GetString166 is replaced with GetString167, then the number, then
			// GetString72. For example, a base score of 35 places "35" between that prefix and
			// suffix.
			description = description.Replace(StringTables.StringTable.GetString166(), StringTables.StringTable.GetString167() + BeautyRanking.ComputeBaseRankScore(this.unit) + StringTables.StringTable.GetString72());
			descriptionText.GetComponent<Text>().text = description;
			descriptionText.AddComponent<RectTransform>();
			descriptionText.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 200);
			descriptionText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 100f);
			GameObject valueLabel = new GameObject();
			valueLabel.transform.SetParent(dialog.transform, false);
			valueLabel.AddComponent<Text>();
			valueLabel.GetComponent<Text>().font = UiBuilder.GetFont(1);
			valueLabel.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
			valueLabel.GetComponent<Text>().color = Color.black;
			valueLabel.GetComponent<Text>().fontSize = 22;
			valueLabel.GetComponent<Text>().text = GameTool.LS(StringTables.StringTable.GetString168());
			valueLabel.AddComponent<RectTransform>();
			valueLabel.GetComponent<RectTransform>().sizeDelta = new Vector2(150f, 32f);
			valueLabel.GetComponent<RectTransform>().anchoredPosition = new Vector2(-130f, -50f);
			// The field starts with the unit's current value. IntegerNumber limits typing to
			// integer characters, but the handler still parses the text defensively.
			GameObject valueInput = UiBuilder.CreateInputField(null, SpriteTool.GetSprite(StringTables.StringTable.GetString46(), StringTables.StringTable.GetString169()), WorldUnitExtensions.GetUnitValue(this.unit).ToString());
			valueInput.transform.SetParent(dialog.transform, false);
			valueInput.GetComponent<InputField>().contentType = InputField.ContentType.IntegerNumber;
			valueInput.GetComponent<RectTransform>().sizeDelta = new Vector2(100f, 50f);
			valueInput.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -50f);
			GameObject confirmButton = new GameObject();
			confirmButton.transform.SetParent(dialog.transform, false);
			confirmButton.AddComponent<Image>();
			confirmButton.GetComponent<Image>().sprite = SpriteTool.GetSprite(StringTables.StringTable.GetString46(), StringTables.StringTable.GetString61());
			confirmButton.AddComponent<RectTransform>();
			confirmButton.GetComponent<RectTransform>().sizeDelta = new Vector2(80f, 40f);
			// Confirm sits at x +200 and cancel at x -200, both at y -240 inside the 1204-wide
			// dialog.
			confirmButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(200f, -240f);
			confirmButton.AddComponent<Button>();
			confirmButton.GetComponent<Button>().onClick.AddListener((Action)delegate
			{
				// Trim removes surrounding spaces, so input such as " 12 " still parses to 12.
				string input = valueInput.GetComponent<InputField>().text.Trim();
				int value;
				// Empty text, or a number outside the int range such as 99999999999, fails this
				// check. The unit is then left unchanged, but the dialog still closes below.
				// Negative input such as -5 passes through as -5.
				if (!string.IsNullOrEmpty(input) && int.TryParse(input, out value))
				{
					WorldUnitExtensions.SetUnitValue(this.unit, value);
				}
				// Fast keys are re-enabled before the overlay goes, so closing the dialog never
				// leaves them disabled.
				UIMask.disableFastKey = 0;
				// valueInput and overlay are captured by this closure, so the handler reads the
				// field of the same dialog it closes.
				GameObject.Destroy(overlay);
			});
			GameObject confirmLabel = new GameObject();
			confirmLabel.transform.SetParent(confirmButton.transform, false);
			confirmLabel.AddComponent<RectTransform>();
			confirmLabel.GetComponent<RectTransform>().sizeDelta = confirmButton.GetComponent<RectTransform>().sizeDelta;
			confirmLabel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
			confirmLabel.AddComponent<Text>();
			confirmLabel.GetComponent<Text>().font = UiBuilder.GetFont(1);
			confirmLabel.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
			confirmLabel.GetComponent<Text>().color = Color.black;
			confirmLabel.GetComponent<Text>().fontSize = 22;
			confirmLabel.GetComponent<Text>().text = GameTool.LS(StringTables.StringTable.GetString170());
			GameObject cancelButton = new GameObject();
			cancelButton.transform.SetParent(dialog.transform, false);
			cancelButton.AddComponent<Image>();
			cancelButton.GetComponent<Image>().sprite = SpriteTool.GetSprite(StringTables.StringTable.GetString46(), StringTables.StringTable.GetString61());
			cancelButton.AddComponent<RectTransform>();
			cancelButton.GetComponent<RectTransform>().sizeDelta = new Vector2(80f, 40f);
			cancelButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-200f, -240f);
			cancelButton.transform.SetParent(dialog.transform, false);
			cancelButton.AddComponent<Button>();
			// Cancel does the same cleanup as confirm but never writes to the unit.
			cancelButton.GetComponent<Button>().onClick.AddListener((Action)delegate
			{
				UIMask.disableFastKey = 0;
				UnityEngine.Object.Destroy(overlay);
			});
			GameObject cancelLabel = new GameObject();
			cancelLabel.transform.SetParent(cancelButton.transform, false);
			cancelLabel.AddComponent<RectTransform>();
			cancelLabel.GetComponent<RectTransform>().sizeDelta = cancelButton.GetComponent<RectTransform>().sizeDelta;
			cancelLabel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
			cancelLabel.AddComponent<Text>();
			cancelLabel.GetComponent<Text>().font = UiBuilder.GetFont(1);
			cancelLabel.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
			cancelLabel.GetComponent<Text>().color = Color.black;
			cancelLabel.GetComponent<Text>().fontSize = 22;
			cancelLabel.GetComponent<Text>().text = GameTool.LS(StringTables.StringTable.GetString171());
		}
    }
}
