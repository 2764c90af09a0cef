/*
 * Static entry points that apply a single-float effect to the GamePlayer singleton. Most effects
 * come in Meter and Duration pairs that call the same GamePlayer setter with the value in one slot
 * and -1 in the other. The Duration variant fills the first slot and the Meter variant fills the
 * second, so the setter gets either a distance limit or a time limit. The floating plate effects
 * instead use separate setters for each unit. Auto-collect-all, giant and floating plate also play
 * the role buff sound after the setter runs.
 */
using UnityEngine;

class ExcuteEffect
{
    public static void SetInvincibleMeter(float distance)//设置无敌（距离）
    {
        GamePlayer gamePlayer = GamePlayer.Instance;
        // The distance goes in the second slot, with -1 in the first, the reverse of
        // SetInvincibleDuration.
        gamePlayer.SetInvincible(-1, distance);
    }
    public static void SetInvincibleDuration(float duration)//设置无敌（时间）
    {
        GamePlayer gamePlayer = GamePlayer.Instance;
        gamePlayer.SetInvincible(duration, -1);
    }

    public static void SetFlyMeter(float distance)//设置飞行道具（距离）
    {
        GamePlayer gamePlayer = GamePlayer.Instance;
        // The same slot pattern as invincibility: -1 for time, the distance second.
        gamePlayer.SetFly(-1, distance);
    }
    public static void SetFlyDuration(float duration)//设置飞行道具(时间）
    {
        GamePlayer gamePlayer = GamePlayer.Instance;
        gamePlayer.SetFly(duration, -1);
    }


    public static void SetSprintMeter(float distance)
    {
        GamePlayer gamePlayer = GamePlayer.Instance;
        // The sprint setter follows the same pattern, with time first and distance second.
        gamePlayer.SetSprint(-1, distance);
    }
    public static void SetSprintDuration(float duration)
    {
        GamePlayer gamePlayer = GamePlayer.Instance;
        gamePlayer.SetSprint(duration, -1);
    }

    public static void SetAutoCollectAllMeter(float distace)
    {
        GamePlayer gamePlayer = GamePlayer.Instance;
        // The trailing true and false are passed identically by both auto-collect-all variants, so
        // only the first two arguments tell them apart.
        gamePlayer.SetAutoCollectAll(-1, distace, true, false);
        GameSound.Instance.PlayRoleBuffSound();
    }

    public static void SetAutoCollectAllDuration(float duration)
    {
        GamePlayer gamePlayer = GamePlayer.Instance;
        gamePlayer.SetAutoCollectAll(duration, -1, true, false);
        GameSound.Instance.PlayRoleBuffSound();
    }

    public static void SetAutoCollectTargetMeter(float distance)
    {
        GamePlayer gamePlayer = GamePlayer.Instance;
        // The targeted auto-collect uses a different setter from collect-all and plays no sound.
        gamePlayer.SetAutoCollectTarget(-1, distance);
    }
    public static void SetAutoCollectTargetDuration(float duration)
    {
        GamePlayer gamePlayer = GamePlayer.Instance;
        gamePlayer.SetAutoCollectTarget(duration, -1);
    }

    public static void SetMaskNotTargetMeter(float distance)
    {
        GamePlayer gamePlayer = GamePlayer.Instance;
        gamePlayer.SetMaskNotTarget(-1, distance);
    }
    public static void SetMaskNotTargetDuration(float duration)
    {
        GamePlayer gamePlayer = GamePlayer.Instance;
        gamePlayer.SetMaskNotTarget(duration, -1);
    }

    public static void SetGiantMeter(float distance)
    {
        GamePlayer gamePlayer = GamePlayer.Instance;
        // The giant effect is applied through SetChangeScale.
        gamePlayer.SetChangeScale(-1, distance);
        GameSound.Instance.PlayRoleBuffSound();
    }
    public static void SetGiantDuration(float duration)
    {
        GamePlayer gamePlayer = GamePlayer.Instance;
        gamePlayer.SetChangeScale(duration, -1);
        GameSound.Instance.PlayRoleBuffSound();
    }

    public static void SetClearObstacleMeter(float distance)
    {
        GamePlayer gamePlayer = GamePlayer.Instance;
        gamePlayer.ExcuteClearAllObstacleInScreen(10);
    }
    public static void SetClearObstacleDuration(float duration)
    {
        GamePlayer gamePlayer = GamePlayer.Instance;
        // The timed variant goes through SetClearObstacle with the usual -1 distance slot.
        gamePlayer.SetClearObstacle(duration, -1);
    }

    public static void RelivebyPet(float value)
    {
        GamePlayer gamePlayer = GamePlayer.Instance;
        gamePlayer.ReliveByPet();
    }

    public static void SetFloatingPlateMeter(float value)
    {
        GamePlayer gamePlayer = GamePlayer.Instance;
        // Floating plate has its own distance setter and passes the value as-is, with no -1
        // pairing.
        gamePlayer.SetFloatingPlateMeter(value);
        GameSound.Instance.PlayRoleBuffSound();
    }

    public static void SetFloatingPlateDuration(float value)
    {
        GamePlayer gamePlayer = GamePlayer.Instance;
        gamePlayer.SetFloatingPlateDuration(value);
        GameSound.Instance.PlayRoleBuffSound();
    }

    public static void SetAfterUsePropDead(float value)
    {
        GamePlayer gamePlayer = GamePlayer.Instance;
        // The value is passed straight through to GamePlayer, and no sound is played.
        gamePlayer.SetAfterUsePropDead(value);
    }

    public static void SetTimeProtect(float value)
    {
        GamePlayer gamePlayer = GamePlayer.Instance;
        // Passes the value unchanged to SetTimeProtect.
        gamePlayer.SetTimeProtect(value);
    }
}
