/*
 * Drives an incoming missile along the x axis. It waits until the player is within a set number of
 * track blocks of the block the missile rests on. It then jumps ahead once, shows a warning marker
 * and moves toward negative x. While the player runs normally, its speed is recomputed each frame
 * so that it reaches that block when the player does.
 */
using UnityEngine;

public class Missile : MonoBehaviour
{
    public float curVelocity;

    TrackBlock borthTB;
    bool isMove;
    bool isHaveMove;


    //移动条件变量
    float disPlayerToBorthTB;
    float disMissileToBorthTB;
    int beginToMoveTBNum = 7;
    /// <summary>
    /// Multiplied by 4 in Update, which gives a one-time jump of 16 units along x.
    /// </summary>
    float borthToMoveTBNum = 4;

    void Start()
    {
        curVelocity = 8;
        isMove = false;
        isHaveMove = false;

        borthTB = this.transform.GetComponent<GeneralItem>().RelyTrackBlock;
    }

    void Update()
    {
        if (!GameController.Instance.IsPause)
        {
            borthTB = this.transform.GetComponent<GeneralItem>().RelyTrackBlock;

            disPlayerToBorthTB = borthTB.Position.x - GamePlayer.Instance.Position.x;
            disMissileToBorthTB = this.transform.position.x - borthTB.Position.x;
            // Movement starts once the track-block count that TrackBlockManager gives for the
            // player's gap is 7 or less.
            if (TrackBlockManager.GetTrackBlockNumWithDistance(disPlayerToBorthTB) <= beginToMoveTBNum)
            {
                isMove = true;
            }
            if (isMove && !isHaveMove)
            {
                isHaveMove = true;
                Vector3 pos = this.transform.position;
                pos.x = pos.x + borthToMoveTBNum * 4f;
                this.transform.position = pos;

                MissileNotifyPanel.Instance.ShowPanel(true, false, 0);
                MissileNotifyPanel.Instance.AddNotify(CoreUtility.ChangeUnityWorldPosToNGUIPos(this.transform.position));
            }

            if (isHaveMove)
            {
                // When the player is stuck, flying or dead, or either gap is not positive, the
                // last speed is kept.
                if (!GamePlayer.Instance.IsStucking && !GamePlayer.Instance.IsFly && GamePlayer.Instance.Status != GamePlayer.PlayerStatus.Dead && disPlayerToBorthTB > 0 && disMissileToBorthTB > 0)
                {
                    // The player's time to reach the block is its gap divided by its speed, and
                    // the missile's speed is its own gap over that time. Example: a player 20 away
                    // at speed 10 needs 2 s, so a missile 16 past the block moves at 8 units per
                    // second.
                    float upNum = disPlayerToBorthTB / GamePlayer.Instance.GetPlayerVelocityMagnitude();
                    curVelocity = disMissileToBorthTB / upNum;
                }

                Vector3 pos = this.transform.position;
                pos.x -= curVelocity * Time.deltaTime;
                this.transform.position = pos;
            }
        }
 
    }


    /// <summary>
    /// Resets the state so that a reused pooled missile waits again before moving.
    /// </summary>
    void OnSpawned()
    {
        curVelocity = 8;
        isMove = false;
        isHaveMove = false;
    }
}
