/*
 * Intercepts DramaFunction.OptionsFunction with a Harmony prefix that acts directly on the
 * commands it recognises. The function text is split on '|' into commands, and each command is
 * split on '_' into fields. A command whose first field matches a marker string goes to
 * HandleCommand, which dispatches on the second field. Handled commands spawn battle units around
 * the player, open dramas for units taken from BeautyRanking, store settings in SettingsStore,
 * open rank views or set a value on a unit. Unhandled commands are joined back into function, so
 * the original method runs on them alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Game.Ui;
using HarmonyLib;
using Il2CppSystem;
using StringTables;

namespace DALRABEX.Patch
{
    [HarmonyPatch(typeof(DramaFunction))]
    public class Patch_DramaFunction_OptionsFunction
    {
        /// <summary>
        /// Returns true only when some commands are left over for the original method. Returning
        /// false skips that method, so input made only of recognised commands never reaches it.
        /// Handled commands run in the order they appear.
        /// </summary>
        [HarmonyPrefix]
        [HarmonyPatch("OptionsFunction")]
        public static bool OptionsFunction(DramaFunction __instance, ref string function, DramaFunctionData functionData)
        {
            // An empty function, or one equal to the GetString99 value, does nothing and also
            // blocks the original method.
            if (string.IsNullOrEmpty(function) || function == StringTable.GetString99())
            {
                return false;
            }
            // The drama data is stored on the instance before any command runs, because the spawn
            // and unit-value handlers read unitLeft and unitRight from dramaFunction.data. A null
            // functionData is replaced by a fresh DramaFunctionData so that data is never null.
            __instance._data = functionData;
            if (__instance.data == null)
            {
                __instance._data = new DramaFunctionData();
            }
            // For example, "A_B_3|C" gives the commands "A_B_3" and "C". The first has the fields
            // A, B and 3, and it is handled only if A equals the GetString100 value.
            string[] commands = function.Split('|');
            List<string> remaining = new List<string>();
            for (int i = 0; i < commands.Length; i++)
            {
                // Split always returns at least one element, so parts[0] exists even for an empty
                // command between two '|' characters.
                string[] parts = commands[i].Split('_');
                if (parts[0] == StringTable.GetString100())
                {
                    Logger.LogInfo(StringTable.GetString101() + commands[i]);
                    HandleCommand(__instance, commands[i], parts);
                }
                else
                {
                    // Unhandled commands keep their original order.
                    remaining.Add(commands[i]);
                }
            }
            if (remaining.Count > 0)
            {
                // function is a ref parameter, so the original method receives only the unhandled
                // commands, rejoined with the GetString102 separator.
                function = string.Join(StringTable.GetString102(), remaining);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Chooses the action from parts[1], so every handled command needs at least two fields;
        /// with fewer, the index throws out of the prefix. Only the three drama openers and the
        /// unit-value branch catch every exception thrown by their own work.
        /// </summary>
        private static void HandleCommand(DramaFunction dramaFunction, string command, string[] parts)
        {
            string commandType = parts[1];
            if (commandType == StringTable.GetString107())
            {
                // The argument 10 is passed as it stands. A null from either getter spawns no
                // unit for it.
                WorldUnitBase firstUnit = BeautyRanking.GetInstance().GetFemaleFeaturedUnit(10);
                WorldUnitBase secondUnit = BeautyRanking.GetInstance().GetFemaleSecondFeaturedUnit(10);
                float x = SceneType.battle.battleMap.playerUnitCtrl.move.lastPosi.x;
                float y = SceneType.battle.battleMap.playerUnitCtrl.move.lastPosi.y;
                // Both units stand 7 to the right of the player's last position, one 2 below it
                // and one 2 above it. With the player at (10, 5) they land at (17, 3) and (17, 7).
                UnityEngine.Vector2 firstPosition = new UnityEngine.Vector2(x + 7f, y - 2f);
                UnityEngine.Vector2 secondPosition = new UnityEngine.Vector2(x + 7f, y + 2f);
                if (firstUnit != null)
                {
                    SceneType.battle.unit.CreateUnitHuman<UnitCtrlHumanNPC>(firstUnit.data, (UnitType)3, null, null, null).move.SetPosition(firstPosition);
                }
                if (secondUnit != null)
                {
                    SceneType.battle.unit.CreateUnitHuman<UnitCtrlHumanNPC>(secondUnit.data, (UnitType)3, null, null, null).move.SetPosition(secondPosition);
                }
            }
            else if (commandType == StringTable.GetString108())
            {
                // Uses the left unit of the drama data set in the prefix; parts[2] chooses its
                // type and where it stands.
                SpawnBattleUnit(parts, dramaFunction.data.unitLeft);
            }
            else if (commandType == StringTable.GetString111())
            {
                OpenRightUnitDrama(command, parts);
            }
            else if (commandType == StringTable.GetString110())
            {
                // More than six fields selects the two-unit form, which reads up to parts[9]; six
                // or fewer selects the left-unit form, which reads up to parts[5]. A command with
                // seven to nine fields therefore takes the two-unit path and ends in that method's
                // catch.
                if (parts.Length > 6)
                {
                    OpenTwoUnitDrama(command, parts);
                }
                else
                {
                    OpenLeftUnitDrama(command, parts);
                }
            }
            else if (commandType == StringTable.GetString105())
            {
                // parts[2] is parsed with no guard here, so a missing or non-numeric value throws
                // out of the prefix before SetToggle runs. The mode branch below behaves the same
                // way.
                int toggle = int.Parse(parts[2]);
                SettingsStore.Instance().SetToggle(toggle);
            }
            else if (commandType == StringTable.GetString106())
            {
                int mode = int.Parse(parts[2]);
                SettingsStore.Instance().SetMode(mode);
            }
            else if (commandType == StringTable.GetString104())
            {
                // The page defaults to 1. If parts[2] is missing or is not a number, a tip and an
                // error line are shown and the view still opens at page 1.
                int page = 1;
                try
                {
                    page = int.Parse(parts[2]);
                }
                catch
                {
                    UITipItem.AddTip(StringTable.GetString113() + command + StringTable.GetString114(), 1.5f);
                    Logger.LogError(StringTable.GetString113() + command + StringTable.GetString114());
                }
                TownFightRankView.Instance().Open(page);
            }
            else if (commandType == StringTable.GetString103())
            {
                // Same page rule as the branch above, but this one opens TownFightRankPanel.
                int page = 1;
                try
                {
                    page = int.Parse(parts[2]);
                }
                catch
                {
                    UITipItem.AddTip(StringTable.GetString113() + command + StringTable.GetString114(), 1.5f);
                    Logger.LogError(StringTable.GetString113() + command + StringTable.GetString114());
                }
                TownFightRankPanel.Instance().Open(page);
            }
            else if (commandType == StringTable.GetString112())
            {
                ApplyUnitValue(dramaFunction, command, parts);
            }
            else if (commandType == StringTable.GetString109())
            {
                // Same spawning as the unitLeft branch, applied to the right unit of the drama
                // data.
                SpawnBattleUnit(parts, dramaFunction.data.unitRight);
            }
            else
            {
                // An unknown command type is only logged. It still counts as handled and is not
                // passed on to the original method.
                Logger.LogError(StringTable.GetString115() + command);
            }
        }

        /// <summary>
        /// Places one unit around the player's last position, with parts[2] choosing both its
        /// UnitType value and its spot. The GetString116 value gives type 1 on the left, 117 gives
        /// type 2 on the left, 118 gives type 3 on the right, 119 gives type 4 at the upper right
        /// and 120 gives type 5 on the left. With the player at (0, 0) the spots are (-5, 0), (5,
        /// 0) and (5, 2). Any other value is logged with the first three fields and spawns nothing.
        /// </summary>
        private static void SpawnBattleUnit(string[] parts, WorldUnitBase unit)
        {
            float x = SceneType.battle.battleMap.playerUnitCtrl.move.lastPosi.x;
            float y = SceneType.battle.battleMap.playerUnitCtrl.move.lastPosi.y;
            UnityEngine.Vector2 leftPosition = new UnityEngine.Vector2(x - 5f, y);
            UnityEngine.Vector2 rightPosition = new UnityEngine.Vector2(x + 5f, y);
            UnityEngine.Vector2 upperRightPosition = new UnityEngine.Vector2(x + 5f, y + 2f);
            string kind = parts[2];
            if (kind != StringTable.GetString116())
            {
                if (kind == StringTable.GetString117())
                {
                    SceneType.battle.unit.CreateUnitHuman<UnitCtrlHumanNPC>(unit.data, (UnitType)2, null, null, null).move.SetPosition(leftPosition);
                }
                else if (kind == StringTable.GetString118())
                {
                    SceneType.battle.unit.CreateUnitHuman<UnitCtrlHumanNPC>(unit.data, (UnitType)3, null, null, null).move.SetPosition(rightPosition);
                }
                else if (kind == StringTable.GetString119())
                {
                    SceneType.battle.unit.CreateUnitHuman<UnitCtrlHumanNPC>(unit.data, (UnitType)4, null, null, null).move.SetPosition(upperRightPosition);
                }
                else if (kind == StringTable.GetString120())
                {
                    SceneType.battle.unit.CreateUnitHuman<UnitCtrlHumanNPC>(unit.data, (UnitType)5, null, null, null).move.SetPosition(leftPosition);
                }
                else
                {
                    Logger.LogError(StringTable.GetString121() + parts[0] + StringTable.GetString122() + parts[1] + StringTable.GetString122() + parts[2]);
                }
            }
            else
            {
                SceneType.battle.unit.CreateUnitHuman<UnitCtrlHumanNPC>(unit.data, (UnitType)1, null, null, null).move.SetPosition(leftPosition);
            }
        }
        /// <summary>
        /// Opens one drama with two units from BeautyRanking, so at least ten fields are needed.
        /// The left rank triple is in fields 2 to 4, the right triple is in fields 6 to 8 and the
        /// drama id is in field 9. For example, with 1, 2, 3 in fields 2 to 4, 4, 5, 6 in fields 6
        /// to 8 and 900 in field 9, it opens drama 900 with GetUnitAtRank(1, 2, 3) on the left and
        /// GetUnitAtRank(4, 5, 6) on the right.
        /// </summary>
        private static void OpenTwoUnitDrama(string command, string[] parts)
        {
            try
            {
                int leftFirst = int.Parse(parts[2]);
                int rightFirst = int.Parse(parts[6]);
                int leftSecond = int.Parse(parts[3]);
                int rightSecond = int.Parse(parts[7]);
                int leftThird = int.Parse(parts[4]);
                int rightThird = int.Parse(parts[8]);
                int dramaID = int.Parse(parts[9]);
                WorldUnitBase leftUnit = BeautyRanking.GetInstance().GetUnitAtRank(leftFirst, leftSecond, leftThird);
                WorldUnitBase rightUnit = BeautyRanking.GetInstance().GetUnitAtRank(rightFirst, rightSecond, rightThird);
                // The left unit is checked first, so when both ranks are empty only the
                // left-missing message appears. In either case no drama opens.
                if (leftUnit == null)
                {
                    UITipItem.AddTip(StringTable.GetString113() + command + StringTable.GetString123(), 1.5f);
                    Logger.LogError(StringTable.GetString113() + command + StringTable.GetString123());
                    return;
                }
                if (rightUnit == null)
                {
                    UITipItem.AddTip(StringTable.GetString113() + command + StringTable.GetString124(), 1.5f);
                    Logger.LogError(StringTable.GetString113() + command + StringTable.GetString124());
                    return;
                }
                DramaData data = new DramaData
                {
                    unitLeft = leftUnit,
                    unitRight = rightUnit
                };
                DramaTool.OpenDrama(dramaID, data);
            }
            catch (System.Exception ex)
            {
                // Catches parse failures, too few fields, and anything thrown by the ranking
                // lookup or by OpenDrama. The tip shows the command, while the log line also
                // carries the exception message.
                UITipItem.AddTip(StringTable.GetString113() + command + StringTable.GetString125(), 1.5f);
                Logger.LogError(StringTable.GetString113() + command + StringTable.GetString126() + ex.Message);
            }
        }
        /// <summary>
        /// Single-unit form: fields 2 to 4 give the rank triple and field 5 gives the drama id, and
        /// the unit goes into unitLeft only. A missing unit shows the same left-missing message as
        /// the two-unit form.
        /// </summary>
        private static void OpenLeftUnitDrama(string command, string[] parts)
        {
            try
            {
                int first = int.Parse(parts[2]);
                int second = int.Parse(parts[3]);
                int third = int.Parse(parts[4]);
                int dramaID = int.Parse(parts[5]);
                WorldUnitBase unit = BeautyRanking.GetInstance().GetUnitAtRank(first, second, third);
                if (unit == null)
                {
                    UITipItem.AddTip(StringTable.GetString113() + command + StringTable.GetString123(), 1.5f);
                    Logger.LogError(StringTable.GetString113() + command + StringTable.GetString123());
                    return;
                }
                DramaData data = new DramaData
                {
                    unitLeft = unit
                };
                DramaTool.OpenDrama(dramaID, data);
            }
            catch (System.Exception ex)
            {
                UITipItem.AddTip(StringTable.GetString113() + command + StringTable.GetString125(), 1.5f);
                Logger.LogError(StringTable.GetString113() + command + StringTable.GetString126() + ex.Message);
            }
        }
        /// <summary>
        /// Same field layout as the left form, but the unit goes into unitRight. A missing unit
        /// shows the right-missing message used by the two-unit form.
        /// </summary>
        private static void OpenRightUnitDrama(string command, string[] parts)
        {
            try
            {
                int first = int.Parse(parts[2]);
                int second = int.Parse(parts[3]);
                int third = int.Parse(parts[4]);
                int dramaID = int.Parse(parts[5]);
                WorldUnitBase unit = BeautyRanking.GetInstance().GetUnitAtRank(first, second, third);
                if (unit == null)
                {
                    UITipItem.AddTip(StringTable.GetString113() + command + StringTable.GetString124(), 1.5f);
                    Logger.LogError(StringTable.GetString113() + command + StringTable.GetString124());
                    return;
                }
                DramaData data = new DramaData
                {
                    unitRight = unit
                };
                DramaTool.OpenDrama(dramaID, data);
            }
            catch (System.Exception ex)
            {
                UITipItem.AddTip(StringTable.GetString113() + command + StringTable.GetString125(), 1.5f);
                Logger.LogError(StringTable.GetString113() + command + StringTable.GetString126() + ex.Message);
            }
        }
        /// <summary>
        /// Sets a value on one unit chosen by parts[2]: the GetString99 value picks the player, the
        /// GetString116 value picks the drama's left unit and the GetString117 value picks its
        /// right unit. These strings mean other things elsewhere in this class; for example,
        /// GetString99 blocks the whole prefix when it is the entire function text.
        /// </summary>
        private static void ApplyUnitValue(DramaFunction dramaFunction, string command, string[] parts)
        {
            try
            {
                WorldUnitBase worldUnitBase = null;
                if (parts[2] == StringTable.GetString99())
                {
                    worldUnitBase = g.world.playerUnit;
                }
                else if (parts[2] == StringTable.GetString116())
                {
                    worldUnitBase = dramaFunction.data.unitLeft;
                }
                else if (parts[2] == StringTable.GetString117())
                {
                    worldUnitBase = dramaFunction.data.unitRight;
                }

                // An unknown selector, or a drama slot that holds no unit, leaves the unit null.
                // Then only a tip and an error naming the selector appear, and parts[3] is never
                // read.
                if (worldUnitBase == null)
                {
                    UITipItem.AddTip(StringTable.GetString113() + command + StringTable.GetString127() + parts[2], 1.5f);
                    Logger.LogError(StringTable.GetString113() + command + StringTable.GetString127() + parts[2]);
                }
                else
                {
                    // The value is parsed only after a unit is found; a bad number falls into the
                    // catch below.
                    int value = int.Parse(parts[3]);
                    WorldUnitExtensions.SetUnitValue(worldUnitBase, value);
                }
            }
            catch (System.Exception ex)
            {
                UITipItem.AddTip(StringTable.GetString113() + command + StringTable.GetString125(), 1.5f);
                Logger.LogError(StringTable.GetString113() + command + StringTable.GetString126() + ex.Message);
            }
        }
    }
}
