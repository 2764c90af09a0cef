/*
 * Maps keyboard keys to player actions and debug triggers each frame: jump, roll, small yaw steps,
 * spring jump, effect events, a currency pickup, obstacle clearing, environment styles and a
 * chest. The branches form one else-if chain, so at most one action fires per frame, and an
 * earlier matching key hides the later ones. It always returns 0 and does not call the base
 * update, so the base steering and flag timeouts are not run from here.
 */
using UnityEngine;
using Assets.Scripts.Effect;


internal class GameInputPC : GameInputBase
{
	public override float update(bool is3D)
	{
        // Jump and roll requests only take effect while GamePlayer reports the Running status;
        // resetting the timer restarts the base half-second window.
        if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
        {
            if (GamePlayer.Instance != null && GamePlayer.Instance.IsPlayerInStatus(GamePlayer.PlayerStatus.Running))
            {
                ShouldJump = true;
                TimeSinceShouldJump = 0;
            }
        }

        else if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            if (GamePlayer.Instance != null && GamePlayer.Instance.IsPlayerInStatus(GamePlayer.PlayerStatus.Running))
            {
                ShouldRoll = true;
                TimeSinceShouldRoll = 0;
                GamePlayer.Instance.SetRoll();
            }
        }

        else if (Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.DownArrow))
        {
            GamePlayer.Instance.IsRollingPress = false;
            GamePlayer.Instance.StopRoll();
        }

        else if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.RightArrow))
        {
            if (GamePlayer.Instance != null && GamePlayer.Instance.IsPlayerInStatus(GamePlayer.PlayerStatus.Running))
            {
                Vector3 e = GamePlayer.Instance.CacheTransform.eulerAngles;
                // Mathf.Repeat keeps yaw within 0 to 360, so 359.5 plus 1 becomes 0.5.
                GamePlayer.Instance.CacheTransform.eulerAngles = new Vector3(e.x, Mathf.Repeat(e.y + 1, 360), e.z);
            }
        }

        else if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.LeftArrow))
        {
            if (GamePlayer.Instance != null && GamePlayer.Instance.IsPlayerInStatus(GamePlayer.PlayerStatus.Running))
            {
                Vector3 e = GamePlayer.Instance.CacheTransform.eulerAngles;
                // Subtracting wraps the same way, so 0.5 minus 1 becomes 359.5.
                GamePlayer.Instance.CacheTransform.eulerAngles = new Vector3(e.x, Mathf.Repeat(e.y - 1, 360), e.z);
            }
        }

        else if (Input.GetKeyDown(KeyCode.F))
        {
            GamePlayer.Instance.SetSpringJummp();
        }
        else if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            // The number keys fire EffectEventManager events, and the second argument is passed
            // unchanged to TriggerEvent.
            TSingleton<EffectEventManager>.Instance.TriggerEvent(EffectEventType.One, 10.0f);
            TSingleton<EffectEventManager>.Instance.TriggerEvent(EffectEventType.Thirteen, 10.0f);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            TSingleton<EffectEventManager>.Instance.TriggerEvent(EffectEventType.Two, 50.0f);
            TSingleton<EffectEventManager>.Instance.TriggerEvent(EffectEventType.Four, 50.0f);
            TSingleton<EffectEventManager>.Instance.TriggerEvent(EffectEventType.Ten, 50.0f);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            TSingleton<EffectEventManager>.Instance.TriggerEvent(EffectEventType.Twelve, 10.0f);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            TSingleton<EffectEventManager>.Instance.TriggerEvent(EffectEventType.Nine, true);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            TSingleton<EffectEventManager>.Instance.TriggerEvent(EffectEventType.TwentyEight);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            TSingleton<EffectEventManager>.Instance.TriggerEvent(EffectEventType.TwentySix, 10.0f);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            Vector3 playerPos = GamePlayer.Instance.transform.position;
            // Lifts the spawn point one unit above the player before creating the flying currency.
            playerPos.y++;
            FlyCurrencyManager.Instance.CreateFlyCurrency(playerPos);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            GamePlayer.Instance.ExcuteClearAllObstacleInScreen(-1f);
        }
        else if (Input.GetKeyDown(KeyCode.R))
        {
            // R, B, Q and N switch the environment to the Reward, Boss, WeightControl and Normal
            // styles.
            TSingleton<EnvironmentManager>.Instance.ChangeEnvironmentStyle(EnvironmentDefine.EnvironmentStyle.Reward);
        }
        else if (Input.GetKeyDown(KeyCode.B))
        {
            TSingleton<EnvironmentManager>.Instance.ChangeEnvironmentStyle(EnvironmentDefine.EnvironmentStyle.Boss);
        }
        else if (Input.GetKeyDown(KeyCode.Q))
        {
            TSingleton<EnvironmentManager>.Instance.ChangeEnvironmentStyle(EnvironmentDefine.EnvironmentStyle.WeightControl);
        }
        else if (Input.GetKeyDown(KeyCode.N))
        {
            TSingleton<EnvironmentManager>.Instance.ChangeEnvironmentStyle(EnvironmentDefine.EnvironmentStyle.Normal);
        }
        else if (Input.GetKeyDown(KeyCode.C))
        {
            GamePlayer.Instance.AddChests(ItemDefine.ItemType.GoldChests);
        }
		return 0;
	}
}
