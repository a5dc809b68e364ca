/*
 * Adds a Harmony prefix to DataMgr's SaveData whose body does nothing.
 */
using HarmonyLib;

namespace DALRABEX.Patch
{
    [HarmonyPatch(typeof(DataMgr), "SaveData")]
    public class Patch_DataMgr_SaveData
    {
        public static void Prefix(DataMgr __instance)
        {

        }
    }
}
