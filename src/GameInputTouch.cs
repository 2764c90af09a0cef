/*
 * Touch input: U and D request jump and roll, the tilt x supplies steering, and base.update
 * applies the timeouts.
 */
using UnityEngine;

internal class GameInputTouch : GameInputBase
{
	
	public Vector3 accelNormalized = Vector3.zero;

	
	public override float update(bool is3D)
	{

		if (Input.GetKeyDown(KeyCode.U))
		{
			ShouldJump = true;
            TimeSinceShouldJump = 0;
		} 
        else if (Input.GetKey(KeyCode.D))
        {
            ShouldRoll = true;
            // Holding D resets the timer every frame, so roll stays on until half a second after
            // release.
            TimeSinceShouldRoll = 0;
        }

		
		return base.update(is3D);
	}

	public override float AccelerometerForceX ()
	{
		accelNormalized = Input.acceleration.normalized;
		return accelNormalized.x;
	}
}
