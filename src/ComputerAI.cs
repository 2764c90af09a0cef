/*
 * Drives a computer-controlled racer. Each frame, updateComputer advances its distance-based
 * script: start and prop flights, simulated deaths, speed, finishing and progress reporting.
 * Update then moves the racer along the track blocks and runs its fly, slide and jump actions. The
 * counters mLastPropCheckDistance and mLastDieCheckDistance turn the growing AIDistance into
 * periodic checks, and mPauseDistance holds movement owed while the game is paused. updateComputer
 * runs before the pause check, so progress keeps being reported during a pause.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

class ComputerAI : RoleAI
{
    /// <summary>
    /// Percent chance, set by SetRate, that an eligible death check adds to mDieCount.
    /// </summary>
    int mErrorRate = 0;
    int mDieCount = 0;
    float mLastDieCheckDistance = 0f;

    int mPropRate = 0;
    float mLastPropCheckDistance = 0f;

    bool isStartInit = false;

    float mPauseDistance;
    
    public ComputerAI()
    {

    }

    public override void SetRate(int errRate, int propRate)
    {
        mErrorRate = errRate;
        mPropRate = propRate;
    }

    void Update()
    {
        if (GamePlayer.Instance.IsPlayerInStatus(GamePlayer.PlayerStatus.Hold))
            return;

        updateComputer();

        if (GameController.Instance.IsPause)
           return;

        // With no block to stand on, or at the last block, the racer drifts along x at AISpeed
        // with up to 0.5 of jitter. currentTrackBlock is cleared so resetCurrentTrackBlock is
        // tried again next frame.
        if ((null == currentTrackBlock && null == resetCurrentTrackBlock())
            || (null != currentTrackBlock && null == currentTrackBlock.NextTrackBlock))
        {
            Vector3 pos = cacheTransform.position;
            pos.x += (AISpeed + UnityEngine.Random.Range(-0.5f, 0.5f)) * Time.deltaTime;
            cacheTransform.position = pos;
            currentTrackBlock = null;
            return;
        }

        autoAction();

        ExcuteFly();
        ExcuteSlide();

        CheckJump(checkJump.position);
        ExcuteJump();
        CheckGround();

        Vector3 outPosition = cacheTransform.position;
        currentTrackBlock = currentTrackBlock.UpdatePosition(ref outPosition, ref currentSegment, currentVelocity);

        if (!IsInAction())
        {
            cacheTransform.position = outPosition;
            return;
        }

        // During an action the height set by the jump or fly code is kept, and only the track
        // position is taken from UpdatePosition.
        outPosition.y = cacheTransform.position.y;
        cacheTransform.position = outPosition;
    }


    void computer_createFly(float distance)
    {
        SetFly();
        SetFlyDistance(distance);
    }

    void updateComputer()
    {
        if (IsFinished)
            return;

        if (!isStartInit && AIDistance > 0f)
        {
            isStartInit = true;
            // Example with startFly = [10, 5]: a roll of 0..4 gives a 300 flight, 5..14 gives a
            // 200 flight, and anything higher gives none.
            List<int> startFly = Util.Split(TSingleton<PVPManager>.Instance.StartFlyRate);
            int randStart = UnityEngine.Random.Range(0, 100);
            if (randStart < startFly[1])
                computer_createFly(300f);
            else if (randStart < startFly[0] + startFly[1])
                computer_createFly(200f);
        }

        if (AIDistance - mLastPropCheckDistance > 300f)
        {
            mLastPropCheckDistance = AIDistance;
            if (UnityEngine.Random.Range(0, 100) < mPropRate)
                computer_createFly(50f);
        }

        //计算挂掉，每走50米计算一次
        if (AIDistance - mLastDieCheckDistance > 50f)
        {
            mLastDieCheckDistance = AIDistance;
            // A death needs another 4 units of (int)(2 * allMark / 150) per death already taken.
            // For example, allMark 300 gives 4, which allows the first death with an mErrorRate
            // percent chance.
            if ((int)(2f * InGamePanel.Instance.allMark / 150f) >= 4 * (mDieCount + 1)
                && CoreUtility.Random(0f, 100f) < mErrorRate)
            {
                mDieCount++;
            }
        }

        // Example: AIDistance 1200, allMark 450 and one death give 12 + 3 + 0.6 - 0.4, plus 1
        // beyond 1000, which is 16.2.
        float speed = 12
            + (int)(AIDistance / 350f)
            + 0.2f * (int)(InGamePanel.Instance.allMark / 150f)
            - 0.4f * mDieCount;

        if (AIDistance > 1000f)
            speed += 1f;
        else if (AIDistance > 0f)
            speed += 0.5f;

        AISpeed = speed;
        if (AIDistance > TSingleton<PVPManager>.Instance.MapDistance)
        {
            IsFinished = true;
            Log.Error("ai finished, diecount = {0}, speed = {1}", mDieCount, Mathf.Min(currentVelocity, beforeActionVelocity));
        }
        TSingleton<PVPManager>.Instance.UpdateDistance((RoleAI)this, GamePlayer.Instance.PVPDuration, AIDistance, IsFinished);

        if (GameController.Instance.IsPause)
        {
            // Game time is stopped, so real time is used. The owed distance is added to x in one
            // step once the pause ends.
            mPauseDistance += AISpeed * Time.unscaledDeltaTime;
        }
        else
        {
            if (mPauseDistance > float.Epsilon)
            {
                Vector3 tmpPos = cacheTransform.position;
                tmpPos.x += mPauseDistance;
                cacheTransform.position = tmpPos;
            }
            mPauseDistance = 0f;
        }
    }
}
