/*
 * Builds one ranking row per call from a character and its position in a list, and attaches it to
 * the given parent. Build lays out a transparent container, a rank badge with the number, and a
 * card face with portrait, name, grade, title, score, sect and post. It then asks GetRankTitle for
 * the title wording and colour. GetRankTitle picks one of two score scales by tag and passes the
 * rank type along, so the first card of list 100 can get its own title. Clicking the card face or
 * the score opens the character's info window.
 */
using System;
using StringTables;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Ui
{
    /// <summary>
    /// Builds one ranking card for a character and parents it under the given list content. The
    /// card uses the character's own score, grade, sect and post, and the list-level ranking,
    /// rank type and tag only pick the rank badge and the title wording.
    /// </summary>
    class UnitCardBuilder
    {

		// 添加列表对象
		public static void Build(Transform parent, WorldUnitBase npcCard, int ranking, int rankType, int tag)
		{

			// 创建显示角色信息的游戏对象
			GameObject playerInfo = UiBuilder.CreateImage(null);
			playerInfo.transform.SetParent(parent, false);
			// A fully transparent container of 750 by 150 that only sizes the row; all visible
			// parts are its children.
			playerInfo.GetComponent<RectTransform>().sizeDelta = new Vector2(750, 150);
			playerInfo.GetComponent<Image>().color = new Color(0, 0, 0, 0);

			

            GameObject top;
            // Ranks 1 to 4 each get their own badge sprite, and every other rank shares one.
            switch (ranking)
            {
				case 1:
                    top = UiBuilder.CreateImage(SpriteTool.GetSprite(StringTable.GetString172(), StringTable.GetString173()));//添加至排名背景
                    break;
                case 2:
                    top = UiBuilder.CreateImage(SpriteTool.GetSprite(StringTable.GetString172(), StringTable.GetString174()));//添加至排名背景
                    break;
                case 3:
                    top = UiBuilder.CreateImage(SpriteTool.GetSprite(StringTable.GetString172(), StringTable.GetString175()));//添加至排名背景
                    break;
                case 4:
                    top = UiBuilder.CreateImage(SpriteTool.GetSprite(StringTable.GetString172(), StringTable.GetString176()));//添加至排名背景
                    break;
                default:
                    top = UiBuilder.CreateImage(SpriteTool.GetSprite(StringTable.GetString172(), StringTable.GetString177()));//添加至排名背景
                    break;
            }
            top.transform.SetParent(playerInfo.transform, false);
            // The badge is anchored to the container's top-right corner. The offset of -670, -75
            // places it 80 from the left edge and halfway down the 150-high row.
            top.GetComponent<RectTransform>().anchorMin = new Vector2(1, 1);//设置排名背景位置
            top.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
            top.GetComponent<RectTransform>().anchoredPosition = new Vector2(-670, -75);

            // 创建显示排名的文本并设置为排名背景的子对象
            GameObject rankText = UiBuilder.CreateText(ranking.ToString(), top.GetComponent<RectTransform>().sizeDelta, 0);
            // The rank number takes the badge's own size, so it stays centred on the badge.
            rankText.transform.SetParent(top.transform, false);//设置排名背景和头像位置
            rankText.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            rankText.GetComponent<Text>().color = Color.white;
            rankText.GetComponent<Text>().fontSize = 20;
            rankText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 1);

            // 创建显示卡片图片的图像对象
            GameObject cardImage = UiBuilder.CreateImage(SpriteTool.GetSpriteBigTex(StringTable.GetString178()));
            cardImage.transform.SetParent(playerInfo.transform, false);
            cardImage.GetComponent<RectTransform>().sizeDelta = new Vector2(650, 200);//添加至排名背景大小
            // The card face is 650 by 200, and the offset of 70, -25 moves it right of the badge
            // and slightly down.
            cardImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(70, -25);

            // 为卡片图片添加点击事件
            cardImage.AddComponent<Button>().onClick.AddListener((Action)(() =>
            {
                // The lambda captures npcCard, so each card opens the info window for its own
                // character.
                g.ui.OpenUI<UINPCInfo>(UIType.NPCInfo).InitData(npcCard, false);
            }));


            // 加载并显示角色头像

            GameObject role = UiBuilder.CreateRawImage(new Vector2());
            role.transform.SetParent(cardImage.transform, false);//设置背景图片和头像位置
            role.GetComponent<RectTransform>().sizeDelta = new Vector2(120, 120);
            role.GetComponent<RectTransform>().anchoredPosition = new Vector2(-200, 30);
            RawImage roleImg = role.GetComponent<RawImage>();
            // PortraitModel.CreateTexture fills this RawImage with the character's portrait at 120
            // by 120 on the card face.
            PortraitModel.CreateTexture(npcCard, roleImg, new Vector2(0, -12.5f), 2f);

            // These defaults are shown for characters with no sect. When a sect exists, its name
            // and the post held by this unit ID replace them.
            string title = GameTool.LS(StringTable.GetString181());
            string postName = StringTable.GetString6();

            if (npcCard.data.school != null)
            {
                title = npcCard.data.school.name;//添加至职业名字
                postName = npcCard.data.school.schoolData.GetPostTypeName(npcCard.data.unitData.unitID);
            }

            // 创建显示角色名字的文本并设置为卡片图片的子对象
            GameObject playerName = UiBuilder.CreateText(npcCard.data.unitData.propertyData.GetName(), new Vector2(240, 60), 0);
            playerName.transform.SetParent(cardImage.transform, false);//设置背景图片和人名位置
            playerName.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            playerName.GetComponent<Text>().color = new Color32(46, 00, 00, 255);
            playerName.GetComponent<Text>().fontSize = 20;
            playerName.GetComponent<RectTransform>().anchoredPosition = new Vector2(-80, 50);

            // 创建显示角色等级的文本并设置为卡片图片的子对象
            GameObject level = UiBuilder.CreateText(GetGradeName(npcCard), new Vector2(240, 60), 0);
            level.transform.SetParent(cardImage.transform, false);//设置背景图片和等级位置
            level.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            level.GetComponent<Text>().color = Color.black;
            level.GetComponent<Text>().fontSize = 16;
            level.GetComponent<RectTransform>().anchoredPosition = new Vector2(-80, 10);

            // 创建显示角色评分的文本并设置为卡片图片的子对象
            int curPoint = BeautyRanking.ComputeRankScore(npcCard);
            // The text is created with a placeholder; the real wording and colour are set once
            // GetRankTitle has chosen them from the score.
            GameObject titleText = UiBuilder.CreateText(StringTable.GetString6(), new Vector2(240, 60), 0);
            titleText.transform.SetParent(cardImage.transform, false);//设置背景图片和评分位置
            titleText.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            titleText.GetComponent<Text>().fontSize = 20;
            // GetRankTitle colours titleText itself as a side effect, so it needs this object
            // before the returned wording is assigned.
            string rankTitle = GetRankTitle(curPoint, ranking, titleText, rankType, tag);
            titleText.GetComponent<Text>().text = rankTitle;
            titleText.GetComponent<RectTransform>().anchoredPosition = new Vector2(40, 50);

            string showPoint = GameTool.LS(StringTable.GetString179()) + curPoint.ToString();
            GameObject scoreText = UiBuilder.CreateText(showPoint, new Vector2(240, 60), 0);
            scoreText.transform.SetParent(cardImage.transform, false);//设置背景图片和评分数字位置
            scoreText.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            scoreText.GetComponent<Text>().color = Color.black;
            scoreText.GetComponent<Text>().fontSize = 16;
            scoreText.GetComponent<RectTransform>().anchoredPosition = new Vector2(40, 10);
            // The score also carries a UISkyTipEffect with a localized text, and a button that
            // opens the same info window as the card face.
            scoreText.gameObject.AddComponent<UISkyTipEffect>().InitData(GameTool.LS(StringTable.GetString180()), new Vector3());

            scoreText.AddComponent<Button>().onClick.AddListener((Action)(() =>
            {
                g.ui.OpenUI<UINPCInfo>(UIType.NPCInfo).InitData(npcCard, false);
            }));

			// 创建显示角色门派的文本并设置为卡片图片的子对象
			GameObject schoolText = UiBuilder.CreateText(title, new Vector2(240, 60), 0);
            schoolText.transform.SetParent(cardImage.transform, false);//设置背景图片和职业位置          
            schoolText.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            schoolText.GetComponent<Text>().color = new Color32(78, 51, 12, 255);
            schoolText.GetComponent<Text>().fontSize = 18;
            schoolText.GetComponent<RectTransform>().anchoredPosition = new Vector2(190, 50);

			// Sect and post sit in the right column at x 190. Name and grade sit on the left at x
			// -80, and title and score in the middle at x 40, each pair split at y 50 and y 10.
			GameObject postText = UiBuilder.CreateText(postName, new Vector2(240, 60), 0);
			postText.transform.SetParent(cardImage.transform, false);//设置背景图片和职位位置          
			postText.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
			postText.GetComponent<Text>().color = Color.black;
			postText.GetComponent<Text>().fontSize = 16;
			postText.GetComponent<RectTransform>().anchoredPosition = new Vector2(190, 10);

        }

		/// <summary>
		/// Tag 0 selects the official scale, and any other tag selects the consort scale. Both
		/// scales share the same override for the first card of list 100.
		/// </summary>
		private static string GetRankTitle(int curPoint, int ranking, GameObject titleText, int rankType, int tag)
        {
            if (tag == 0)
            {
				return GetOfficialTitle(curPoint, ranking, titleText, rankType);
            }

			return GetConsortTitle(curPoint, ranking, titleText, rankType);
        }

		/// <summary>
		/// Maps the score to one of five tiers with lower bounds 750, 680, 600 and 520, each tier
		/// running from its bound up to the next. For example, 690 is below 750 but at least 680,
		/// so it gets the second tier. Lower tiers get a higher blue component, from 0x0C up to
		/// 0x34 in steps of 10.
		/// </summary>
		private static string GetOfficialTitle(int curPoint, int ranking, GameObject titleText, int rankType)//职位评分计算
        {
            Color color;
            string name;

            if (curPoint >= 750)
            {
                name = GameTool.LS(StringTable.GetString182());
                color = new Color32(0x5A, 2, 0x0C, 0xFF);
            }
            else if (750 > curPoint && curPoint >= 680)
            {
                name = GameTool.LS(StringTable.GetString183());
                color = new Color32(0x5A, 2, 0x16, 0xFF);
            }
            else if (680 > curPoint && curPoint >= 600)
            {
                name = GameTool.LS(StringTable.GetString184());
                color = new Color32(0x5A, 0x02, 0x20, 0xFF);
            }
            else if (600 > curPoint && curPoint >= 520)
            {
                name = GameTool.LS(StringTable.GetString185());
                color = new Color32(0x5A, 0x02, 0x2A, 0xFF);
            }
            else
            {
                name = GameTool.LS(StringTable.GetString186());
                color = new Color32(0x5A, 0x02, 0x34, 0xFF);
            }
            // This check runs after the tiers, so the first card of list 100 gets the special
            // title and colour whatever its score.
            if (ranking == 1 && rankType == 100)
            {
                name = GameTool.LS(StringTable.GetString187());
                color = new Color32(0x5A, 0x02, 0x02, 0xFF);
            }
            // Writes the colour straight into the caller's text component; only the name is
            // returned.
            titleText.GetComponent<Text>().color = color;
            return name;
        }

		/// <summary>
		/// Uses the same five-tier layout and colours, with bounds 700, 640, 580 and 520. A score
		/// of 690 lands in the second tier here, since 640 &lt;= 690 &lt; 700, and anything below
		/// 520 gets the lowest tier.
		/// </summary>
		private static string GetConsortTitle(int curPoint, int ranking, GameObject titleText, int rankType)
        {
            Color color;
            string name;

            if (curPoint >= 700)
            {
                name = GameTool.LS(StringTable.GetString188());
                color = new Color32(0x5A, 0x02, 0x0C, 0xFF);
            }
            else if (700 > curPoint && curPoint >= 640)
            {
                name = GameTool.LS(StringTable.GetString189());
                color = new Color32(0x5A, 0x02, 0x16, 0xFF);
            }
            else if (640 > curPoint && curPoint >= 580)
            {
                name = GameTool.LS(StringTable.GetString190());
                color = new Color32(0x5A, 0x02, 0x20, 0xFF);
            }
            else if (580 > curPoint && curPoint >= 520)
            {
                name = GameTool.LS(StringTable.GetString191());
                color = new Color32(0x5A, 0x02, 0x2A, 0xFF);
            }
            else
            {
                name = GameTool.LS(StringTable.GetString192());
                color = new Color32(0x5A, 0x02, 0x34, 0xFF);
            }
            // The same override as on the official scale, but with its own special title.
            if (ranking == 1 && rankType == 100)
            {
                name = GameTool.LS(StringTable.GetString193());
                color = new Color32(0x5A, 0x02, 0x02, 0xFF);
            }
            titleText.GetComponent<Text>().color = color;
            return name;
        }

		/// <summary>
		/// Looks up the display name of the character's current grade in the role-grade config.
		/// </summary>
		private static string GetGradeName(WorldUnitBase npcCard)//等级评分计算
        {
            return g.conf.roleGrade.GetGradeName(npcCard.data.dynUnitData.curGrade);
        }
    }
}
