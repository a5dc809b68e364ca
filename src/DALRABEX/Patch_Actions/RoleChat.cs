/*
 * Runs after UnitActionRoleChat.AddIntimEnd and writes one info line, which appears only while
 * Logger is enabled.
 */
using Game.Ui;
using HarmonyLib;
using StringTables;

namespace DALRABEX.Patch_Actions
{
    [HarmonyPatch(typeof(UnitActionRoleChat))]
    public class RoleChat
    {
        [HarmonyPostfix]
        [HarmonyPatch("AddIntimEnd")]
        public static void AddIntimEnd(UnitActionRoleChat __instance)
        {
            Logger.LogInfo(StringTable.GetString98());
        }
    }
}
