/*
 * Postfix on WorldMgr.IntoWorld that logs, then refreshes BeautyRanking's female and then male
 * rankings and applies luck bonuses, skipping all three whenever g.ui.GetUI returns an open
 * UIModMain.
 */
using Game.Ui;
using HarmonyLib;
using StringTables;

namespace DALRABEX.Patch
{
    [HarmonyPatch(typeof(WorldMgr))]
    public class Patch_WorldMgr_IntoWorld
    {
        [HarmonyPostfix]
        [HarmonyPatch(nameof(WorldMgr.IntoWorld))]
        public static void IntoWorld()
        {
            Logger.LogInfo(StringTable.GetString153());

            if (g.ui.GetUI<UIModMain>(UIType.ModMain) != null)
            {
                return;
            }

            BeautyRanking.GetInstance().RefreshFemaleRankings();
            BeautyRanking.GetInstance().RefreshMaleRankings();
            LuckEventHandler.ApplyLuckBonuses();
        }
    }
}
