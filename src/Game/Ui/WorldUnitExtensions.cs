/*
 * Reads and writes one int per unit in its objData under SettingsStore.ObjectKey.
 */
namespace Game.Ui
{
    static class WorldUnitExtensions
    {
        internal static void SetUnitValue(this WorldUnitBase unit, int value) => unit.data.unitData.objData.SetString(SettingsStore.ObjectKey, value);

        internal static int GetUnitValue(this WorldUnitBase unit) => unit.data.unitData.objData.GetInt(SettingsStore.ObjectKey);
    }
}
