/*
 * Holds movement tuning and shared runtime jump state that the player controllers read and write
 * directly each physics step.
 */
using UnityEngine;
using Assets.Scripts.Globel;
public class PlayerMoveValue : MonoBehaviour 
{
    public float MoveForce = 5.0f;  //随按键时间而叠加的移动力量
    public float StartSpeed = 10.0f;    //初始移动速度
    public float MoveLeftOrRight = 50.0f;   //左右移动力量
    /// <summary>
    /// Added to StartSpeed per second until MaxMoveSpeed is reached, so StartSpeed holds the
    /// current speed.
    /// </summary>
    public float MoveAccelerate = 0.01f;    //X轴上运动时的加速度
    public float MaxMoveSpeed = 25.0f;  //最大运动速度

    public float JumpVelocity = 12.0f;    //刚起跳时的上升速度
    public float SecondJumpVelocity = 10f;  //刚起跳时的上升速度
    public float JumpAcceleration = 30.0f;  //上升时的加速度
    public float SecondJumpAcceleration = 25f;  //上升时的加速度

    [HideInInspector]
    public bool bJump = false;    
    public bool InFristJumpHight = false;   
    public bool InSecondJumpHight = false;      //到达二段跳最高点
    [HideInInspector]
    public float CurrentHight = 0;

    [HideInInspector]
    public int JumpCount = 0;   //跳跃计数器
    public int MaxJumpCount = 2;    //最大跳跃次数

    [HideInInspector]
    public MoveEnvironment MoveType = MoveEnvironment.MoveIn2D;    //运动场景判断

    [HideInInspector]
    public Transform groundCheck;    //主角边界判断
    [HideInInspector]
    public bool grounded = false;   //主角是否在地面
}
