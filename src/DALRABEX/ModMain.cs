/*
 * Sets up and tears down the mod. Init applies Harmony patches from this assembly, starts a
 * repeating frame timer and subscribes three game-event handlers. Destroy stops that timer and
 * unsubscribes the same delegate instances, which are kept in fields. The UI-open handler creates
 * a view object when the Town, NPCInfo or Login UI opens. World-run start sets a settings toggle
 * from two conditions, and world-run end refreshes rankings, applies luck bonuses and opens three
 * dramas featuring ranked units. Destroy reads fields that Init assigns, so Init must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnhollowerRuntimeLib;
using System;
using HarmonyLib;
using MelonLoader;
using UnhollowerBaseLib;
using System.Reflection;
using Game.Ui;
using StringTables;

namespace DALRABEX
{
    /// <summary>
    ///     模组主类
    /// </summary>
    public class ModMain
    {
        /// <summary>
        ///     加载Mod
        /// </summary>
        public void Init()
        {
            Game.Ui.Logger.LogHighlight(StringTable.GetString24());

            Game.Ui.Logger.LogHighlight(StringTable.GetString25());

            //Patch自动修改实例化对象类型的补丁
            if (harmony != null)
            {
                // harmony is static, so it outlives any single ModMain. If Init runs again, the
                // earlier patches are removed before repatching, so no patch is applied twice.
                harmony.UnpatchSelf();
                harmony = null;
            }
            // Always true at this point, because the block above nulls any existing instance, so a
            // new Harmony is created on every Init.
            if (harmony == null)
            {
                harmony = new Harmony(StringTable.GetString26());
            }
            harmony.PatchAll(Assembly.GetExecutingAssembly());

            #region 1帧后反复调用
            // The delegate is empty; the handle is kept only so Destroy can stop the timer.
            timerCoroutine = g.timer.Frame(new Action(delegate
            {
            }), 1, true);
            #endregion

            #region 常驻
            onOpenUIEnd = new Il2CppSystem.Action<ETypeData>(delegate (ETypeData t)
            {
                EGameTypeData.OpenUIEnd openUIEnd = t.Cast<EGameTypeData.OpenUIEnd>();
                // Matching is done by uiName string. Only the first matching branch runs, and the
                // created object is not stored here.
                if (openUIEnd.uiType.uiName == UIType.Town.uiName)
                {
                    new TownEntryView(openUIEnd);
                }
                else if (openUIEnd.uiType.uiName == UIType.NPCInfo.uiName)
                {
                    new NpcInfoPanel2(openUIEnd);
                }
                else if (openUIEnd.uiType.uiName == UIType.Login.uiName)
                {
                    new FightRankPanel();
                }
            });
            g.events.On(EGameType.OpenUIEnd, onOpenUIEnd, 0, false);      //游戏UI主界面打开

            // Stored in fields rather than created inline so that Destroy can pass the identical
            // instances to Off.
            onWorldRunStart = new Il2CppSystem.Action<ETypeData>(this.OnWorldRunStart);
            onWorldRunEnd = new Il2CppSystem.Action<ETypeData>(OnWorldRunEnd);
            g.events.On(EGameType.WorldRunStart, onWorldRunStart, 0, false);  //世界场景开始执行
            g.events.On(EGameType.WorldRunEnd, onWorldRunEnd, 0, false);   //执行结束
            #endregion
        }

        private void OnWorldRunStart(ETypeData t)
        {
            Game.Ui.Logger.LogInfo(StringTable.GetString27());

            if (UnitConditionTool.Condition(StringTable.GetString28()))
            {
                SettingsStore.Instance().SetToggle(1);
            }

            // The checks are independent. If both conditions hold, the toggle is set to 1 and then
            // to 0, so it ends at 0.
            if (UnitConditionTool.Condition(StringTable.GetString29()))
            {
                SettingsStore.Instance().SetToggle(0);
            }
        }

        private void OnWorldRunEnd(ETypeData t)
        {

            // Rankings are refreshed first, so the featured-unit lookups below read the fresh
            // results.
            BeautyRanking.GetInstance().RefreshFemaleRankings();
            BeautyRanking.GetInstance().RefreshMaleRankings();
            LuckEventHandler.ApplyLuckBonuses();

            DramaTool.OpenDrama(1150031001, new DramaData
            {
                unitLeft = BeautyRanking.GetInstance().GetFemaleFeaturedUnit(4),
            });

            DramaTool.OpenDrama(1150031110, new DramaData
            {
                unitLeft = BeautyRanking.GetInstance().GetFemaleFeaturedUnit(6),
            });
            // Unlike the two dramas above, this one fills both sides, with the first and second
            // featured units for the same argument.
            DramaTool.OpenDrama(1150031250, new DramaData
            {
                unitLeft = BeautyRanking.GetInstance().GetFemaleFeaturedUnit(10),
                unitRight = BeautyRanking.GetInstance().GetFemaleSecondFeaturedUnit(10)
            });
            // The extra drama function runs only when the settings store reports the mode as on.
            if (SettingsStore.Instance().IsModeOn())
            {
                DramaFunctionTool.OptionsFunction(StringTable.GetString30());
            }
            Game.Ui.Logger.LogInfo(StringTable.GetString31());
        }

        /// <summary>
        ///     模组部分被卸载
        /// </summary>
        public void Destroy()
        {
            // Uses the handles and delegates stored by Init; the Off calls must get the exact
            // instances passed to On.
            g.timer.Stop(timerCoroutine);
            g.events.Off(EGameType.OpenUIEnd, onOpenUIEnd);
            g.events.Off(EGameType.WorldRunStart, onWorldRunStart);
            g.events.Off(EGameType.WorldRunEnd, onWorldRunEnd);

            Game.Ui.Logger.LogHighlight(StringTable.GetString32());
        }

        //声明一个用来计时的协程
        TimerCoroutine timerCoroutine;

        //声明用来储存void类型的委托
        Il2CppSystem.Action<ETypeData> onOpenUIEnd;
        Il2CppSystem.Action<ETypeData> onWorldRunStart;
        Il2CppSystem.Action<ETypeData> onWorldRunEnd;

        /// <summary>
        ///     方便修改用harmony加入的类型实例化
        /// </summary>
        private static Harmony harmony;
    }
}
