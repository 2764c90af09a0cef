/*
 * Drives the 3D variant: each physics step applies tilt steering, then forward motion along local
 * z with speed ramping as in the 2D controller. Pressing w only increments the jump counter, which
 * touching an object named floor resets; no vertical motion is applied.
 */
using System;
using UnityEngine;
using Assets.Scripts.Globel;
public class PlayerController3D : PlayerControllerBase
{

    PlayerMoveValue value;
    // Use this for initialization
    void Start()
    {
        value = gameObject.GetComponent<PlayerMoveValue>();
        value.MoveType = MoveEnvironment.MoveIn3D;
    }

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
        if(Input.GetKeyDown("w"))
        Jump();
        MoveLeftOrRight();
         MoveForward();
    }
    protected override void MoveForward()
    {
        transform.Translate(Vector3.forward * value.StartSpeed * Time.deltaTime);
        if (value.StartSpeed < value.MaxMoveSpeed)
            value.StartSpeed += value.MoveAccelerate * Time.deltaTime;
    }

    protected override void Jump()
    {
        // The counter stays at MaxJumpCount until a floor collision clears it.
        if (value.JumpCount < value.MaxJumpCount)
        {
            Debug.Log("3d dkdkdkkdkdk");
            value.JumpCount++;
        }
    }

    protected void OnSlider()
    {
        Debug.Log("slider ......");
    }
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name == "floor")
            value.JumpCount = 0;
    }
    protected override void MoveLeftOrRight()
    {

        Vector3 acceleration = Vector3.zero;
        acceleration.x = Input.acceleration.x;
        // Same tilt rule as the 2D controller: tilt past the threshold moves at a fixed rate.
        if (acceleration.sqrMagnitude > 0.03f) acceleration.Normalize();
        else return;

        acceleration *= Time.deltaTime;

        transform.Translate(acceleration * value.MoveLeftOrRight);
    }


}
