/*
 * Private sample methods showing how to call the game's global services through g: frame timers,
 * battle events, world and battle-scene actions, resources, sounds, config, save data, UI panels,
 * random numbers and localization. Each method stands alone, shares no state with the others, and
 * none is called from inside the class. All logged text comes from StringTable getters.
 * ExampleTestMono shows the IL2CPP component pattern: the type is registered with ClassInjector
 * before AddComponent, and it has a constructor taking the native pointer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnhollowerRuntimeLib;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using MelonLoader;
using System.Linq;
using UnhollowerBaseLib.Attributes;
using System.Runtime.ConstrainedExecution;
using TMPro;
using UnhollowerBaseLib;
using UnhollowerBaseLib.Runtime;
using StringTables;
using static UnityEngine.UI.GridLayoutGroup;

namespace DALRABEX
{
    /// <summary>
    ///     示例
    /// </summary>
    public class Example
    {
        /// <summary>
        ///     1帧后再调用
        /// </summary>
        private void StartFrameTimer()
        {
            // Declared before the Frame call so the delegate captures this variable and can later
            // hand the returned handle to Stop, ending its own repetition.
            TimerCoroutine coroutine = null;
            // Captured by the delegate, so the count persists across callbacks.
            int frameCount = 0;
            coroutine = g.timer.Frame(new Action(delegate
            {
                // Trace: callbacks one to nine raise the count to 1..9 and do nothing else; the
                // tenth makes it 10 and stops the timer.
                frameCount = frameCount + 1;

                //执行10次停止循环
                if (frameCount >= 10)
                {
                    g.timer.Stop(coroutine);
                }

            }), 1, true);

            //创建一个MonoBehaviour
            ClassInjector.RegisterTypeInIl2Cpp<ExampleTestMono>();    //需要注册
            g.root.AddComponent<ExampleTestMono>();                      //添加
        }

        /// <summary>
        ///     调用次数为1的事件
        /// </summary>
        private void RegisterHitEvent()
        {
            //初始化
            Il2CppSystem.Action<ETypeData> action= new Action<ETypeData>(delegate(ETypeData data)
            {
                // The event delivers a general ETypeData, and Cast turns it into the concrete
                // handler type. This is only valid because the handler is registered for
                // UnitHitDynIntHandler below.
                EBattleTypeData.UnitHitDynIntHandler unitHitDynIntHandler = data.Cast<EBattleTypeData.UnitHitDynIntHandler>();
                //应用伤害后执行
                Debug.Log(StringTable.GetString0() + unitHitDynIntHandler.hitUnit.data.name);
                // Zeroes the base value of the hit's dynamic integer, then calls ClearCall on that
                // same value.
                unitHitDynIntHandler.dynV.baseValue = 0;
                unitHitDynIntHandler.dynV.ClearCall();
            });
            // On and Off receive the very same delegate instance, which is why it is held in a
            // local.
            g.events.On(EBattleType.UnitHitDynIntHandler, action,0, false);        //添加事件
            // Because this runs right after On, the handler is registered only for the rest of
            // this method.
            g.events.Off(EBattleType.UnitHitDynIntHandler, action);               //移除事件
        }

        /// <summary>
        ///     游戏功能
        /// </summary>
        private void GameFunctions()
        {
            Debug.Log(StringTable.GetString1()
                + g.world.playerUnit.data.unitData.propertyData.GetName());     //主角名称


            //战斗
            g.world.battle.IntoBattle(new DataMap.MonstData
            {
                id = 1011,      //fight_house 配置的怪物ID
                level = 5
            }, null, null);

            //剧情
            g.world.mapEvent.AddGridEvent(g.world.playerUnit.data.unitData.GetPoint(),
                6,      //触发ID，mapev_events表
                null);


            /*触发一些东西*/
            //触发条件,datasguide_gui_event 配置了条件
            UnitConditionTool.Condition(StringTable.GetString2(), new UnitConditionData(g.world.playerUnit));

            //场景功能          gui_drama_fdct里有注释
            DramaFunctionTool.OptionsFunction(StringTable.GetString3() + UIType.PlayerInfo.uiName);


            /*随机一个NPC过来*/

            //战斗随机
            BattleFunctionTool.OptionsFunction(StringTable.GetString4());

            //随机一个NPC
            WorldUnitBase worldUnitBase = g.world.unit.GetUnit(StringTable.GetString5(), true);

            //查看名称
            Debug.Log(worldUnitBase.data.unitData.propertyData.GetName()??StringTable.GetString6());

            //给随机角色创建一个行为
            worldUnitBase.CreateAction(new UnitActionLuckAdd(120));                 //幸运+120

            //创建费时行为
            worldUnitBase.CreateAction(new UnitActionRoleTrains(g.world.playerUnit));

            /*对白和点击交互功能*/
            DramaTool.OpenDrama(610011, new DramaData()
            {
                unitLeft = g.world.playerUnit,               //左边为主角
            });

            // Built for the same dialogue id, 610011, that OpenDrama used above; the option
            // callback and extra text are set before OpenUI opens the panel.
            UICustomDramaDyn uIDrama = new UICustomDramaDyn(610011);
            // The callback is empty, so choosing option 6100111 runs nothing extra here.
            uIDrama.SetOptionCall(6100111, new System.Action(()=> { }));    //执行点击事件后的操作
            // Adds text under option key 1001 in the drama data's dialogueOptionsAddText map.
            uIDrama.dramaData.dialogueOptionsAddText[1001] = StringTable.GetString7();     //想说说这句话
            uIDrama.OpenUI();                                               //打开面板
        }

        /// <summary>
        ///     场景
        /// </summary>
        private void SceneFunctions()
        {
            /*战斗场景*/
            UnitCtrlHumanNPC unit = SceneType.battle.unit.CreateUnitHuman<UnitCtrlHumanNPC>(
                g.world.unit.GetUnit(StringTable.GetString5(), true).data,
                UnitType.RoleNPC,
                null,
                null,
                null
                );//创建个npc

            // This NPC and the monster created next are both placed at roomCenterPosi, so they
            // start at the same point.
            unit.move.SetPosition(SceneType.battle.battleMap.roomCenterPosi);//NPC站场景中间


            //添加一个随机怪
            SceneType.battle.unit.CreateUnitMonst(7210,
                SceneType.battle.battleMap.roomCenterPosi,
                UnitType.Monst,
                0
                );

            //添加一个技能
            SceneType.battle.battleMap.playerUnitCtrl.AddEffect(51612, SceneType.battle.battleMap.playerUnitCtrl, new SkillCreateData());

            /*地图场景*/
            //关闭所有面板
            SceneType.map.world.CloseAllUI();
        }

        /// <summary>
        ///     资源库
        /// </summary>
        private void LoadAsset()
        {
            //通过资源名称来读取资源
            GameObject testCreateAsset = g.res.Load<GameObject>(StringTable.GetString8());
            // Logs the loaded object's name, which shows whether the lookup by name found the
            // asset.
            Debug.Log(StringTable.GetString9() + testCreateAsset.name);
        }

        /// <summary>
        ///     声音库
        /// </summary>
        private void PlaySounds()
        {
            //播放声音
            g.sounds.PlayEffect(StringTable.GetString10(),
                1      //优先级
                );

            Debug.Log(StringTable.GetString11());
        }

        /// <summary>
        ///     数据库
        /// </summary>
        private void ReadConfig()
        {
            ConfRoleGradeItem data = g.conf.roleGrade.GetGradeItem(1, 1);
            // gradeName is passed through GameTool.LS, which turns a localization ID into display
            // text, as in MathAndLocalization.
            Debug.Log(StringTable.GetString12()+GameTool.LS(data.gradeName));
        }

        /// <summary>
        ///     存档库
        /// </summary>
        private void ReadSave()
        {
            //读取存档数据
            Debug.Log(StringTable.GetString13()+g.data.unit
                .GetUnit(g.data.world.playerUnitID).propertyData.GetName());  //玩家姓名
        }

        /// <summary>
        ///     UI库 /3d库
        /// </summary>
        private void OpenPanels()
        {
            //打开面板
            g.ui.OpenUI(UIType.PlayerInfo);

            //弹出说明
            UITipItem.AddTip(StringTable.GetString14(), 0f);

            //带选择的弹窗            
            g.ui.OpenUI<UICheckPopup>(UIType.CheckPopup).InitData(
                StringTable.GetString15(), StringTable.GetString16(), 2, new Action(delegate
                {
                    // Runs only when the popup invokes the delegate given to InitData, not when
                    // the popup opens.
                    Debug.Log(StringTable.GetString249());
                }));

            //弹窗说明          
            g.ui.OpenUI<UITextInfo>(UIType.TextInfo).InitData(
                StringTable.GetString15(), StringTable.GetString17(), StringTable.GetString6());

            //人物弹窗说明
            g.ui.OpenUI<UITextInfoLong>(UIType.TextInfoLong).InitData(
                StringTable.GetString15(), StringTable.GetString18(), StringTable.GetString6());

            //自定义面板完整版
            g.ui.OpenUI(new UIType.UITypeBase(StringTable.GetString19(), UILayer.UI_First));
        }

        /// <summary>
        ///     数学库 本地化库
        /// </summary>
        private void MathAndLocalization()
        {
            //整数随机
            Debug.Log(StringTable.GetString20() + CommonTool.Random(0, 10).ToString());

            //通过本地化ID找到文字
            Debug.Log(StringTable.GetString21() + GameTool.LS(StringTable.GetString22()));
        }
    }

    /// <summary>
    ///     示例组件
    /// </summary>
    public class ExampleTestMono : MonoBehaviour
    {
        /// <summary>
        /// Injected IL2CPP types need this constructor; it forwards the native object pointer to
        /// the base so the managed wrapper binds to the Unity-side component.
        /// </summary>
        public ExampleTestMono(IntPtr ptr) : base(ptr)
        {

        }

        /// <summary>
        /// Writes the current frame number to both the Unity log and the console, followed by the
        /// same suffix text.
        /// </summary>
        private void LogFrameCount()
        {
            Debug.Log(Time.frameCount.ToString() + StringTable.GetString23());
            Console.WriteLine(Time.frameCount.ToString() + StringTable.GetString23());
        }
    }
}
