/*
 * When the town UI finishes opening in the main town, adds a market button if the stored toggle is
 * 0, then opens a fixed series of dramas. The button is a clone of the town's build-item template,
 * placed by the area of the player's grid. Any other town gets neither the button nor the dramas,
 * because the check returns first.
 */
using StringTables;
using UnhollowerBaseLib;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Ui
{
    class TownEntryView
    {
        public TownEntryView(EGameTypeData.OpenUIEnd _)
        {
            Logger.LogInfo(StringTable.GetString207());
            var ui = g.ui.GetUI<UITown>(UIType.Town);
            //显示在大城
            if (!ui.town.buildTownData.isMainTown) return;
            if (SettingsStore.Instance().GetToggle() == 0)
            {
                // Cloned from goBuildItem, placed next to goPosiRoot under the same parent, and
                // activated.
                var b = Object.Instantiate(ui.goBuildItem.gameObject).GetComponent<RectTransform>();
                b.SetParent(ui.goPosiRoot.transform.parent, false);
                b.gameObject.SetActive(true);
                //获取到玩家的位置 确定自己摆的位置
                b.GetComponent<RectTransform>().anchoredPosition = GetPosition(g.data.grid.GetGridData(g.world.playerUnit.data.unitData.GetPoint()).areaBaseID);
                b.GetComponentInChildren<Text>().text = GameTool.LS(StringTable.GetString208());
                // The area ID is read again at click time from pointGridData, rather than reusing
                // the one used for placement.
                b.GetComponentInChildren<Button>().onClick.AddListener((System.Action)(() => TownMarketBuilder.Open(ui.town, g.world.playerUnit.data.unitData.pointGridData.areaBaseID)));
                b.GetComponentInChildren<Image>().sprite = SpriteTool.GetSprite(StringTable.GetString172(), StringTable.GetString209());
                b.GetComponentInChildren<Image>().SetNativeSize();
            }
            OpenEnterDrama();
        }
        private Vector2 GetPosition(int areaBaseID)
        {
            // Indexed by area ID from 0 to 10: e.g. 6 gives (-305, -45), 9 and 10 give (-620,
            // -160), and 0, 3, 5 and 7 give (0, 0). An ID of 11 or below 0 is logged and returns
            // (-602.9, -602.9).
            var position = new Vector2[] { new Vector2(), new Vector2(-360, -175), new Vector2(-360, -175), new Vector2(), new Vector2(-360, -175), new Vector2(), new Vector2(-305, -45), new Vector2(), new Vector2(20, -285), new Vector2(-620, -160), new Vector2(-620, -160) };
            if (areaBaseID < 0 || areaBaseID >= position.Length)
            {
                Logger.LogInfo(StringTable.GetString210());
                return new Vector2(-602.9f, -602.9f);
            }
            return position[areaBaseID];
        }
        private void OpenEnterDrama()
        {
            //指定剧情id开启剧情
            DramaTool.OpenDrama(1150030071);
            DramaTool.OpenDrama(1150031040);
            // Uses the first entry of the female ranking list as this drama's left unit.
            DramaTool.OpenDrama(1150031070, new DramaData() { unitLeft = BeautyRanking.GetInstance().GetFemaleRankedUnits()[0] });
            DramaTool.OpenDrama(1150031180);
            DramaTool.OpenDrama(1150031220);
            DramaTool.OpenDrama(1150031400);
        }
    }
}
