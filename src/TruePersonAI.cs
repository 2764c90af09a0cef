/*
 * AI role driven by server updates that keeps the AI near the local player along x. UpdataRoleData
 * sorts each update into a position snap (type 1), a speed adjustment (type 2) or within
 * tolerance, stores the pending work in mType and mData, and queues fly actions. ExcuteActionOver
 * applies that work at once when the AI is idle; otherwise it runs after landing or when the speed
 * sync finishes. Each frame, Update moves the AI along its track blocks and applies sync speed,
 * queued actions, jumps and ground checks.
 */
using System.Collections.Generic;
using UnityEngine;

class TruePersonAI : RoleAI
{
    private float syncDeltaDistance;

    private int syncSpeedUpOrDown;

    private object mData;

    private float syncSpeedUp = 20;

    private float syncSpeedDown = 12f;

    private List<ActionItem> actionList = new List<ActionItem>();

    /// <summary>
    /// 在此偏移范围内Ai可以保持当前移动速率前进
    /// </summary>
    private float errorRange = 2f;

    /// <summary>
    /// 当前的同步类型
    /// </summary>
    private int mType = -1;

    /// <summary>
    /// 更新Role数据
    /// </summary>
    /// <param name="finish">是否已初始化完毕</param>
    /// <param name="axisX">新的AI坐标</param>
    /// <param name="list">行为列表</param>
    /// <param name="speed">当前服务器AI的移动速率</param>
    public override void UpdataRoleData(int finish, int axisX, float mile, List<ActionItem> list, float speed)
    {
        // Any pending work left from an earlier update is cleared, so only the latest server
        // decision can be applied.
        mType = -1;
        IsFinished = finish > 0;
        AISpeed = speed;

        Vector3 destPos = this.transform.position;
        destPos.x = axisX;

        //落后或则超前太多
        if (!CheckPosition(destPos) && !CheckPosition(this.transform.position))
        {
            //位置同步
            mType = 1;
            // A snap is chosen only when both the server's x and the AI's own x fail
            // CheckPosition; it returns before queuing actions from this update's list.
            mData = destPos;
            if (!IsInAction())
                ExcuteActionOver();
            return;
        }
        else
        {
            //和玩家的横坐标偏移
            float num = axisX - this.transform.position.x;
            // Offsets below errorRange (2) cancel any speed sync. Example: AI at x 10, server at
            // 13, player at 5 gives num 3, so type 2 is chosen with mData = +8, and the AI speeds
            // up until it is 8 units from the player.
            if (Mathf.Abs(num) >= errorRange)
            {
                //同步移动速率
                mType = 2;
                //和玩家的距离
                mData = Mathf.Abs(axisX - GamePlayer.Instance.transform.position.x) * (num > 0 ? 1 : -1);
            }
            else
                syncSpeedUpOrDown = 0;
        }

        //记录动作
        if (list.Count > 0)
        {
            foreach (var item in list)
            {
                // Only fly actions from the server list are queued; other action types in it are
                // not added here.
                if (item.type == (int)ActionType.FlyAction)
                    actionList.Add(item);
            }
        }
        //如果当前AI没有在执行动作
        if (!IsInAction())
            ExcuteActionOver();
    }

    /// <summary>
    /// 执行该偏移操作完成后的下一步动作
    /// </summary>
    private void ExcuteActionOver()
    {
        switch (mType)
        {
            case 1:
                // For type 1 mData holds a boxed Vector3, and for type 2 a boxed float; these
                // casts depend on that pairing.
                this.transform.position = (Vector3)mData;
                resetCurrentTrackBlock();
                break;
            case 2:
                //和玩家的距离
                syncSpeedUpOrDown = ((float)mData > 0 ? 1 : -1);
                syncDeltaDistance = Mathf.Abs((float)mData);
                break;
        }
        // The reset stops the same pending work from being applied again by later calls from
        // CheckGround or ExcuteSyncData.
        mType = -1;

    }

    private void Update()
    {
        // Everything stops while the player is in the Hold status, including the fallback drift
        // below.
        if (GamePlayer.Instance.IsPlayerInStatus(GamePlayer.PlayerStatus.Hold))
            return;

        //允许临时方块未连接上Ai轨迹而人物继续运动
        if (GameController.Instance.IsPause || (null == currentTrackBlock && null == resetCurrentTrackBlock()) || (null != currentTrackBlock && null == currentTrackBlock.NextTrackBlock)) //游戏暂停后仍然执行 
        {
            // This is the fallback when paused or when there is no usable next track block: the AI
            // drifts forward at AISpeed plus a random jitter of up to 0.5 per second. The track
            // block is dropped so it is resolved again on the next frame.
            Vector3 pos = this.transform.position;
            pos.x += (AISpeed + UnityEngine.Random.Range(-0.5f, 0.5f)) * Time.deltaTime;
            this.transform.position = pos;
            currentTrackBlock = null;
            return;
        }

        // Order matters: the sync velocity is set before actions and track movement, and
        // CheckGround runs after the jump steps so that landing can release pending work.
        ExcuteSyncData();
        ExcuteAction();
        ExcuteFly();
        ExcuteSlide();
        CheckJump(checkJump.position);
        ExcuteJump();
        CheckGround();

        Vector3 destPos = this.transform.position;
        currentTrackBlock = currentTrackBlock.UpdatePosition(ref destPos, ref currentSegment, currentVelocity);
        if (!IsInAction())
            this.transform.position = destPos;
        else
        {
            // During an action the track's y is discarded, so the height set by jump or fly code
            // is kept.
            destPos.y = this.transform.position.y;
            this.transform.position = destPos;
        }
    }

    private void ExcuteSyncData()
    {
        if (syncSpeedUpOrDown == 0 || IsInAction()) return;

        // Speeding up uses 20 and slowing down uses 12; the velocity is set again each frame until
        // the target distance is reached.
        currentVelocity = (syncSpeedUpOrDown == 1 ? syncSpeedUp : syncSpeedDown); //先快后慢
        float size = Mathf.Abs(this.transform.position.x - GamePlayer.Instance.transform.position.x);
        //达到目标且不是飞行状态
        if (Mathf.Abs(size - syncDeltaDistance) <= 0.05f && !this.IsFly)
        {
            // The sync is done when the AI is within 0.05 of the target distance and not flying.
            // The velocity then returns to beforeActionVelocity and any pending work is applied.
            syncSpeedUpOrDown = 0;
            currentVelocity = beforeActionVelocity;
            ExcuteActionOver();
        }
    }

    /// <summary>
    /// 离开跳跃状态时的回调
    /// </summary>
    /// <returns></returns>
    protected override bool CheckGround()
    {
        // Landing applies pending work, such as a snap that waited because the AI was in an
        // action.
        if (base.CheckGround())
        {
            ExcuteActionOver();
            return true;
        }
        return false;
    }

    /// <summary>
    /// 检查坐标是否在玩家附近的允许范围内
    /// </summary>
    /// <param name="val">服务器更新的坐标</param>
    /// <returns></returns>
    public bool CheckPosition(Vector3 val)
    {
        float x = val.x;
        float entityPos = GamePlayer.Instance.transform.position.x;

        //Ai在玩家左侧
        if (x < entityPos)
        {
            // Distances are truncated to int, so an AI up to 16.99 behind or 28.99 ahead still
            // counts as in range; the two limits differ on purpose per side.
            int distance = (int)(entityPos - x);
            if (distance > 16) //大约8s
                return false;
        }
        else
        {
            int distance = (int)Mathf.Abs(entityPos - x);
            if (distance > 28) //大约15s
                return false;
        }
        return true;
    }

    /// <summary>
    /// 执行添加的主动行为
    /// </summary>
    private void ExcuteAction()
    {
        if (actionList.Count <= 0)
        {
            // With nothing queued, automatic behaviour runs until IsFinished is set.
            if (!IsFinished) autoAction();
            return;
        }

        //无法同时执行一个以上的动作
        ActionItem actionItem = actionList[0];
        ActionType type = (ActionType)actionItem.type;
        // The head of the queue waits while another action runs and is removed only when it
        // starts, so at most one queued action starts per frame.
        if (IsInAction()) return;

        // Fly actions also pass their miles to SetFlyDistance after the state handler runs.
        actionList.Remove(actionItem);
        switch (type)
        {
            case ActionType.JumpAction:
                context.State.FirstJumpHandle(context);
                break;
            case ActionType.SecondJumpAction:
                context.State.SecondJumpHandle(context);
                break;
            case ActionType.RollAction:
                context.State.SlideHandle(context);
                break;
            case ActionType.FlyAction:
                context.State.FlyHandle(context);
                //设置飞行距离
                SetFlyDistance(actionItem.miles);
                break;
        }
    }
}
