/*
 * Runs after UnitActionRoleChat.OnEndCall. For a chat that is not a repeat and whose
 * roleToUnitType is 1 or 2, it changes how the chatting npc regards the player by 60. A friend
 * dialog adds intimacy whenever the player is a man or a woman. An ordinary dialog adds intimacy
 * when player and npc are of opposite sexes, and hate when they share one. Every change goes to
 * npcUnit's relation data for the player's unitID; toUnit appears only in the log.
 */
using Game.Ui;
using HarmonyLib;
using Il2CppSystem.Text;
using StringTables;

namespace DALRABEX.Patch
{
    // 角色聊聊，成功则可以增加好感度
    [HarmonyPatch(typeof(UnitActionRoleChat))]
    public class Patch_UnitActionRoleChat
    {
        [HarmonyPostfix]
        [HarmonyPatch("OnEndCall")]
        public static void OnEndCall(UnitActionRoleChat __instance)
        {
            Logger.LogInfo(StringTable.GetString128());
            // 倘若为重复，则返回。
            if (__instance.isRepetChat)
            {
                return;
            }
            WorldUnitBase npcUnit = __instance.npcUnit; // 聊聊npc
            WorldUnitBase toUnit = __instance.toUnit; // 被聊聊npc
            // Both units are read here, before the type check, for every chat that is not a
            // repeat.
            Logger.LogInfo(StringTable.GetString129() + npcUnit.data.unitData.propertyData.GetName());
            Logger.LogInfo(StringTable.GetString130() + toUnit.data.unitData.propertyData.GetName());
            // 倘若聊聊类型为男女，可以增加好感度的谈话。
            if (__instance.roleToUnitType == 1 || __instance.roleToUnitType == 2)
            {
                Logger.LogInfo(StringTable.GetString131());
                // The change is skipped only when both conditions hold; if either one fails, the
                // chat goes on to the relation change.
                if (UnitConditionTool.Condition(StringTable.GetString132(), null) && UnitConditionTool.Condition(StringTable.GetString133(), null))
                {
                    return;
                }
                // Each change passes 60f and 0 together with a localized reason text that differs
                // by branch. A player whose sex is neither man nor woman changes nothing.
                if (__instance.isFirendDialog)
                {
                    Logger.LogInfo(StringTable.GetString134());
                    if (g.world.playerUnit.data.unitData.propertyData.sex == UnitSexType.Man)
                    {
                        npcUnit.data.unitData.relationData.AddIntim(g.world.playerUnit.data.unitData.unitID, 60f, 0, GameTool.LS(StringTable.GetString135()));
                    }
                    else if (g.world.playerUnit.data.unitData.propertyData.sex == UnitSexType.Woman)
                    {
                        npcUnit.data.unitData.relationData.AddIntim(g.world.playerUnit.data.unitData.unitID, 60f, 0, GameTool.LS(StringTable.GetString136()));
                    }
                }
                else // 一般对话
                {
                    Logger.LogInfo(StringTable.GetString137());
                    // For example, a male player chatting with a male npc gets 60 hate, and with a
                    // female npc gets 60 intimacy; an npc of any other sex gets neither.
                    if (g.world.playerUnit.data.unitData.propertyData.sex == UnitSexType.Man)
                    {
                        if (npcUnit.data.unitData.propertyData.sex == UnitSexType.Man)
                        {
                            npcUnit.data.unitData.relationData.AddHate(g.world.playerUnit.data.unitData.unitID, 60f, 0, GameTool.LS(StringTable.GetString138()));
                        }
                        else if (npcUnit.data.unitData.propertyData.sex == UnitSexType.Woman)
                        {
                            npcUnit.data.unitData.relationData.AddIntim(g.world.playerUnit.data.unitData.unitID, 60f, 0, GameTool.LS(StringTable.GetString139()));
                        }
                    }
                    else if (g.world.playerUnit.data.unitData.propertyData.sex == UnitSexType.Woman)
                    {
                        if (npcUnit.data.unitData.propertyData.sex == UnitSexType.Man)
                        {
                            npcUnit.data.unitData.relationData.AddIntim(g.world.playerUnit.data.unitData.unitID, 60f, 0, GameTool.LS(StringTable.GetString140()));
                        }
                        else if (npcUnit.data.unitData.propertyData.sex == UnitSexType.Woman)
                        {
                            npcUnit.data.unitData.relationData.AddHate(g.world.playerUnit.data.unitData.unitID, 60f, 0, GameTool.LS(StringTable.GetString141()));
                        }
                    }
                }
            }
        }
    }
}
