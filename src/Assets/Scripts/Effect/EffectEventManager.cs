/*
 * Keeps three tables keyed by an integer effect number, one for each callback signature (no
 * argument, bool, float), and TriggerEvent calls whatever delegate is stored under that number in
 * the matching table. RegisterEffctCallBackFun binds the numbered effects to handlers on
 * ExcuteEffect and GamePlayer.Instance, and it must run before any trigger, since triggering an
 * empty number does nothing. The compiler picks the RegisterEvent overload from each handler's
 * signature, and that choice decides which table the handler lands in. The same number can sit in
 * more than one table without conflict. Registration removes and then re-adds a handler, so
 * registering the same delegate twice still leaves one copy.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Effect
{
    /// <summary>
    /// 特效事件管理类
    /// 事件编号(在ExcuteEffect类中 注册过类型的已经标出 注释比较多 不需要管原生编号)
    ///   1. SetInvincibleMeter（无敌药水集气 一次加满 与3有冲突）
    ///   2. SetInvincibleDuration（无敌持续时长 与21冲突）
    ///   3. SetFlyMeter（飞行器集气 一次加满 与1有冲突）
    ///   4. SetFlyDuration（飞行器持续时长）
    ///   5. SetSprintMeter（加速药水集气 一次加满）
    ///   6. SetSprintDuration（加速药水持续时长）
    ///   7. SetSpeedUp（加速功能 可次数叠加 直到超过阈值）
    ///   8. SetSpeedDown（减速功能 可次数叠加 直到超过阈值）
    ///   9. SetOnceProtect (一次防护罩防护 次数可叠加 不清空 直到使用完)
    ///   10.SetCoinPromote(金币提升 乘上倍数加)
    ///   
    ///   
    ///   21.SetAfterUsePropDead（使用技能药水｜无敌药水｜飞翔药水｜特技装置 导致判负 辅助19 现在需要外部控制准确死亡）
    ///   19.SetGiantDuration（吃大的）
    ///   25.RelivebyPet (使用道具后 宠物复活功能)
    ///   20.SetFloatingPlateMeter（集齐物品成为托板熊 飘浮板集气）
    ///   24.SetFloatingPlateDuration（飘浮板持续时长 没有集气 是外部召唤）
    ///   
    ///   22.SetClearObstacleMeter（清除障碍物集气）
    ///   23.SetClearObstacleDuration（清除障碍物持续时长 惊叹号）
    ///   26.SetTimeProtect（时间型防护罩）
    ///   
    ///   11.SetAutoCollectAllMeter（自动收集道具集气 一次加满）
    ///   12.SetAutoCollectAllDuration（自动收集道具持续时长）
    ///   13.SetAutoCollectTargetMeter（自动收集指定道具集气）
    ///   14.SetAutoCollectTargetDuration（自动收集指定道具持续时长）
    ///   15.SetMaskNotTargetMeter（屏蔽指定道具集气）没有持续时间
    ///   16.SetMaskNotTargetDuration（屏蔽指定道具持续时长）
    ///   17.SetFixedMiss(固定距离 更新限制;)
    ///   18.SetResetSpeed(速度重置);
    ///   
    /// </summary>
    class EffectEventManager : TSingleton<EffectEventManager>
    {
        /// <summary>
        /// 事件的返回
        /// </summary>
        public delegate void EffectEventHanderNon();
        /// <summary>
        /// Signature for handlers stored in EffectEvents and fired by TriggerEvent(int, bool).
        /// </summary>
        public delegate void EffectEventHanderBool(bool value);
        /// <summary>
        /// Signature for handlers stored in EffectEventsWithTwoValue; despite that table's name,
        /// each handler takes a single float.
        /// </summary>
        public delegate void EffectEventHanderFloat(float value01);
        /// <summary>
        /// 存储事件
        /// </summary>
        public Dictionary<int, EffectEventHanderBool> EffectEvents = new Dictionary<int, EffectEventHanderBool>();
        /// <summary>
        /// Float-argument handlers, filled by RegisterEvent(int, EffectEventHanderFloat) and fired
        /// by TriggerEvent(int, float).
        /// </summary>
        public Dictionary<int, EffectEventHanderFloat> EffectEventsWithTwoValue = new Dictionary<int, EffectEventHanderFloat>();
        /// <summary>
        /// No-argument handlers, filled by RegisterEvent(int, EffectEventHanderNon) and fired by
        /// TriggerEvent(int).
        /// </summary>
        public Dictionary<int, EffectEventHanderNon> EffectEventsNon = new Dictionary<int, EffectEventHanderNon>();

        //测试 分割线下面啊事测试函数
        //-------------------------------------------------------------------------------------------
        public int OnFuntion(int value)
        {
            // Returns its argument unchanged.
            return value;
        }
        //-------------------------------------------------------------------------------------------
        public void RegisterEffctCallBackFun()
        { 
            // The ExcuteEffect method groups are turned into delegates here, and their signatures
            // choose the table.
            RegisterEvent(1, ExcuteEffect.SetInvincibleMeter); //无敌药水集气
            RegisterEvent(2, ExcuteEffect.SetInvincibleDuration);  //无敌持续时长

            RegisterEvent(3, ExcuteEffect.SetFlyMeter);  //飞行器集气
            RegisterEvent(4, ExcuteEffect.SetFlyDuration);  //飞行器持续时长

            RegisterEvent(5, ExcuteEffect.SetSprintMeter);  //加速药水集
            RegisterEvent(6, ExcuteEffect.SetSprintDuration);  //加速药水持续药水

            // GamePlayer.Instance is read at this moment, so these delegates stay bound to that
            // object. Calling this method again after the instance changes adds the new object's
            // handler beside the old one, because delegates on different targets are not equal.
            RegisterEvent(7, GamePlayer.Instance.SetSpeedUp);  //加速5个加速度
            RegisterEvent(8, GamePlayer.Instance.SetSpeedDown);  //减速
            RegisterEvent(9, GamePlayer.Instance.SetOnceProtect);  //次数型主角防护罩
            RegisterEvent(26, ExcuteEffect.SetTimeProtect); //时间型主角防护罩

            RegisterEvent(10, GamePlayer.Instance.SetCoinPromote);  //金币提升 乘上倍数加


            RegisterEvent(11, ExcuteEffect.SetAutoCollectAllMeter);  //自动收集道具集气
            RegisterEvent(12, ExcuteEffect.SetAutoCollectAllDuration);  //自动收集道具持续时间

            RegisterEvent(13, ExcuteEffect.SetAutoCollectTargetMeter);  //自动收集指定物品集气
            RegisterEvent(14, ExcuteEffect.SetAutoCollectTargetDuration);  //自动收集指定物品持续时间

            RegisterEvent(15, ExcuteEffect.SetMaskNotTargetMeter);  //屏蔽指定物品集气 持续时间没有 满了触发
            RegisterEvent(16, ExcuteEffect.SetMaskNotTargetDuration);  //屏蔽指定物品持续时间

            RegisterEvent(17, GamePlayer.Instance.SetFixedMiss);  //固定距离 更新限制
            RegisterEvent(18, GamePlayer.Instance.SetResetSpeed);  //速度重置

            RegisterEvent(19, ExcuteEffect.SetGiantDuration);  //吃大的

            RegisterEvent(25, ExcuteEffect.RelivebyPet);//使用道具后 宠物复活功能

            RegisterEvent(20, ExcuteEffect.SetFloatingPlateMeter);  //集气 集齐后变托板熊
            RegisterEvent(24, ExcuteEffect.SetFloatingPlateDuration);  //飘浮板摄像机控制

            RegisterEvent(22, ExcuteEffect.SetClearObstacleMeter);  //清除障碍物物品集气
            RegisterEvent(23, ExcuteEffect.SetClearObstacleDuration);  //清除障碍物物品持续时间

            RegisterEvent(21, ExcuteEffect.SetAfterUsePropDead);  //使用道具后死亡
        }
        /// <summary>
        /// 注册无参回调函数
        /// </summary>
        /// <param name="EffectEventID">唯一编号</param>
        /// <param name="handler">函数指针</param>
        public void RegisterEvent(int EffectEventID,  EffectEventHanderNon handler)
        {
            EffectEventHanderNon efhandler = null;
            EffectEventsNon.TryGetValue(EffectEventID, out efhandler);
            // TryGetValue leaves null both for an unknown number and for a number whose handlers
            // were all removed, so both cases store the handler as a fresh entry.
            if (null == efhandler)
            {
                efhandler = handler;
                EffectEventsNon[EffectEventID] = efhandler;
            }
            else
            {
                // Removing before adding keeps at most one copy of the handler. For example,
                // registering A twice gives just A. Registering A, then B, then A again gives B
                // then A, so a re-registered handler moves to the end of the call order.
                efhandler -= handler;
                efhandler += handler;
                EffectEventsNon[EffectEventID] = efhandler;
            }
        }
        /// <summary>
        /// 注册一个回调函数
        /// </summary>
        /// <param name="EffectEventID"> 唯一的编号</param>
        /// <param name="handler">函数指针</param>
        public void RegisterEvent(int EffectEventID, EffectEventHanderBool handler)
        {
            EffectEventHanderBool efhandler = null;
            EffectEvents.TryGetValue(EffectEventID, out efhandler);
            if (null == efhandler)
            {
                efhandler = handler;
                EffectEvents[EffectEventID] = efhandler;
            }
            else
            {
                // Same remove-then-add step as the no-argument overload, applied to the bool
                // table.
                efhandler -= handler;
                efhandler += handler;
                EffectEvents[EffectEventID] = efhandler;
            }
        }

        /// <summary>
        /// 注册一个回调函数
        /// </summary>
        /// <param name="EffectEventID"> 唯一的编号</param>
        /// <param name="handler">函数指针</param>
        public void RegisterEvent(int EffectEventID, EffectEventHanderFloat handler)
        {
            EffectEventHanderFloat efhandler = null;
            EffectEventsWithTwoValue.TryGetValue(EffectEventID, out efhandler);
            if (null == efhandler)
            {
                efhandler = handler;
                EffectEventsWithTwoValue[EffectEventID] = efhandler;
            }
            else
            {
                // Same remove-then-add step, applied to the float table.
                efhandler -= handler;
                efhandler += handler;
                EffectEventsWithTwoValue[EffectEventID] = efhandler;
            }
        }

        /// <summary>
        /// There is no matching remove method for the no-argument table.
        /// </summary>
        public void UnregisterEvent(int eventID, EffectEventHanderBool handler)
        {
            EffectEventHanderBool efhanler = null;
            EffectEvents.TryGetValue(eventID, out efhanler);
            if (null != efhanler)
            {
                // Removing the last handler leaves null stored under the key rather than deleting
                // the key. Triggers skip that null, and a later register treats it as empty.
                efhanler -= handler;
                EffectEvents[eventID] = efhanler;
            }

        }

        public void UnregisterEvent(int eventID, EffectEventHanderFloat handler)
        {
            EffectEventHanderFloat efhanler = null;
            EffectEventsWithTwoValue.TryGetValue(eventID, out efhanler);
            if (null != efhanler)
            {
                efhanler -= handler;
                // As with the bool table, an emptied number stays in the dictionary holding null.
                EffectEventsWithTwoValue[eventID] = efhanler;
            }

        }

        /// <summary>
        /// 移除所有监听
        /// </summary>
        public void ClearAllEvent()
        {
            // EffectEventsNon is not cleared here, so no-argument handlers survive this call.
            EffectEvents.Clear();
            EffectEventsWithTwoValue.Clear();
        }

        /// <summary>
        /// 触发没有参数的事件
        /// </summary>
        /// <param name="eventID"></param>
        public void TriggerEvent(int eventID)
        {
            EffectEventHanderNon efhanler = null;
            EffectEventsNon.TryGetValue(eventID, out efhanler);
            // An unregistered or emptied number is silently ignored.
            if (null != efhanler)
            {
                // A multicast delegate runs its handlers in registration order, and an exception
                // in one stops the ones after it.
                efhanler();
            }
        }

        /// <summary>
        /// 触发事件 激活回调函数
        /// </summary>
        /// <param name="eventID">唯一编号</param>
        /// <param name="value">附带数据</param>
        public void TriggerEvent(int eventID, bool value)
        {
            EffectEventHanderBool efhanler = null;
            EffectEvents.TryGetValue(eventID, out efhanler);
            if (null != efhanler)
            {
                // Every handler under this number receives the same bool value.
                efhanler(value);
            }
        }

        /// <summary>
        /// 触发含一个参数的事件
        /// </summary>
        /// <param name="eventID"></param>
        /// <param name="value"></param>
        public void TriggerEvent(int eventID, float value)
        {
            EffectEventHanderFloat efhanler = null;
            EffectEventsWithTwoValue.TryGetValue(eventID, out efhanler);
            if (null != efhanler)
            {
                // Every handler under this number receives the same float value.
                efhanler(value);
            }
        }

    }
}
