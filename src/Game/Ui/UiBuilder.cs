/*
 * Builds Unity UI object trees in code (canvases, scroll views, images, text, dropdowns, buttons,
 * toggles and input fields) and sets up their components and RectTransforms. Fonts and TextMeshPro
 * assets live in static fields filled by LoadAssets, which the static constructor calls once and
 * each accessor calls again while its field is still null, so a load that failed early is retried
 * on later use. Composite builders reuse simpler ones: buttons, toggles and input fields start
 * from CreateImage, their text children come from CreateText or CreateTmpText, and the dropdown
 * embeds an inactive scroll view as its template. Canvases without an explicit order take rising
 * sorting orders from one shared counter, and TMP input fields raise and lower
 * UIMask.disableFastKey as they gain and lose focus.
 */
using System;
using System.Collections.Generic;
using MelonLoader;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Game.Ui
{
    /// <summary>
    /// Has no instance state. Every field is static, so assets loaded through one call are seen by
    /// every later caller.
    /// </summary>
    internal static class UiBuilder
    {
        /// <summary>
        /// Taken from the text component of a prefab, together with tmpSpriteAsset. The TMP
        /// accessors treat the two as a pair and reload when either one is null.
        /// </summary>
        private static TMP_FontAsset tmpFontAsset;
        private static TMP_SpriteAsset tmpSpriteAsset;
        /// <summary>
        /// Returned by GetFont for every index other than 1 and 2, and used directly for the
        /// dropdown caption.
        /// </summary>
        private static Font defaultFont;
        private static Font altFont;
        private static Font thirdFont;
        /// <summary>
        /// Set to 10000 in the static constructor. CreateCanvas increments it before use, so the
        /// first automatically ordered canvas gets 10001.
        /// </summary>
        private static int canvasSortingOrder;

        /// <summary>
        /// An exception escaping a static constructor would make the type unusable for the rest of
        /// the process. Catching it here only logs a string-table message and leaves the class
        /// callable, with whatever fields were already set.
        /// </summary>
        static UiBuilder()
        {
            // Assigned before loading so the counter is valid even if LoadAssets throws.
            canvasSortingOrder = 10000;
            try
            {
                LoadAssets();
            }
            catch (Exception)
            {
                MelonLogger.Msg(StringTables.StringTable.GetString33());
                return;
            }
        }
        /// <summary>
        /// Uses two independent try blocks, so a failure loading the fonts does not stop the TMP
        /// assets from loading. Each call assigns all five asset fields again, including ones that
        /// were already loaded. Resources.Load returns null for a missing asset, and the accessors
        /// then retry on their next call.
        /// </summary>
        private static void LoadAssets()
        {
            try
            {
                // The loads run in sequence. If one throws, the assignments after it in this block
                // are skipped and those fields keep their previous values.
                altFont = Resources.Load<Font>(StringTables.StringTable.GetString34());
                defaultFont = Resources.Load<Font>(StringTables.StringTable.GetString35());
                thirdFont = Resources.Load<Font>(StringTables.StringTable.GetString36());
            }
            catch (Exception)
            {
            }
            // Reads the TMP font and sprite asset from the text component of a named child of a
            // prefab. If the prefab or the child is missing, the null dereference throws, the
            // exception is swallowed here, and both TMP fields keep their old values.
            try
            {
                var prefab = Resources.Load<GameObject>(StringTables.StringTable.GetString37());
                var textTransform = prefab.transform.Find(StringTables.StringTable.GetString38());
                var text = textTransform.GetComponent<TextMeshProUGUI>();
                tmpFontAsset = text.font;
                tmpSpriteAsset = text.spriteAsset;
                // Concatenating a null with a string yields just the prefix, so a missing asset
                // logs the label alone.
                MelonDebug.Msg(StringTables.StringTable.GetString39() + (tmpFontAsset != null ? tmpFontAsset.ToString() : null));
                MelonDebug.Msg(StringTables.StringTable.GetString40() + (tmpSpriteAsset != null ? tmpSpriteAsset.ToString() : null));
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Reloads when either TMP field is missing because both come from the same component. A
        /// reload also refreshes the fonts. Returns null if the asset is still unavailable.
        /// </summary>
        public static TMP_FontAsset TmpFontAsset()
        {
            if (tmpFontAsset == null || tmpSpriteAsset == null)
            {
                LoadAssets();
            }
            return tmpFontAsset;
        }
        public static TMP_SpriteAsset TmpSpriteAsset()
        {
            if (tmpFontAsset == null || tmpSpriteAsset == null)
            {
                LoadAssets();
            }
            return tmpSpriteAsset;
        }
        /// <summary>
        /// Unity's == operator also treats a destroyed Font as null, so an unloaded asset is
        /// fetched again here.
        /// </summary>
        public static Font DefaultFont()
        {
            if (defaultFont == null)
            {
                LoadAssets();
            }
            return defaultFont;
        }
        public static Font AltFont()
        {
            if (altFont == null)
            {
                LoadAssets();
            }
            return altFont;
        }
        public static Font ThirdFont()
        {
            if (thirdFont == null)
            {
                LoadAssets();
            }
            return thirdFont;
        }
        /// <summary>
        /// Maps 2 to ThirdFont, 1 to AltFont and any other value, such as 0, -1 or 7, to
        /// DefaultFont.
        /// </summary>
        public static Font GetFont(int fontIndex)
        {
            if (fontIndex == 2)
            {
                return ThirdFont();
            }
            if (fontIndex == 1)
            {
                return AltFont();
            }
            return DefaultFont();
        }
        /// <summary>
        /// int.MinValue works as a marker for automatic ordering. Two calls without an argument
        /// yield orders 10001 and 10002. A call with 5 yields order 5 and leaves the counter
        /// untouched. Because of the marker, int.MinValue itself cannot be requested as an order.
        /// </summary>
        public static GameObject CreateCanvas(int sortingOrder = int.MinValue)
        {
            var canvasObject = new GameObject(StringTables.StringTable.GetString41());
            // The components are added first so the GetComponent calls below find them.
            canvasObject.AddComponent<RectTransform>();
            canvasObject.AddComponent<Canvas>();
            canvasObject.AddComponent<CanvasScaler>();
            canvasObject.AddComponent<GraphicRaycaster>();
            canvasObject.layer = int.MaxValue;
            //设置Canvas组件
            var canvas = canvasObject.GetComponent<Canvas>();
            //渲染模式为覆盖Overlay
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            //渲染层级为自动增加
            canvas.sortingOrder = ((sortingOrder == int.MinValue) ? (canvasSortingOrder += 1) : sortingOrder);
            //设置CanvasScaler组件
            var scaler = canvasObject.GetComponent<CanvasScaler>();
            //设置缩放模式
            scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            UnityEngine.Object.FindObjectsOfType<CanvasScaler>();
            // With ScaleWithScreenSize, the canvas scales its contents against this 1920x1080
            // reference size.
            scaler.referenceResolution = new Vector2(1920, 1080);
            return canvasObject;
        }
        /// <summary>
        /// Builds a root with a ScrollRect, a Viewport with RectMask2D and a transparent Image, and
        /// a Content with a ContentSizeFitter, an almost invisible Image and a layout group. An
        /// optional vertical scrollbar is added under the root. Level.Medium gives a grid and
        /// Level.High gives a vertical list. Any other level, such as the Level.Low the dropdown
        /// passes, adds no layout group. Horizontal scrolling is turned off.
        /// </summary>
        public static GameObject CreateScrollView(Vector2 size = default(Vector2), Switch scrollbar = Switch.On, Level layout = Level.High, Vector2 spacing = default(Vector2), Vector2 cellSize = default(Vector2))
        {
            var scrollView = new GameObject(StringTables.StringTable.GetString42());
            scrollView.AddComponent<RectTransform>();
            scrollView.AddComponent<ScrollRect>();
            scrollView.layer = int.MaxValue;
            var rootRect = scrollView.GetComponent<RectTransform>();
            rootRect.anchoredPosition = new Vector2(0, 0);
            // An omitted size and an explicit (0,0) both give 100x100.
            rootRect.sizeDelta = size == default(Vector2) ? new Vector2(100, 100) : size;
            var scrollRect = scrollView.GetComponent<ScrollRect>();
            scrollRect.horizontal = false;
            scrollRect.scrollSensitivity = 10;
            var viewport = new GameObject(StringTables.StringTable.GetString43());
            viewport.AddComponent<RectTransform>();
            viewport.AddComponent<RectMask2D>();
            viewport.AddComponent<Image>();
            viewport.layer = int.MaxValue;
            var viewportRect = viewport.GetComponent<RectTransform>();
            viewportRect.SetParent(rootRect, false);
            viewportRect.anchorMin = new Vector2(0f, 0);
            viewportRect.anchorMax = new Vector2(1f, 1);
            viewportRect.anchoredPosition = new Vector2(0, 0);
            // The viewport stretches over the root minus 17 units on each axis, so a 100x100 root
            // gives an 83x83 viewport. With the top-left pivot, the missing space comes off the
            // right and bottom edges.
            viewportRect.sizeDelta = new Vector2(-17, -17);
            viewportRect.pivot = new Vector2(0, 1);
            // The fully transparent image gives the viewport a graphic without drawing anything
            // visible.
            viewport.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            var content = new GameObject(StringTables.StringTable.GetString44());
            content.AddComponent<RectTransform>();
            content.AddComponent<ContentSizeFitter>();
            viewport.layer = int.MaxValue;
            var contentRect = content.GetComponent<RectTransform>();
            var contentImage = content.AddComponent<Image>();
            // An alpha of 0.01 is effectively invisible, but with raycastTarget on, pointer events
            // over gaps between children still land on the content.
            contentImage.color = new Color(0, 0, 0, 0.01f);
            contentImage.raycastTarget = true;
            contentRect.SetParent(viewportRect, false);
            // The content is anchored to the top edge and stretches across the width. With the top
            // pivot, growth in height extends downward.
            contentRect.anchorMin = new Vector2(0, 1);
            contentRect.anchorMax = new Vector2(1, 1);
            contentRect.anchoredPosition = new Vector2(0, 0);
            contentRect.sizeDelta = new Vector2(0, 0);
            contentRect.pivot = new Vector2(0.5f, 1);
            // The fitter sets the content height to the preferred height the layout group reports,
            // which gives the ScrollRect its scroll range.
            content.GetComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            if (layout == Level.Medium)
            {
                var grid = content.AddComponent<GridLayoutGroup>();
                // The grid uses both axes of spacing, and an omitted cell size becomes 100x100.
                grid.cellSize = cellSize == default(Vector2) ? new Vector2(100, 100) : cellSize;
                grid.spacing = spacing;
            }
            else if (layout == Level.High)
            {
                var vertical = content.AddComponent<VerticalLayoutGroup>();
                // Only spacing.y is used. With control and expansion off, children keep their own
                // sizes and stack from the upper left.
                vertical.spacing = spacing.y;
                vertical.childControlHeight = false;
                vertical.childControlWidth = false;
                vertical.childForceExpandHeight = false;
                vertical.childForceExpandWidth = false;
                vertical.childAlignment = TextAnchor.UpperLeft;
            }
            scrollRect.viewport = viewportRect;
            scrollRect.content = contentRect;
            // Any value other than Switch.On leaves the scroll view without a scrollbar.
            if (scrollbar == Switch.On)
            {
                var scrollbarObject = new GameObject(StringTables.StringTable.GetString45());
                scrollbarObject.AddComponent<RectTransform>();
                scrollbarObject.AddComponent<Image>();
                scrollbarObject.AddComponent<Scrollbar>();
                scrollbarObject.layer = int.MaxValue;
                var scrollbarRect = scrollbarObject.GetComponent<RectTransform>();
                scrollbarRect.SetParent(rootRect, false);
                // Anchors at x=1, spanning y 0 to 1, with a right-top pivot and width 8. This
                // places an 8-unit strip along the right edge at full height.
                scrollbarRect.anchorMin = new Vector2(1, 0f);
                scrollbarRect.anchorMax = new Vector2(1f, 1);
                scrollbarRect.anchoredPosition = new Vector2(0, 0);
                scrollbarRect.sizeDelta = new Vector2(8, 0);
                scrollbarRect.pivot = new Vector2(1, 1);
                scrollbarObject.GetComponent<Image>().sprite = SpriteTool.GetSprite(StringTables.StringTable.GetString46(), StringTables.StringTable.GetString47());
                var scrollbarComponent = scrollbarObject.GetComponent<Scrollbar>();
                scrollbarComponent.direction = Scrollbar.Direction.BottomToTop;
                var slidingArea = new GameObject(StringTables.StringTable.GetString48());
                slidingArea.AddComponent<RectTransform>();
                slidingArea.layer = int.MaxValue;
                var slidingAreaRect = slidingArea.GetComponent<RectTransform>();
                slidingAreaRect.SetParent(scrollbarRect, false);
                slidingAreaRect.anchorMin = new Vector2(0, 0);
                slidingAreaRect.anchorMax = new Vector2(1, 1);
                slidingAreaRect.anchoredPosition = new Vector2(0, 0);
                slidingAreaRect.sizeDelta = new Vector2(0, 0);
                slidingAreaRect.pivot = new Vector2(0.5f, 0.5f);
                var handle = new GameObject(StringTables.StringTable.GetString49());
                handle.AddComponent<RectTransform>();
                handle.AddComponent<Image>();
                handle.layer = int.MaxValue;
                var handleRect = handle.GetComponent<RectTransform>();
                handleRect.SetParent(slidingAreaRect, false);
                // Scrollbar recomputes the handle anchors from its value and size, so these are
                // only starting values.
                handleRect.anchorMin = new Vector2(0, 0.5f);
                handleRect.anchorMax = new Vector2(1f, 1);
                handleRect.anchoredPosition = new Vector2(0, 0);
                // Shrinks the handle by one unit on each axis inside the sliding area.
                handleRect.sizeDelta = new Vector2(-1, -1);
                handleRect.pivot = new Vector2(0.5f, 0.5f);
                var handleImage = handle.GetComponent<Image>();
                handleImage.sprite = SpriteTool.GetSprite(StringTables.StringTable.GetString46(), StringTables.StringTable.GetString50());
                handleImage.type = Image.Type.Tiled;
                scrollbarComponent.targetGraphic = handleImage;
                scrollbarComponent.handleRect = handleRect;
                scrollRect.verticalScrollbar = scrollbarComponent;
                // In this mode the ScrollRect hides the bar when the content fits. While the bar
                // is shown, the ScrollRect drives the viewport width itself, reserving the bar
                // width plus spacing: 8 + (-3) = 5 units.
                scrollRect.verticalScrollbarVisibility = ScrollRect.ScrollbarVisibility.AutoHideAndExpandViewport;
                scrollRect.verticalScrollbarSpacing = -3;
            }
            return scrollView;
        }
        /// <summary>
        /// Without a sprite, returns a blank 100x100 image. With a sprite, SetNativeSize sizes the
        /// rect to the sprite, which is how buttons, toggles and input fields get their starting
        /// size.
        /// </summary>
        public static GameObject CreateImage(Sprite sprite = null)
        {
            var imageObject = new GameObject(StringTables.StringTable.GetString51());
            imageObject.AddComponent<RectTransform>();
            imageObject.AddComponent<Image>();
            imageObject.layer = int.MaxValue;
            var rect = imageObject.GetComponent<RectTransform>();
            var image = imageObject.GetComponent<Image>();
            if (sprite == null)
            {
                rect.sizeDelta = new Vector2(100, 100);
                return imageObject;
            }
            image.sprite = sprite;
            image.SetNativeSize();
            return imageObject;
        }
        /// <summary>
        /// Creates a RawImage with no texture set, sized 100x100 unless a nonzero size is given.
        /// </summary>
        public static GameObject CreateRawImage(Vector2 size = default(Vector2))
        {
            var imageObject = new GameObject(StringTables.StringTable.GetString51());
            imageObject.AddComponent<RectTransform>();
            imageObject.AddComponent<RawImage>();
            imageObject.layer = int.MaxValue;
            var rect = imageObject.GetComponent<RectTransform>();
            var image = imageObject.GetComponent<Image>();
            if (size == default(Vector2))
            {
                rect.sizeDelta = new Vector2(100, 100);
                return imageObject;
            }
            rect.sizeDelta = size;
            return imageObject;
        }
        /// <summary>
        /// Creates a legacy Text with font size 20 and the font chosen by GetFont. Without a size,
        /// the rect is 90x30.
        /// </summary>
        public static GameObject CreateText(string content = null, Vector2 size = default(Vector2), int fontIndex = 0)
        {
            var textObject = new GameObject(StringTables.StringTable.GetString52());
            textObject.AddComponent<RectTransform>();
            textObject.AddComponent<Text>();
            textObject.layer = int.MaxValue;
            var rect = textObject.GetComponent<RectTransform>();
            var text = textObject.GetComponent<Text>();
            text.text = content;
            text.fontSize = 20;
            text.font = GetFont(fontIndex);
            if (size == default(Vector2))
            {
                rect.sizeDelta = new Vector2(90, 30);
                return textObject;
            }
            rect.sizeDelta = size;
            return textObject;
        }

        /// <summary>
        /// Only a RectTransform is added, and unlike the other builders this one does not set the
        /// layer.
        /// </summary>
        public static GameObject CreateEmptyObject()
        {
            var emptyObject = new GameObject(StringTables.StringTable.GetString6());
            emptyObject.AddComponent<RectTransform>();
            return emptyObject;
        }
        /// <summary>
        /// Assembles a legacy Dropdown from a caption label, an arrow image and a hidden template
        /// scroll view. The template holds a single Item toggle with background, checkmark and
        /// label, which the Dropdown copies for each option. The options array is dereferenced, so
        /// it must not be null.
        /// </summary>
        public static GameObject CreateDropdown(string[] options)
        {
            var dropdownObject = new GameObject(StringTables.StringTable.GetString53());
            dropdownObject.AddComponent<RectTransform>();
            dropdownObject.AddComponent<Dropdown>();
            dropdownObject.AddComponent<Image>();
            dropdownObject.layer = int.MaxValue;
            var dropdownRect = dropdownObject.GetComponent<RectTransform>();
            dropdownRect.sizeDelta = new Vector2(200, 30);
            var background = dropdownObject.GetComponent<Image>();
            background.color = new Color(1f, 0, 0, 1);
            var dropdown = dropdownObject.GetComponent<Dropdown>();
            dropdown.targetGraphic = background;
            var label = new GameObject(StringTables.StringTable.GetString54());
            label.AddComponent<RectTransform>();
            label.AddComponent<Text>();
            label.layer = int.MaxValue;
            var labelRect = label.GetComponent<RectTransform>();
            labelRect.SetParent(dropdownRect, false);
            labelRect.anchorMin = new Vector2(0, 0);
            labelRect.anchorMax = new Vector2(1, 1);
            // Stretched with sizeDelta (-35,-13) and shifted 7.5 left. On the 200x30 dropdown the
            // label is 165x17, leaving room for the arrow on the right.
            labelRect.anchoredPosition = new Vector2(-7.5f, 0.5f);
            labelRect.sizeDelta = new Vector2(-35, -13);
            labelRect.pivot = new Vector2(0.5f, 0.5f);
            var labelText = label.GetComponent<Text>();
            labelText.fontSize = 14;
            labelText.font = DefaultFont();
            labelText.color = new Color(0, 0, 0);
            labelText.alignment = TextAnchor.MiddleLeft;
            var arrow = new GameObject(StringTables.StringTable.GetString55());
            arrow.AddComponent<RectTransform>();
            arrow.AddComponent<Image>();
            arrow.layer = int.MaxValue;
            var arrowRect = arrow.GetComponent<RectTransform>();
            arrowRect.SetParent(dropdownRect, false);
            arrowRect.anchorMin = new Vector2(1, 0.5f);
            arrowRect.anchorMax = new Vector2(1, 0.5f);
            // Anchored at the right middle, so the 20x20 arrow sits centred 15 units in from the
            // right edge.
            arrowRect.anchoredPosition = new Vector2(-15, 0);
            arrowRect.sizeDelta = new Vector2(20, 20);
            arrowRect.pivot = new Vector2(0.5f, 0.5f);
            arrow.GetComponent<Image>().color = new Color(1f, 1f, 0, 1);
            // Level.Low gives the template content no layout group. The template is kept inactive
            // so that only the copies the Dropdown makes when opening are shown.
            var template = CreateScrollView(default(Vector2), Switch.On, Level.Low, default(Vector2), default(Vector2));
            template.SetActive(false);
            template.name = StringTables.StringTable.GetString56();
            var templateRect = template.GetComponent<RectTransform>();
            templateRect.SetParent(dropdownRect, false);
            // Spans the dropdown's bottom edge with a top pivot, so the 150-unit-high list hangs
            // below the dropdown and overlaps it by 2 units.
            templateRect.anchorMin = new Vector2(0, 0);
            templateRect.anchorMax = new Vector2(1, 0);
            templateRect.anchoredPosition = new Vector2(0, 2);
            templateRect.sizeDelta = new Vector2(0, 150);
            templateRect.pivot = new Vector2(0.5f, 1);
            var templateScroll = template.GetComponent<ScrollRect>();
            // These sizes replace the ones CreateScrollView set, with a 28-unit-high content and a
            // viewport 18 units narrower than the template.
            templateScroll.content.sizeDelta = new Vector2(0, 28);
            templateScroll.viewport.sizeDelta = new Vector2(-18, 0);
            template.AddComponent<Image>();
            var item = new GameObject(StringTables.StringTable.GetString57());
            item.AddComponent<RectTransform>();
            item.AddComponent<Toggle>();
            item.layer = int.MaxValue;
            var itemRect = item.GetComponent<RectTransform>();
            // The item stretches across the content width at 20 units high, centred vertically on
            // the content.
            itemRect.SetParent(templateScroll.content, false);
            itemRect.anchorMin = new Vector2(0, 0.5f);
            itemRect.anchorMax = new Vector2(1, 0.5f);
            itemRect.anchoredPosition = new Vector2(0, 0);
            itemRect.sizeDelta = new Vector2(0, 20);
            itemRect.pivot = new Vector2(0.5f, 0.5f);
            var itemToggle = item.GetComponent<Toggle>();
            var itemBackground = new GameObject(StringTables.StringTable.GetString58());
            itemBackground.AddComponent<RectTransform>();
            itemBackground.AddComponent<Image>();
            itemBackground.layer = int.MaxValue;
            var itemBackgroundRect = itemBackground.GetComponent<RectTransform>();
            itemBackgroundRect.SetParent(itemRect, false);
            itemBackgroundRect.anchorMin = new Vector2(0, 0);
            itemBackgroundRect.anchorMax = new Vector2(1, 1);
            itemBackgroundRect.anchoredPosition = new Vector2(0, 0);
            itemBackgroundRect.sizeDelta = new Vector2(0, 0);
            itemBackgroundRect.pivot = new Vector2(0.5f, 0.5f);
            var itemBackgroundImage = itemBackground.GetComponent<Image>();
            itemBackgroundImage.color = new Color(1f, 0, 0, 1);
            var itemCheckmark = new GameObject(StringTables.StringTable.GetString59());
            itemCheckmark.AddComponent<RectTransform>();
            itemCheckmark.AddComponent<Image>();
            itemCheckmark.layer = int.MaxValue;
            var itemCheckmarkRect = itemCheckmark.GetComponent<RectTransform>();
            itemCheckmarkRect.SetParent(itemRect, false);
            // Anchored to the left middle at x=10, so the 20x20 checkmark sits flush with the
            // item's left edge.
            itemCheckmarkRect.anchorMin = new Vector2(0, 0.5f);
            itemCheckmarkRect.anchorMax = new Vector2(0, 0.5f);
            itemCheckmarkRect.anchoredPosition = new Vector2(10, 0);
            itemCheckmarkRect.sizeDelta = new Vector2(20, 20);
            itemCheckmarkRect.pivot = new Vector2(0.5f, 0.5f);
            var itemCheckmarkImage = itemCheckmark.GetComponent<Image>();
            itemCheckmarkImage.color = new Color(1f, 1f, 0f, 1);
            var itemLabel = new GameObject(StringTables.StringTable.GetString60());
            itemLabel.AddComponent<RectTransform>();
            itemLabel.AddComponent<Text>();
            itemLabel.layer = int.MaxValue;
            var itemLabelRect = itemLabel.GetComponent<RectTransform>();
            itemLabelRect.SetParent(itemRect, false);
            itemLabelRect.anchorMin = new Vector2(0, 0);
            itemLabelRect.anchorMax = new Vector2(1, 1);
            itemLabelRect.anchoredPosition = new Vector2(0, 0);
            itemLabelRect.sizeDelta = new Vector2(0, 0);
            itemLabelRect.pivot = new Vector2(0.5f, 0.5f);
            var itemLabelText = itemLabel.GetComponent<Text>();
            itemLabelText.fontSize = 14;
            itemLabelText.color = new Color(0, 0, 0);
            // The background reacts to toggle interaction, and the checkmark is shown only for the
            // selected option.
            itemToggle.targetGraphic = itemBackgroundImage;
            itemToggle.graphic = itemCheckmarkImage;
            dropdown.targetGraphic = background;
            dropdown.template = templateRect;
            dropdown.captionText = labelText;
            dropdown.itemText = itemLabelText;
            // The Dropdown's options property takes the Il2Cpp list type, so a managed List cannot
            // be assigned here.
            dropdown.options = new Il2CppSystem.Collections.Generic.List<Dropdown.OptionData>();
            for (int index = 0; index < options.Length; index++)
            {
                dropdown.options.Add(new Dropdown.OptionData(options[index]));
            }
            // The caption and item label start with the first option, or empty when there are
            // none. For options {"A","B"} the caption reads "A".
            if (options.Length == 0)
            {
                labelText.text = string.Empty;
                itemLabelText.text = string.Empty;
            }
            else
            {
                labelText.text = options[0];
                itemLabelText.text = options[0];
            }
            return dropdownObject;
        }
        /// <summary>
        /// Falls back to a sprite from SpriteTool, so the button takes that sprite's native size. A
        /// null onClick adds no listener.
        /// </summary>
        public static GameObject CreateButton(Action onClick, Sprite sprite = null)
        {
            if (sprite == null)
            {
                sprite = SpriteTool.GetSprite(StringTables.StringTable.GetString46(), StringTables.StringTable.GetString61());
            }
            var buttonObject = CreateImage(sprite);
            var button = buttonObject.AddComponent<Button>();
            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }
            return buttonObject;
        }

        /// <summary>
        /// The toggle's own image is its target graphic, and a child checkmark image is the graphic
        /// shown while it is on. A label is added only for text that is not null or whitespace.
        /// </summary>
        public static GameObject CreateToggle(string label = "", Vector2 labelSize = default(Vector2))
        {
            var toggleObject = CreateImage(SpriteTool.GetSprite(StringTables.StringTable.GetString46(), StringTables.StringTable.GetString62()));
            var toggle = toggleObject.AddComponent<Toggle>();
            var checkmark = CreateImage(SpriteTool.GetSprite(StringTables.StringTable.GetString46(), StringTables.StringTable.GetString63()));
            checkmark.transform.SetParent(toggleObject.transform, false);
            toggle.targetGraphic = toggleObject.GetComponent<Image>();
            toggle.graphic = checkmark.GetComponent<Image>();
            if (!string.IsNullOrWhiteSpace(label))
            {
                var labelObject = CreateText(label, default(Vector2), 0);
                labelObject.transform.SetParent(toggleObject.transform, false);
                labelObject.GetComponent<RectTransform>().sizeDelta = labelSize == default(Vector2) ? new Vector2(100, 30) : labelSize;
                // Places the label's left edge 15 units right of the toggle's centre. With the
                // default width of 100, x = 15 + 50 = 65.
                labelObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(15 + labelObject.GetComponent<RectTransform>().sizeDelta.x / 2, 0);
                labelObject.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
                labelObject.GetComponent<Text>().color = Color.black;
            }
            return toggleObject;
        }
        /// <summary>
        /// Builds a 330x50 input background with a half-transparent white placeholder and a white
        /// input text. Both are centred at 260x50, leaving 35 units on each side.
        /// </summary>
        public static GameObject CreateInputField(Action<string> onValueChange = null, Sprite sprite = null, string placeholder = "")
        {
            if (sprite == null)
            {
                sprite = SpriteTool.GetSprite(StringTables.StringTable.GetString46(), StringTables.StringTable.GetString64());
            }
            var inputObject = CreateImage(sprite);
            var inputField = inputObject.AddComponent<InputField>();
            if (onValueChange != null)
            {
                inputField.onValueChange.AddListener(onValueChange);
            }
            inputObject.GetComponent<RectTransform>().sizeDelta = new Vector2(330, 50);
            // CreateText receives the parent's size, but the size is replaced with 260x50 a few
            // lines later.
            var placeholderText = CreateText(placeholder, inputObject.GetComponent<RectTransform>().sizeDelta, 0).GetComponent<Text>();
            placeholderText.transform.SetParent(inputObject.transform, false);
            placeholderText.color = new Color(1, 1, 1, 0.5f);
            placeholderText.alignment = TextAnchor.MiddleCenter;
            placeholderText.GetComponent<RectTransform>().sizeDelta = new Vector2(260, 50);
            var inputText = CreateText(StringTables.StringTable.GetString6(), inputObject.GetComponent<RectTransform>().sizeDelta, 0).GetComponent<Text>();
            inputText.transform.SetParent(inputObject.transform, false);
            inputText.color = new Color(1, 1, 1, 1);
            inputText.alignment = TextAnchor.MiddleCenter;
            inputText.GetComponent<RectTransform>().sizeDelta = new Vector2(260, 50);
            inputField.placeholder = placeholderText;
            inputField.textComponent = inputText;
            return inputObject;
        }
        /// <summary>
        /// The TMP counterpart of CreateText. The font and sprite asset come from the lazily loaded
        /// fields, so both may be null if the prefab could not be read.
        /// </summary>
        public static GameObject CreateTmpText(string content = null, Vector2 size = default(Vector2), int fontIndex = 0)
        {
            var textObject = new GameObject(StringTables.StringTable.GetString52());
            textObject.AddComponent<RectTransform>();
            textObject.AddComponent<TextMeshProUGUI>();
            textObject.layer = int.MaxValue;
            var rect = textObject.GetComponent<RectTransform>();
            var text = textObject.GetComponent<TextMeshProUGUI>();
            text.text = content;
            text.fontSize = 20;
            text.font = TmpFontAsset();
            text.spriteAsset = TmpSpriteAsset();
            if (size == default(Vector2))
            {
                rect.sizeDelta = new Vector2(90, 30);
                return textObject;
            }
            rect.sizeDelta = size;
            return textObject;
        }
        /// <summary>
        /// Same layout as CreateInputField, built on TMP_InputField, with focus tracking added on
        /// top.
        /// </summary>
        public static GameObject CreateTmpInputField(Action<string> onValueChanged = null, Sprite sprite = null, string placeholder = "", Action<string> onFocus = null, Action<string> onBlur = null)
        {
            if (sprite == null)
            {
                sprite = SpriteTool.GetSprite(StringTables.StringTable.GetString46(), StringTables.StringTable.GetString64());
            }
            var inputObject = CreateImage(sprite);
            var inputField = inputObject.AddComponent<TMP_InputField>();
            if (onValueChanged != null)
            {
                inputField.onValueChanged.AddListener(onValueChanged);
            }
            inputObject.GetComponent<RectTransform>().sizeDelta = new Vector2(330, 50);
            var placeholderText = CreateTmpText(placeholder, inputObject.GetComponent<RectTransform>().sizeDelta, 0).GetComponent<TextMeshProUGUI>();
            placeholderText.transform.SetParent(inputObject.transform, false);
            placeholderText.color = new Color(1, 1, 1, 0.5f);
            placeholderText.alignment = TextAlignmentOptions.Center;
            placeholderText.GetComponent<RectTransform>().sizeDelta = new Vector2(260, 50);
            var inputText = CreateTmpText(StringTables.StringTable.GetString6(), inputObject.GetComponent<RectTransform>().sizeDelta, 0).GetComponent<TextMeshProUGUI>();
            inputText.transform.SetParent(inputObject.transform, false);
            inputText.color = new Color(1, 1, 1, 1);
            inputText.alignment = TextAlignmentOptions.Center;
            inputText.GetComponent<RectTransform>().sizeDelta = new Vector2(260, 50);
            inputField.placeholder = placeholderText;
            inputField.textComponent = inputText;
            // Each field has its own flag, captured by both handlers, so repeated selects without
            // an end edit count only once. For example, select, select, end edit changes
            // disableFastKey by +1 and then -1, a net change of 0.
            var isFocused = false;
            Action<string> handleSelect = delegate (string value)
            {
                if (!isFocused)
                {
                    isFocused = true;
                    Action<string> callback = onFocus;
                    if (callback != null)
                    {
                        callback(value);
                    }
                    // Runs after onFocus has been called, while the field is marked as focused.
                    UIMask.disableFastKey++;
                }
            };
            Action<string> handleEndEdit = delegate (string value)
            {
                if (isFocused)
                {
                    isFocused = false;
                    Action<string> callback = onBlur;
                    if (callback != null)
                    {
                        callback(value);
                    }
                    // Runs only when a matching focus was counted, so an end edit without a prior
                    // select leaves the counter unchanged.
                    UIMask.disableFastKey--;
                }
            };
            // Both events pass the field's current text to the handlers, which forward it to
            // onFocus and onBlur.
            inputField.onSelect.AddListener(handleSelect);
            inputField.onEndEdit.AddListener(handleEndEdit);
            return inputObject;
        }
    }
}
