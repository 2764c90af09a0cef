/*
 * Turns a sideways sensor reading into a clamped steering value and times out the turn, jump and
 * roll request flags that input subclasses set. Subclasses override update to set those flags and
 * then call this version, and they override AccelerometerForceX to supply the reading, which is 0
 * here.
 */
using UnityEngine;

internal class GameInputBase : MonoBehaviour
{
    public bool JustTurned;
    public bool ShouldTurnLeft;
    public bool ShouldTurnRight;
    public float TimeSinceShouldTurn;
    public float TimeSinceLastTurn;
    public bool ShouldJump;
    public float TimeSinceShouldJump;
    public bool ShouldRoll;
    public float TimeSinceShouldRoll;
    public bool JoystickMode = true;
    public float AccelerationSensitivy = 1;

    public enum JoystickPositionType : int
    {
        Middle = 0,
        Right = 1,
        Left = -1,
    }
    public JoystickPositionType JoystickPosition;

    public virtual float update(bool is3D)
    {
        // The reading is taken on every call, even when is3D is false and the result is not used.
        float m_SensorForceX = AccelerometerForceX();

        float ret = 0;
        if (is3D)
        {
            float _time = 1f;//input force time scale
            float _state = 0f;//input pos state
            if (m_SensorForceX < 0f)//input left
            {
                _state = -1f;
            }
            else if (m_SensorForceX > 0f)//input right
            {
                _state = 1f;
            }
            float _absForceX = Mathf.Abs(m_SensorForceX);
            // With _time fixed at 1 the factor is 20, so a reading of 0.1 gives 0.01 * 20 = 0.2,
            // while any reading of about 0.224 or more reaches 1 and is clamped.
            _absForceX = _absForceX * _absForceX * (0.25f + 19.75f * _time);
            if (_absForceX > 1)
            {
                _absForceX = 1;
            }
            float _force = _absForceX;
            // Only the z of (0,0,1) survives, so the result is force times sign: a reading of -0.1
            // yields -0.2.
            ret = (new Vector3(0, 0, 1) * _force * _state).z;
        }

        if (ShouldTurnLeft || ShouldTurnRight)
        {
            // Turn flags clear once more than one second has built up; the jump and roll flags
            // below clear after half a second.
            TimeSinceShouldTurn += Time.deltaTime;

            if (TimeSinceShouldTurn > 1)
            {
                ShouldTurnRight = false;
                ShouldTurnLeft = false;
                TimeSinceShouldTurn = 0;
            }
        }

        if (ShouldJump)
        {
            TimeSinceShouldJump += Time.deltaTime;

            if (TimeSinceShouldJump > 0.5f)
            {
                ShouldJump = false;
                TimeSinceShouldJump = 0;
            }
        }

        if (ShouldRoll)
        {
            TimeSinceShouldRoll += Time.deltaTime;

            if (TimeSinceShouldRoll > 0.5f)
            {
                ShouldRoll = false;
                TimeSinceShouldRoll = 0;
            }
        }
        
        return ret;
    }

    //游戏控制器每帧调用:跑道是2D运动,不计算转向
    public float update()
    {
        return update(false);
    }

	
    public virtual float AccelerometerForceX()
    {
        return 0;
    }
}
