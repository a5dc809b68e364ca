/*
 * Rewrites a unit condition's text before the game evaluates it, as a Harmony prefix on
 * UnitCondition.Condition. Each '|'-separated token that contains the marker from
 * StringTable.GetString100() is split on '_' and sent, by its second piece, to one of four ranking
 * checks. The token is then replaced with GetString142() when the check passes or GetString143()
 * when it fails. Every check picks a unit, then a female or male group from BeautyRanking, and
 * ends with a flag piece that keeps or inverts the answer. The prefix always returns true, so the
 * original Condition method then runs on the rewritten string.
 */
using Game.Ui;
using HarmonyLib;
using StringTables;

namespace DALRABEX.Patch
{
    [HarmonyPatch(typeof(UnitCondition), "Condition")]
    public class Patch_UnitCondition_Condition
    {
        /// <summary>
        /// Changes __instance.condition in place, so the substituted text stays on this instance;
        /// returning true lets Harmony run the original method afterwards.
        /// </summary>
        public static bool Prefix(ref UnitCondition __instance)
        {
            // Conditions equal to GetString99(), null or empty are left untouched; string ==
            // accepts null, so the order of the two tests does not matter.
            if (__instance.condition == StringTable.GetString99() || string.IsNullOrEmpty(__instance.condition))
            {
                return true;
            }

            string jsbPrefix = StringTable.GetString100();
            if (__instance.condition.Contains(jsbPrefix))
            {
                // Only tokens containing the marker are replaced. With three tokens where only the
                // second carries the marker, the first and third keep their text and the second
                // becomes the pass or fail string.
                string[] words = __instance.condition.Split('|');

                for (int i = 0; i < words.Length; i++)
                {
                    if (words[i].Contains(jsbPrefix))
                    {
                        if (CheckJsbUnitCondition(__instance, words[i]))
                        {
                            words[i] = StringTable.GetString142();
                        }
                        else
                        {
                            words[i] = StringTable.GetString143();
                        }
                    }
                }

                // Rejoins the tokens in their original order, using the separator from
                // GetString102().
                __instance.condition = string.Join(StringTable.GetString102(), words);
            }

            return true;
        }

        /// <summary>
        /// Dispatches on parts[1], the second '_' piece, so the token needs at least two pieces. An
        /// unrecognized type is logged and counts as false, which the caller turns into
        /// GetString143().
        /// </summary>
        private static bool CheckJsbUnitCondition(UnitCondition unitCondition, string conditionString)
        {
            Logger.LogInfo(StringTable.GetString144() + conditionString);
            var parts = conditionString.Split('_');
            var result = false;
            var conditionType = parts[1];
            if (conditionType == StringTable.GetString145())
            {
                result = CheckJsbInAnyGroup(unitCondition, conditionString, parts);
            }
            else if (conditionType == StringTable.GetString146())
            {
                result = CheckJsbBeautyLevel(unitCondition, conditionString, parts);
            }
            else if (conditionType == StringTable.GetString147())
            {
                result = CheckJsbTopRank(unitCondition, conditionString, parts);
            }
            else if (conditionType == StringTable.GetString148())
            {
                result = CheckJsbAtRank(unitCondition, conditionString, parts);
            }
            else
            {
                Logger.LogError(StringTable.GetString149() + conditionString);
            }

            return result;
        }

        /// <summary>
        /// Expects five '_' pieces: parts[2] names the unit, parts[3] the group and parts[4] the
        /// flag. For the unit, GetString99() means the player, GetString116() data.unitB and
        /// GetString117() data.unitC. For the group, GetString99() means female and GetString116()
        /// male. An unknown or null unit returns false at once, whatever the flag.
        /// </summary>
        private static bool CheckJsbInAnyGroup(UnitCondition unitCondition, string conditionString, string[] parts)
        {
            WorldUnitBase jsbCheckObj;
            if (parts[2] == StringTable.GetString99())
            {
                jsbCheckObj = g.world.playerUnit;
            }
            else if (parts[2] == StringTable.GetString116())
            {
                jsbCheckObj = unitCondition.data.unitB;
            }
            else if (parts[2] == StringTable.GetString117())
            {
                jsbCheckObj = unitCondition.data.unitC;
            }
            else
            {
                Logger.LogError(StringTable.GetString150() + conditionString + StringTable.GetString151() + parts[2]);
                return false;
            }

            if (jsbCheckObj == null)
            {
                Logger.LogError(StringTable.GetString150() + conditionString + StringTable.GetString152() + parts[2]);
                return false;
            }

            var result = false;
            // This variant passes no level, unlike the other three checks.
            if (parts[3] == StringTable.GetString99())
            {
                result = BeautyRanking.GetInstance().ContainsTargetInFemaleGroups(jsbCheckObj);
            }
            else if (parts[3] == StringTable.GetString116())
            {
                result = BeautyRanking.GetInstance().ContainsTargetInMaleGroups(jsbCheckObj);
            }
            else
            { 
                // An unknown group piece is logged but does not return early, so result stays
                // false and the flag below still applies to it.
                Logger.LogError(StringTable.GetString150() + conditionString + StringTable.GetString151() + parts[3]);
            }

            // Only a flag equal to GetString116() keeps result; any other flag inverts it. For
            // example, a member with flag GetString116() yields true, and the same member with any
            // other flag yields false.
            if (parts[4] == StringTable.GetString116())
            {
                return result;
            }
            else
            {
                return !result;
            }
        }

        /// <summary>
        /// Uses the same unit and group lookup as CheckJsbInAnyGroup, with the level in parts[4]
        /// and the flag moved to parts[5], so six pieces are needed.
        /// </summary>
        private static bool CheckJsbBeautyLevel(UnitCondition unitCondition, string conditionString, string[] parts)
        {
            WorldUnitBase jsbCheckObj;
            if (parts[2] == StringTable.GetString99())
            {
                jsbCheckObj = g.world.playerUnit;
            }
            else if (parts[2] == StringTable.GetString116())
            {
                jsbCheckObj = unitCondition.data.unitB;
            }
            else if (parts[2] == StringTable.GetString117())
            {
                jsbCheckObj = unitCondition.data.unitC;
            }
            else
            {
                Logger.LogError(StringTable.GetString150() + conditionString + StringTable.GetString151() + parts[2]);
                return false;
            }
            
            if (jsbCheckObj == null)
            {
                Logger.LogError(StringTable.GetString150() + conditionString + StringTable.GetString152() + parts[2]);
                return false;
            }

            var result = false;
            // int.Parse runs before the group is chosen, so a non-integer level throws a
            // FormatException even when the group piece is unknown. Example: a fifth piece of 3
            // with group GetString116() calls ContainsTargetInMaleGroup(unit, 3).
            var level = int.Parse(parts[4]);
            if (parts[3] == StringTable.GetString99())
            {
                result = BeautyRanking.GetInstance().ContainsTargetInFemaleGroup(jsbCheckObj, level);
            }
            else if (parts[3] == StringTable.GetString116())
            {
                result = BeautyRanking.GetInstance().ContainsTargetInMaleGroup(jsbCheckObj, level);
            }
            else
            {
                Logger.LogError(StringTable.GetString150() + conditionString + StringTable.GetString151() + parts[3]);
            }

            if (parts[5] == StringTable.GetString116())
            {
                return result;
            }
            else
            {
                return !result;
            }
        }

        /// <summary>
        /// Has the same layout as CheckJsbBeautyLevel (level in parts[4], flag in parts[5]), but
        /// asks IsTargetTop for the chosen group instead of membership.
        /// </summary>
        private static bool CheckJsbTopRank(UnitCondition unitCondition, string conditionString, string[] parts)
        {
            WorldUnitBase jsbCheckObj;
            if (parts[2] == StringTable.GetString99())
            {
                jsbCheckObj = g.world.playerUnit;
            }
            else if (parts[2] == StringTable.GetString116())
            {
                jsbCheckObj = unitCondition.data.unitB;
            }
            else if (parts[2] == StringTable.GetString117())
            {
                jsbCheckObj = unitCondition.data.unitC;
            }
            else
            {
                Logger.LogError(StringTable.GetString150() + conditionString + StringTable.GetString151() + parts[2]);
                return false;
            }

            if (jsbCheckObj == null)
            {
                Logger.LogError(StringTable.GetString150() + conditionString + StringTable.GetString152() + parts[2]);
                return false;
            }

            var result = false;
            var level = int.Parse(parts[4]);
            if (parts[3] == StringTable.GetString99())
            {
                result = BeautyRanking.GetInstance().IsTargetTopInFemaleGroup(jsbCheckObj, level);
            }
            else if (parts[3] == StringTable.GetString116())
            {
                result = BeautyRanking.GetInstance().IsTargetTopInMaleGroup(jsbCheckObj, level);
            }
            else
            {
                Logger.LogError(StringTable.GetString150() + conditionString + StringTable.GetString151() + parts[3]);
            }

            if (parts[5] == StringTable.GetString116())
            {
                return result;
            }
            else
            {
                return !result;
            }
        }

        /// <summary>
        /// Needs seven pieces: level in parts[4], place in parts[5] and the flag in parts[6]. Both
        /// numbers are parsed with int.Parse before the group is chosen.
        /// </summary>
        private static bool CheckJsbAtRank(UnitCondition unitCondition, string conditionString, string[] parts)
        {
            WorldUnitBase jsbCheckObj;
            if (parts[2] == StringTable.GetString99())
            {
                jsbCheckObj = g.world.playerUnit;
            }
            else if (parts[2] == StringTable.GetString116())
            {
                jsbCheckObj = unitCondition.data.unitB;
            }
            else if (parts[2] == StringTable.GetString117())
            {
                jsbCheckObj = unitCondition.data.unitC;
            }
            else
            {
                Logger.LogError(StringTable.GetString150() + conditionString + StringTable.GetString151() + parts[2]);
                return false;
            }

            if (jsbCheckObj == null)
            {
                Logger.LogError(StringTable.GetString150() + conditionString + StringTable.GetString152() + parts[2]);
                return false;
            }

            var result = false;
            var level = int.Parse(parts[4]);
            var place = int.Parse(parts[5]);
            if (parts[3] == StringTable.GetString99())
            {
                result = BeautyRanking.GetInstance().IsTargetAtRankInFemaleGroup(jsbCheckObj, level, place);
            }
            else if (parts[3] == StringTable.GetString116())
            {
                result = BeautyRanking.GetInstance().IsTargetAtRankInMaleGroup(jsbCheckObj, level, place);
            }
            else
            {
                Logger.LogError(StringTable.GetString150() + conditionString + StringTable.GetString151() + parts[3]);
            }

            // As in the other checks, only a flag equal to GetString116() returns result
            // unchanged; with any other flag this returns true exactly when the IsTargetAtRank
            // call returned false.
            if (parts[6] == StringTable.GetString116())
            {
                return result;
            }
            else
            {
                return !result;
            }
        }
    }
}
