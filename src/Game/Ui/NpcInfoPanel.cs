/*
 * Extends the game's NPC info property view with a ranking-score readout and a dialog for editing
 * a unit value. The constructor attaches a clickable button, its caption and a text showing
 * BeautyRanking.ComputeRankScore for the NPC, all under goBornLuckRoot. Clicking the button runs
 * JsbMethodEnterNum, which builds a modal overlay with an integer input prefilled from
 * WorldUnitExtensions.GetUnitValue. Confirming writes the parsed number back through SetUnitValue,
 * and both confirming and cancelling re-enable fast keys and destroy the overlay. The root object
 * and unit are captured once in readonly fields and shared by both methods and the button
 * callbacks.
 */
using GUI;
using MGUI;
using StringTables;
using System;
using UnhollowerRuntimeLib;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game.Ui
{
    internal class NpcInfoPanel
    {
        /// <summary>
        /// Parent for every object this class creates, including each overlay; when it is
        /// destroyed, Unity destroys these children too.
        /// </summary>
        private readonly GameObject JsbInfoLuckGameobj;
        /// <summary>
        /// The NPC whose score is shown and whose value the dialog reads and writes; it is fixed at
        /// construction, so the dialog always edits this unit.
        /// </summary>
        private readonly WorldUnitBase JsbInfoLuckPlayer;

        /// <summary>
        /// _value.goBornLuckRoot must be set when this runs, because its transform is used
        /// immediately as the parent of the new objects.
        /// </summary>
        internal NpcInfoPanel(UINPCInfoProperty _value)
        {
            Logger.LogError(StringTable.GetString159());

            JsbInfoLuckGameobj = _value.goBornLuckRoot;
            JsbInfoLuckPlayer = _value.nPCInfo.unit;

            var JsbInfoLuckTitle1 = new GameObject();
            JsbInfoLuckTitle1.transform.SetParent(JsbInfoLuckGameobj.transform, false);
            JsbInfoLuckTitle1.AddComponent<Image>();
            JsbInfoLuckTitle1.GetComponent<Image>().sprite = SpriteTool.GetSprite(StringTable.GetString46(), StringTable.GetString61());

            JsbInfoLuckTitle1.AddComponent<RectTransform>();
            // The button sits at (195, 150) within goBornLuckRoot, with the score text placed to
            // its right at (260, 150).
            JsbInfoLuckTitle1.GetComponent<RectTransform>().sizeDelta = new Vector2(80f, 30f);
            JsbInfoLuckTitle1.GetComponent<RectTransform>().anchoredPosition = new Vector2(195f, 150f);

            JsbInfoLuckTitle1.AddComponent<Button>();
            // Binds the instance method, so each NpcInfoPanel handles its own button; a new
            // overlay is built on every click.
            JsbInfoLuckTitle1.GetComponent<Button>().onClick.AddListener(new Action(this.JsbMethodEnterNum));

            var JsbInfoLuckTitle2 = new GameObject();
            // The caption is a child of the button sized to match it, so the centered localized
            // text spans the whole button area.
            JsbInfoLuckTitle2.transform.SetParent(JsbInfoLuckTitle1.transform, false);
            JsbInfoLuckTitle2.AddComponent<RectTransform>();
            JsbInfoLuckTitle2.GetComponent<RectTransform>().sizeDelta = JsbInfoLuckTitle1.GetComponent<RectTransform>().sizeDelta;
            JsbInfoLuckTitle2.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
            JsbInfoLuckTitle2.AddComponent<Text>();
            JsbInfoLuckTitle2.GetComponent<Text>().font = UiBuilder.GetFont(0);
            JsbInfoLuckTitle2.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            JsbInfoLuckTitle2.GetComponent<Text>().color = Color.black;
            JsbInfoLuckTitle2.GetComponent<Text>().fontSize = 16;
            JsbInfoLuckTitle2.GetComponent<Text>().text = GameTool.LS(StringTable.GetString160());

            var JsbInfoLuckTitle3 = new GameObject();
            JsbInfoLuckTitle3.transform.SetParent(JsbInfoLuckGameobj.transform, false);
            JsbInfoLuckTitle3.AddComponent<Text>();
            JsbInfoLuckTitle3.GetComponent<Text>().font = UiBuilder.GetFont(0);
            JsbInfoLuckTitle3.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            JsbInfoLuckTitle3.GetComponent<Text>().color = Color.white;
            JsbInfoLuckTitle3.GetComponent<Text>().fontSize = 17;
            // The score is computed once here; nothing in this class updates the text after
            // SetUnitValue changes the unit.
            JsbInfoLuckTitle3.GetComponent<Text>().text = BeautyRanking.ComputeRankScore(JsbInfoLuckPlayer).ToString();
            JsbInfoLuckTitle3.AddComponent<RectTransform>();
            JsbInfoLuckTitle3.GetComponent<RectTransform>().sizeDelta = new Vector2(90f, 32f);
            JsbInfoLuckTitle3.GetComponent<RectTransform>().anchoredPosition = new Vector2(260f, 150f);
        }

        /// <summary>
        /// Builds a fresh modal dialog on every call; fast keys stay disabled (disableFastKey = 1)
        /// until one of the two buttons closes it.
        /// </summary>
        private void JsbMethodEnterNum()
        {
            Logger.LogError(StringTable.GetString161());
            UIMask.disableFastKey = 1;
            var JsbInfoLuckRP = new GameObject();
            JsbInfoLuckRP.transform.SetParent(JsbInfoLuckGameobj.transform, false);
            JsbInfoLuckRP.AddComponent<RectTransform>();
            // A 4096x2160 black layer at 80% alpha dims the area behind the dialog, and as the
            // dialog's root it is the single object the buttons destroy.
            JsbInfoLuckRP.GetComponent<RectTransform>().sizeDelta = new Vector2(4096f, 2160f);
            JsbInfoLuckRP.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
            JsbInfoLuckRP.AddComponent<Image>();
            JsbInfoLuckRP.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.8f);

            var JsbInfoLuckRP1 = new GameObject();
            JsbInfoLuckRP1.transform.SetParent(JsbInfoLuckRP.transform, false);
            JsbInfoLuckRP1.AddComponent<Image>();
            JsbInfoLuckRP1.GetComponent<Image>().sprite = SpriteTool.GetSpriteBigTex(StringTable.GetString162());
            JsbInfoLuckRP1.AddComponent<RectTransform>();
            // Dialog background; its title image, texts, input and buttons are all children of
            // this object.
            JsbInfoLuckRP1.GetComponent<RectTransform>().sizeDelta = new Vector2(1204f, 653.333f);
            JsbInfoLuckRP1.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);

            var JsbInfoLuckRP2 = UiBuilder.CreateImage(SpriteTool.GetSprite(StringTable.GetString46(), StringTable.GetString163()));
            JsbInfoLuckRP2.transform.SetParent(JsbInfoLuckRP1.transform, false);
            JsbInfoLuckRP2.GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 40f);
            // The title bar sits near the top edge: the background is 653.333 high, so y 242 plus
            // half of 40 reaches 262, inside the half-height of about 326.7.
            JsbInfoLuckRP2.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 242f);

            var JsbInfoLuckRP3 = UiBuilder.CreateText(GameTool.LS(StringTable.GetString164()), JsbInfoLuckRP2.GetComponent<RectTransform>().sizeDelta, 1);
            JsbInfoLuckRP3.transform.SetParent(JsbInfoLuckRP2.transform, false);
            JsbInfoLuckRP3.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
            JsbInfoLuckRP3.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            JsbInfoLuckRP3.GetComponent<Text>().fontSize = 25;
            JsbInfoLuckRP3.GetComponent<Text>().color = Color.white;

            var JsbInfoLuckRP4 = new GameObject();
            JsbInfoLuckRP4.transform.SetParent(JsbInfoLuckRP1.transform, false);
            JsbInfoLuckRP4.AddComponent<Text>();
            JsbInfoLuckRP4.GetComponent<Text>().font = UiBuilder.GetFont(1);
            JsbInfoLuckRP4.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            JsbInfoLuckRP4.GetComponent<Text>().color = Color.black;
            JsbInfoLuckRP4.GetComponent<Text>().fontSize = 20;
            JsbInfoLuckRP4.GetComponent<Text>().lineSpacing = 1.5f;
            var JsbInfoLuckRP5 = GameTool.LS(StringTable.GetString165());
            // Replaces every occurrence of GetString166() in the localized description with
            // GetString167(), the base rank score and GetString72(). If GetString166() does not
            // occur, the text is left as is.
            JsbInfoLuckRP5 = JsbInfoLuckRP5.Replace(StringTable.GetString166(), StringTable.GetString167() + BeautyRanking.ComputeBaseRankScore(JsbInfoLuckPlayer).ToString() + StringTable.GetString72());
            JsbInfoLuckRP4.GetComponent<Text>().text = JsbInfoLuckRP5;
            JsbInfoLuckRP4.AddComponent<RectTransform>();
            JsbInfoLuckRP4.GetComponent<RectTransform>().sizeDelta = new Vector2(800f, 200f);
            JsbInfoLuckRP4.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 100f);

            var JsbInfoLuckRP6 = new GameObject();
            JsbInfoLuckRP6.transform.SetParent(JsbInfoLuckRP1.transform, false);
            JsbInfoLuckRP6.AddComponent<Text>();
            JsbInfoLuckRP6.GetComponent<Text>().font = UiBuilder.GetFont(1);
            JsbInfoLuckRP6.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            JsbInfoLuckRP6.GetComponent<Text>().color = Color.black;
            JsbInfoLuckRP6.GetComponent<Text>().fontSize = 22;
            JsbInfoLuckRP6.GetComponent<Text>().text = GameTool.LS(StringTable.GetString168());
            JsbInfoLuckRP6.AddComponent<RectTransform>();
            JsbInfoLuckRP6.GetComponent<RectTransform>().sizeDelta = new Vector2(150f, 32f);
            JsbInfoLuckRP6.GetComponent<RectTransform>().anchoredPosition = new Vector2(-130f, -50f);

            // Prefilled with the unit's current GetUnitValue as text; the IntegerNumber content
            // type limits typing to an optional leading minus sign and digits.
            var JsbInfoLuckRPInput = UiBuilder.CreateInputField(null, SpriteTool.GetSprite(StringTable.GetString46(), StringTable.GetString169()), WorldUnitExtensions.GetUnitValue(JsbInfoLuckPlayer).ToString());

            JsbInfoLuckRPInput.transform.SetParent(JsbInfoLuckRP1.transform, false);
            JsbInfoLuckRPInput.GetComponent<InputField>().contentType = InputField.ContentType.IntegerNumber;
            JsbInfoLuckRPInput.GetComponent<RectTransform>().sizeDelta = new Vector2(100f, 50f);
            JsbInfoLuckRPInput.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -50f);

            var JsbInfoLuckRP71 = new GameObject();
            JsbInfoLuckRP71.transform.SetParent(JsbInfoLuckRP1.transform, false);
            JsbInfoLuckRP71.AddComponent<Image>();
            JsbInfoLuckRP71.GetComponent<Image>().sprite = SpriteTool.GetSprite(StringTable.GetString46(), StringTable.GetString61());
            JsbInfoLuckRP71.AddComponent<RectTransform>();
            JsbInfoLuckRP71.GetComponent<RectTransform>().sizeDelta = new Vector2(80f, 40f);
            // The confirm button is on the right (x 200) and cancel on the left (x -200), both at
            // y -240 near the bottom of the 653.333-high panel.
            JsbInfoLuckRP71.GetComponent<RectTransform>().anchoredPosition = new Vector2(200f, -240f);
            JsbInfoLuckRP71.AddComponent<Button>();
            // Confirm handler. Trim removes surrounding spaces, and the value is written only when
            // int.TryParse succeeds. An empty box or an entry such as 3000000000, above
            // int.MaxValue 2147483647, leaves the unit unchanged while the dialog still closes.
            var JsbLuck1 = new Action(() =>
            {

                var jsbStr = JsbInfoLuckRPInput.GetComponent<InputField>().text.Trim();

                int jsbValue;
                if (!string.IsNullOrEmpty(jsbStr) && int.TryParse(jsbStr, out jsbValue))
                {
                    WorldUnitExtensions.SetUnitValue(JsbInfoLuckPlayer, jsbValue);
                }
                // Runs whether or not the value was written, so fast keys are re-enabled on every
                // confirm.
                UIMask.disableFastKey = 0;

                // Destroying the overlay root removes the whole dialog, including both buttons and
                // their listeners.
                UnityEngine.Object.Destroy(JsbInfoLuckRP);
            });
            JsbInfoLuckRP71.GetComponent<Button>().onClick.AddListener(JsbLuck1);

            var JsbInfoLuckRP8 = new GameObject();
            // Confirm caption, sized to the button so the text is centered across it.
            JsbInfoLuckRP8.transform.SetParent(JsbInfoLuckRP71.transform, false);
            JsbInfoLuckRP8.AddComponent<RectTransform>();
            JsbInfoLuckRP8.GetComponent<RectTransform>().sizeDelta = JsbInfoLuckRP71.GetComponent<RectTransform>().sizeDelta;
            JsbInfoLuckRP8.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
            JsbInfoLuckRP8.AddComponent<Text>();
            JsbInfoLuckRP8.GetComponent<Text>().font = UiBuilder.GetFont(1);
            JsbInfoLuckRP8.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            JsbInfoLuckRP8.GetComponent<Text>().color = Color.black;
            JsbInfoLuckRP8.GetComponent<Text>().fontSize = 22;
            JsbInfoLuckRP8.GetComponent<Text>().text = GameTool.LS(StringTable.GetString170());

            var JsbInfoLuckRPY1 = new GameObject();
            JsbInfoLuckRPY1.transform.SetParent(JsbInfoLuckRP1.transform, false);
            JsbInfoLuckRPY1.AddComponent<Image>();
            JsbInfoLuckRPY1.GetComponent<Image>().sprite = SpriteTool.GetSprite(StringTable.GetString46(), StringTable.GetString61());
            JsbInfoLuckRPY1.AddComponent<RectTransform>();
            JsbInfoLuckRPY1.GetComponent<RectTransform>().sizeDelta = new Vector2(80f, 40f);
            JsbInfoLuckRPY1.GetComponent<RectTransform>().anchoredPosition = new Vector2(-200f, -240f);
            JsbInfoLuckRPY1.transform.SetParent(JsbInfoLuckRP1.transform, false);
            JsbInfoLuckRPY1.AddComponent<Button>();
            // Cancel handler: closes the dialog without reading the input, so the unit value stays
            // as it was.
            var JsbLuck2 = new Action(() =>
            {
                UIMask.disableFastKey = 0;
                UnityEngine.Object.Destroy(JsbInfoLuckRP);
            });
            JsbInfoLuckRPY1.GetComponent<Button>().onClick.AddListener(JsbLuck2);
            var JsbInfoLuckRP42 = new GameObject();
            // Cancel caption, built the same way as the confirm caption.
            JsbInfoLuckRP42.transform.SetParent(JsbInfoLuckRPY1.transform, false);
            JsbInfoLuckRP42.AddComponent<RectTransform>();
            JsbInfoLuckRP42.GetComponent<RectTransform>().sizeDelta = JsbInfoLuckRPY1.GetComponent<RectTransform>().sizeDelta;
            JsbInfoLuckRP42.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
            JsbInfoLuckRP42.AddComponent<Text>();
            JsbInfoLuckRP42.GetComponent<Text>().font = UiBuilder.GetFont(1);
            JsbInfoLuckRP42.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            JsbInfoLuckRP42.GetComponent<Text>().color = Color.black;
            JsbInfoLuckRP42.GetComponent<Text>().fontSize = 22;
            JsbInfoLuckRP42.GetComponent<Text>().text = GameTool.LS(StringTable.GetString171());
        }
    }
}
