/*
 * Grants and removes luck effects according to BeautyRanking placement, and writes coloured
 * console log lines. ApplyLuckBonuses gives one luck id to every unit in each male grade list and
 * in the male ranked list, swaps it for another id on the top male and strips both ids from the
 * player. It then does the same for females with their own pair of ids. Afterwards it checks where
 * the player itself places, grants a player-only id, runs drama option functions and shows tips.
 * Logger prefixes each line with a timestamp and a tag.
 */
using StringTables;

namespace Game.Ui
{
    internal class LuckEventHandler
    {
        /// <summary>
        /// Does nothing at all when SettingsStore's toggle is 1. That toggle is set by a drama
        /// command handled in the OptionsFunction patch.
        /// </summary>
        internal static void ApplyLuckBonuses()
        {
            if (SettingsStore.Instance().GetToggle() == 1)
            {
                return;
            }
            // A unit found in several of these lists receives one grant per list, because each
            // loop calls CreateAction on its own.
            foreach (WorldUnitBase i in BeautyRanking.GetInstance().GetMaleGrade1To2Units())
            {
                i.CreateAction(new UnitActionLuckAdd(115010007));
            }
            foreach (WorldUnitBase i in BeautyRanking.GetInstance().GetMaleGrade3To4Units())
            {
                i.CreateAction(new UnitActionLuckAdd(115010007));
            }
            foreach (WorldUnitBase i in BeautyRanking.GetInstance().GetMaleGrade5To6Units())
            {
                i.CreateAction(new UnitActionLuckAdd(115010007));
            }
            foreach (WorldUnitBase i in BeautyRanking.GetInstance().GetMaleGrade7To8Units())
            {
                i.CreateAction(new UnitActionLuckAdd(115010007));
            }
            foreach (WorldUnitBase i in BeautyRanking.GetInstance().GetMaleGrade9To10Units())
            {
                i.CreateAction(new UnitActionLuckAdd(115010007));
            }
            foreach (WorldUnitBase i in BeautyRanking.GetInstance().GetMaleRankedUnits())
            {
                i.CreateAction(new UnitActionLuckAdd(115010007));
            }
            // Index 0 is taken as the top male; an empty male ranking has none.
            if (BeautyRanking.GetInstance().GetMaleRankedUnits().Count > 0)
            {
                // The top male already received 115010007 in the ranked-list loop above. These
                // lines must stay after the loops so that the deletion follows the grant it
                // cancels.
                BeautyRanking.GetInstance().GetMaleRankedUnits()[0].CreateAction(new UnitActionLuckAdd(115010008));
                BeautyRanking.GetInstance().GetMaleRankedUnits()[0].CreateAction(new UnitActionLuckDel(115010007));
            }
            // The player gets delete actions for both male ranking ids, whatever lists it is in.
            // The player-only ids granted further down are different ones.
            g.world.playerUnit.CreateAction(new UnitActionLuckDel(115010008));
            g.world.playerUnit.CreateAction(new UnitActionLuckDel(115010007));
            // The female pass repeats the male steps, with 115010005 for every listed unit and
            // 115010006 for the top female.
            foreach (WorldUnitBase i in BeautyRanking.GetInstance().GetFemaleGrade1To2Units())
            {
                i.CreateAction(new UnitActionLuckAdd(115010005));
            }
            foreach (WorldUnitBase i in BeautyRanking.GetInstance().GetFemaleGrade3To4Units())
            {
                i.CreateAction(new UnitActionLuckAdd(115010005));
            }
            foreach (WorldUnitBase i in BeautyRanking.GetInstance().GetFemaleGrade5To6Units())
            {
                i.CreateAction(new UnitActionLuckAdd(115010005));
            }
            foreach (WorldUnitBase i in BeautyRanking.GetInstance().GetFemaleGrade7To8Units())
            {
                i.CreateAction(new UnitActionLuckAdd(115010005));
            }
            foreach (WorldUnitBase i in BeautyRanking.GetInstance().GetFemaleGrade9To10Units())
            {
                i.CreateAction(new UnitActionLuckAdd(115010005));
            }
            foreach (WorldUnitBase i in BeautyRanking.GetInstance().GetFemaleRankedUnits())
            {
                i.CreateAction(new UnitActionLuckAdd(115010005));
            }
            // Same as the male case: an empty female ranking has no top unit.
            if (BeautyRanking.GetInstance().GetFemaleRankedUnits().Count > 0)
            {
                BeautyRanking.GetInstance().GetFemaleRankedUnits()[0].CreateAction(new UnitActionLuckAdd(115010006));
                BeautyRanking.GetInstance().GetFemaleRankedUnits()[0].CreateAction(new UnitActionLuckDel(115010005));
            }
            // After both passes, the player has had delete actions for all four ranking ids issued
            // above.
            g.world.playerUnit.CreateAction(new UnitActionLuckDel(115010006));
            g.world.playerUnit.CreateAction(new UnitActionLuckDel(115010005));
            // Only a player whose sex is Man takes this branch; every other value, not just Woman,
            // goes to the else branch.
            if (g.world.playerUnit.data.unitData.propertyData.sex == UnitSexType.Man)
            {
                // If this condition holds, the player-only part is skipped, though the bulk grants
                // above have already run. The female branch makes no such check.
                if (UnitConditionTool.Condition(StringTable.GetString65(), null))
                {
                    return;
                }
                // The top male gets 115010004, runs the GetString67 option function and sees a
                // tip. It then returns before the grade checks, so it never also receives
                // 115010003.
                if (BeautyRanking.GetInstance().IsPlayerTopMaleRank())
                {
                    Logger.LogInfo(StringTable.GetString66());
                    g.world.playerUnit.CreateAction(new UnitActionLuckAdd(115010004));
                    DramaFunctionTool.OptionsFunction(StringTable.GetString67(), null);
                    UICostItemTool.AddTipText(GameTool.LS(StringTable.GetString68()));
                    return;
                }
                // ranked becomes true if the player is in the list for its pair of grades or in
                // the male ranked list. curGrade picks the list by pairs: 1 and 2 check the 1-2
                // list, 3 and 4 check the 3-4 list, and so on up to 9 and 10. For curGrade 6, the
                // 5-6 list is checked. A grade outside 1 to 10 matches no case, which leaves only
                // the ranked-list check.
                bool ranked = false;
                switch (g.world.playerUnit.data.dynUnitData.curGrade)
                {
                    case 1:
                        if (BeautyRanking.GetInstance().ContainsPlayerMaleGrade1To2())
                        {
                            ranked = true;
                            UICostItemTool.AddTipText(GameTool.LS(StringTable.GetString69()) + StringTable.GetString70() + GameTool.LS(StringTable.GetString71()) + StringTable.GetString72());
                        }
                        break;
                    case 2:
                        if (BeautyRanking.GetInstance().ContainsPlayerMaleGrade1To2())
                        {
                            ranked = true;
                            UICostItemTool.AddTipText(GameTool.LS(StringTable.GetString69()) + StringTable.GetString70() + GameTool.LS(StringTable.GetString71()) + StringTable.GetString72());
                        }
                        break;
                    case 3:
                        if (BeautyRanking.GetInstance().ContainsPlayerMaleGrade3To4())
                        {
                            ranked = true;
                            UICostItemTool.AddTipText(GameTool.LS(StringTable.GetString69()) + StringTable.GetString70() + GameTool.LS(StringTable.GetString73()) + StringTable.GetString72());
                        }
                        break;
                    case 4:
                        if (BeautyRanking.GetInstance().ContainsPlayerMaleGrade3To4())
                        {
                            ranked = true;
                            UICostItemTool.AddTipText(GameTool.LS(StringTable.GetString69()) + StringTable.GetString70() + GameTool.LS(StringTable.GetString73()) + StringTable.GetString72());
                        }
                        break;
                    case 5:
                        if (BeautyRanking.GetInstance().ContainsPlayerMaleGrade5To6())
                        {
                            ranked = true;
                            UICostItemTool.AddTipText(GameTool.LS(StringTable.GetString69()) + StringTable.GetString70() + GameTool.LS(StringTable.GetString74()) + StringTable.GetString72());
                        }
                        break;
                    case 6:
                        if (BeautyRanking.GetInstance().ContainsPlayerMaleGrade5To6())
                        {
                            ranked = true;
                            UICostItemTool.AddTipText(GameTool.LS(StringTable.GetString69()) + StringTable.GetString70() + GameTool.LS(StringTable.GetString74()) + StringTable.GetString72());
                        }
                        break;
                    case 7:
                        if (BeautyRanking.GetInstance().ContainsPlayerMaleGrade7To8())
                        {
                            ranked = true;
                            UICostItemTool.AddTipText(GameTool.LS(StringTable.GetString69()) + StringTable.GetString70() + GameTool.LS(StringTable.GetString75()) + StringTable.GetString72());
                        }
                        break;
                    case 8:
                        if (BeautyRanking.GetInstance().ContainsPlayerMaleGrade7To8())
                        {
                            ranked = true;
                            UICostItemTool.AddTipText(GameTool.LS(StringTable.GetString69()) + StringTable.GetString70() + GameTool.LS(StringTable.GetString75()) + StringTable.GetString72());
                        }
                        break;
                    case 9:
                        if (BeautyRanking.GetInstance().ContainsPlayerMaleGrade9To10())
                        {
                            ranked = true;
                            UICostItemTool.AddTipText(GameTool.LS(StringTable.GetString69()) + StringTable.GetString70() + GameTool.LS(StringTable.GetString76()) + StringTable.GetString72());
                        }
                        break;
                    case 10:
                        if (BeautyRanking.GetInstance().ContainsPlayerMaleGrade9To10())
                        {
                            ranked = true;
                            UICostItemTool.AddTipText(GameTool.LS(StringTable.GetString69()) + StringTable.GetString70() + GameTool.LS(StringTable.GetString76()) + StringTable.GetString72());
                        }
                        break;
                }
                // This check runs whatever the grade result was. A player in both its grade list
                // and the ranked list sees two tips but is granted 115010003 only once.
                if (BeautyRanking.GetInstance().ContainsPlayerMaleRanked())
                {
                    ranked = true;
                    UICostItemTool.AddTipText(GameTool.LS(StringTable.GetString69()) + StringTable.GetString77() + GameTool.LS(StringTable.GetString78()) + StringTable.GetString72());
                }
                // The GetString79 option function runs in both outcomes. An unranked player also
                // runs the GetString67 one, the same function the top male gets.
                if (ranked)
                {
                    g.world.playerUnit.CreateAction(new UnitActionLuckAdd(115010003));
                    DramaFunctionTool.OptionsFunction(StringTable.GetString79(), null);
                    Logger.LogInfo(StringTable.GetString80());
                }
                else
                {
                    DramaFunctionTool.OptionsFunction(StringTable.GetString79(), null);
                    DramaFunctionTool.OptionsFunction(StringTable.GetString67(), null);
                }
            }
            else
            {
                // Mirrors the male branch, with its own values: 115010002 for the top female, the
                // female grade lists, 115010001 for a ranked player, and the GetString92 and
                // GetString82 option functions. Unlike the male branch, it makes no condition
                // check first.
                if (BeautyRanking.GetInstance().IsPlayerTopFemale())
                {
                    Logger.LogInfo(StringTable.GetString81());
                    g.world.playerUnit.CreateAction(new UnitActionLuckAdd(115010002));
                    DramaFunctionTool.OptionsFunction(StringTable.GetString82(), null);
                    UICostItemTool.AddTipText(GameTool.LS(StringTable.GetString83()));
                    return;
                }
                // Same grade pairing as the male switch; for example, curGrade 9 or 10 checks the
                // female 9-10 list.
                bool ranked = false;
                switch (g.world.playerUnit.data.dynUnitData.curGrade)
                {
                    case 1:
                        if (BeautyRanking.GetInstance().ContainsPlayerFemaleGrade1To2())
                        {
                            ranked = true;
                            UICostItemTool.AddTipText(GameTool.LS(StringTable.GetString69()) + StringTable.GetString84() + GameTool.LS(StringTable.GetString85()) + StringTable.GetString72());
                        }
                        break;
                    case 2:
                        if (BeautyRanking.GetInstance().ContainsPlayerFemaleGrade1To2())
                        {
                            ranked = true;
                            UICostItemTool.AddTipText(GameTool.LS(StringTable.GetString69()) + StringTable.GetString84() + GameTool.LS(StringTable.GetString85()) + StringTable.GetString72());
                        }
                        break;
                    case 3:
                        if (BeautyRanking.GetInstance().ContainsPlayerFemaleGrade3To4())
                        {
                            ranked = true;
                            UICostItemTool.AddTipText(GameTool.LS(StringTable.GetString69()) + StringTable.GetString84() + GameTool.LS(StringTable.GetString86()) + StringTable.GetString72());
                        }
                        break;
                    case 4:
                        if (BeautyRanking.GetInstance().ContainsPlayerFemaleGrade3To4())
                        {
                            ranked = true;
                            UICostItemTool.AddTipText(GameTool.LS(StringTable.GetString69()) + StringTable.GetString84() + GameTool.LS(StringTable.GetString86()) + StringTable.GetString72());
                        }
                        break;
                    case 5:
                        if (BeautyRanking.GetInstance().ContainsPlayerFemaleGrade5To6())
                        {
                            ranked = true;
                            UICostItemTool.AddTipText(GameTool.LS(StringTable.GetString69()) + StringTable.GetString84() + GameTool.LS(StringTable.GetString87()) + StringTable.GetString72());
                        }
                        break;
                    case 6:
                        if (BeautyRanking.GetInstance().ContainsPlayerFemaleGrade5To6())
                        {
                            ranked = true;
                            UICostItemTool.AddTipText(GameTool.LS(StringTable.GetString69()) + StringTable.GetString84() + GameTool.LS(StringTable.GetString87()) + StringTable.GetString72());
                        }
                        break;
                    case 7:
                        if (BeautyRanking.GetInstance().ContainsPlayerFemaleGrade7To8())
                        {
                            ranked = true;
                            UICostItemTool.AddTipText(GameTool.LS(StringTable.GetString69()) + StringTable.GetString84() + GameTool.LS(StringTable.GetString88()) + StringTable.GetString72());
                        }
                        break;
                    case 8:
                        if (BeautyRanking.GetInstance().ContainsPlayerFemaleGrade7To8())
                        {
                            ranked = true;
                            UICostItemTool.AddTipText(GameTool.LS(StringTable.GetString69()) + StringTable.GetString84() + GameTool.LS(StringTable.GetString88()) + StringTable.GetString72());
                        }
                        break;
                    case 9:
                        if (BeautyRanking.GetInstance().ContainsPlayerFemaleGrade9To10())
                        {
                            ranked = true;
                            UICostItemTool.AddTipText(GameTool.LS(StringTable.GetString69()) + StringTable.GetString84() + GameTool.LS(StringTable.GetString89()) + StringTable.GetString72());
                        }
                        break;
                    case 10:
                        if (BeautyRanking.GetInstance().ContainsPlayerFemaleGrade9To10())
                        {
                            ranked = true;
                            UICostItemTool.AddTipText(GameTool.LS(StringTable.GetString69()) + StringTable.GetString84() + GameTool.LS(StringTable.GetString89()) + StringTable.GetString72());
                        }
                        break;
                }
                if (BeautyRanking.GetInstance().ContainsPlayerFemaleRanked())
                {
                    ranked = true;
                    UICostItemTool.AddTipText(GameTool.LS(StringTable.GetString69()) + StringTable.GetString90() + GameTool.LS(StringTable.GetString91()) + StringTable.GetString72());
                }
                // As in the male branch, GetString92 runs either way and GetString82 runs only
                // when the player is not ranked.
                if (ranked)
                {
                    g.world.playerUnit.CreateAction(new UnitActionLuckAdd(115010001));
                    DramaFunctionTool.OptionsFunction(StringTable.GetString92(), null);
                    Logger.LogInfo(StringTable.GetString93());
                }
                else
                {
                    DramaFunctionTool.OptionsFunction(StringTable.GetString92(), null);
                    DramaFunctionTool.OptionsFunction(StringTable.GetString82(), null);
                }
            }
        }
    }
    /// <summary>
    /// Writes coloured text to System.Console. Its only state is one static enabled flag, shared by
    /// every caller in the program.
    /// </summary>
    internal static class Logger
    {
        /// <summary>
        /// Off by default, so LogInfo and LogWarning print nothing until SetEnabled(true) is
        /// called. LogHighlight and LogError ignore this flag.
        /// </summary>
        private static bool enabled = false;
        /// <summary>
        /// Read once, when the class is first used; WriteLogPrefix prints it at the end of every
        /// prefix.
        /// </summary>
        private static readonly string prefix = StringTable.GetString97();
        public static void SetEnabled(bool value)
        {
            Logger.enabled = value;
        }
        public static bool IsEnabled()
        {
            return Logger.enabled;
        }
        /// <summary>
        /// Always printed, in green, and then resets the colour to white so later output is not
        /// green.
        /// </summary>
        public static void LogHighlight(string message)
        {
            Logger.WriteLogPrefix();
            System.Console.ForegroundColor = System.ConsoleColor.Green;
            System.Console.WriteLine(message);
            System.Console.ForegroundColor = System.ConsoleColor.White;
        }
        /// <summary>
        /// Prints in white and leaves the colour white, so no reset follows.
        /// </summary>
        public static void LogInfo(string message)
        {
            if (!Logger.enabled)
            {
                return;
            }
            Logger.WriteLogPrefix();
            System.Console.ForegroundColor = System.ConsoleColor.White;
            System.Console.WriteLine(message);
        }
        public static void LogWarning(string message)
        {
            if (!Logger.enabled)
            {
                return;
            }
            Logger.WriteLogPrefix();
            System.Console.ForegroundColor = System.ConsoleColor.Yellow;
            System.Console.WriteLine(message);
            System.Console.ForegroundColor = System.ConsoleColor.White;
        }
        /// <summary>
        /// Prints even with logging off, so the patches' error lines reach the console even when
        /// info lines are suppressed.
        /// </summary>
        public static void LogError(string message)
        {
            Logger.WriteLogPrefix();
            System.Console.ForegroundColor = System.ConsoleColor.Red;
            System.Console.WriteLine(message);
            System.Console.ForegroundColor = System.ConsoleColor.White;
        }
        /// <summary>
        /// Writes the four parts of a prefix without a line break: the GetString94 value in white,
        /// the time formatted with GetString95 in green, the GetString96 value in white and the
        /// stored prefix in cyan. It ends with the colour still cyan. Each log method therefore
        /// sets its own colour before writing the message, and calling this method alone leaves
        /// later console output cyan.
        /// </summary>
        public static void WriteLogPrefix()
        {
            System.Console.ForegroundColor = System.ConsoleColor.White;
            System.Console.Write(StringTable.GetString94());
            System.Console.ForegroundColor = System.ConsoleColor.Green;
            // DateTime.Now is local time, so the stamp follows the machine's time zone.
            System.Console.Write(System.DateTime.Now.ToString(StringTable.GetString95()));
            System.Console.ForegroundColor = System.ConsoleColor.White;
            System.Console.Write(StringTable.GetString96());
            System.Console.ForegroundColor = System.ConsoleColor.Cyan;
            System.Console.Write(Logger.prefix);
        }
    }
}
