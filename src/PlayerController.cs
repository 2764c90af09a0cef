/*
 * Drives the 2D runner: each physics step moves the object right at a ramping speed, advances any
 * active jump by setting y directly, then shifts it sideways from device tilt. Tuning values and
 * jump state live in the PlayerMoveValue component on the same object, fetched in Start.
 */
using System;
using UnityEngine;
using Assets.Scripts.Globel;
public class PlayerController : PlayerControllerBase
{

    PlayerMoveValue value;
    float FirstHight;
    float SecondHight;

    /// <summary>
    /// Vertical speed of the current jump stage, set by OnJump and reduced each step in Jump.
    /// </summary>
    private float CurrentUpwardVelocity = 0f;
    // Use this for initialization
    void Start()
    {
        value = gameObject.GetComponent<PlayerMoveValue>();
        value.MoveType = MoveEnvironment.MoveIn2D;

        value.groundCheck = transform.FindChild("groundCheck");

    }

    void FixedUpdate()
    {
        MoveForward();
        Jump();
        MoveLeftOrRight();

    }


    void Update()
    {

    }

    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.name == "Load")
        {
            value.JumpCount = 0;
            value.bJump = false;
        }
    }

    /// <summary>
    /// Each call below MaxJumpCount starts a stage from the current height, the first with
    /// JumpVelocity and the second with SecondJumpVelocity; landing on an object named "Load"
    /// resets the count and ends the jump.
    /// </summary>
    void OnJump()
    {
        if (value.JumpCount < value.MaxJumpCount)
        {
            value.JumpCount++;
            if(value.JumpCount == 1)
            {
                CurrentUpwardVelocity = value.JumpVelocity;
                value.CurrentHight = transform.position.y;
            }
            else if(value.JumpCount == 2)
            {
                CurrentUpwardVelocity = value.SecondJumpVelocity;
                value.CurrentHight = transform.position.y;
            }
            value.bJump = true;
        }
    }

    protected override void MoveForward()
    {

        // Inside FixedUpdate Time.deltaTime equals the fixed step; with defaults speed climbs 0.01
        // per second from 10 toward 25 and may pass 25 by one step.
        transform.Translate(Vector3.right * value.StartSpeed * Time.deltaTime);
        if (value.StartSpeed < value.MaxMoveSpeed)
            value.StartSpeed += value.MoveAccelerate * Time.deltaTime;
    }

    protected override void Jump()
    {
        if (!value.bJump)
            return;
        
        if(value.JumpCount == 1)
        {
            CurrentUpwardVelocity -= Time.fixedDeltaTime * value.JumpAcceleration;
            // Example with a 0.02 s step and defaults: velocity 12 becomes 11.4 and height rises
            // by 11.4 × 0.02 / 1.4 ≈ 0.163; once velocity turns negative the object falls until a
            // collision clears bJump.
            value.CurrentHight += CurrentUpwardVelocity * (Time.fixedDeltaTime / 1.4f);
            Vector3 newPosition = new Vector3(transform.position.x, value.CurrentHight, transform.position.z);
            transform.position = newPosition;
         
        }
        if(value.JumpCount == 2)
        {
            CurrentUpwardVelocity -= Time.fixedDeltaTime * value.SecondJumpAcceleration;
            value.CurrentHight += CurrentUpwardVelocity * (Time.fixedDeltaTime / 1.4f);
            Vector3 newPosition = new Vector3(transform.position.x, value.CurrentHight, transform.position.z);
            transform.position = newPosition;
        }
    }

    protected override void MoveLeftOrRight()
    {

        
        Vector3 acceleration = Vector3.zero;
        acceleration.x = Input.acceleration.x;
        // A squared magnitude above 0.03 means tilt beyond about 0.17; normalizing makes any such
        // tilt move at MoveLeftOrRight units per second.
        if (acceleration.sqrMagnitude > 0.03f)acceleration.Normalize();
        else return;

        acceleration *= Time.deltaTime;

        transform.Translate(acceleration * value.MoveLeftOrRight);
    }


}
