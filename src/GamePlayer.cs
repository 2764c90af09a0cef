/*
 * Moves a runner character along a chain of track blocks and layers jumping, falling, flight and
 * power-up states on top of that motion. Each frame, Update advances a point along the current
 * block's vector path with CalPointAlongTrackBlock. When a block's path is used up,
 * AttachTrackBlock moves the block to the old list and attaches a new one. The Excute* timers and
 * the jump and fall code then write playerYPosition, which replaces the path height whenever
 * IsAffectedByGravity holds. Set* methods start each power-up, and the matching Excute* method
 * counts it down by time or by TrackDistance. In PvP mode a speed bonus, an action queue and
 * periodic sync requests are layered on top, gated by PVPManager flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Character;
using Assets.Scripts.Config;
using Assets.Scripts.Effect;
using Assets.Scripts.Item;
using Assets.Scripts.PlayerComponent._Util;
using UnityEngine;

/// <summary>
/// Awake stores the most recently awakened component in the static _instance and caches the
/// transform. Start then builds the avatar under playerMesh and calls Reset. After that, Update
/// drives all per-frame behaviour, gated by Status and the pause flag.
/// </summary>
internal class GamePlayer : MonoBehaviour
{
	/// <summary>
	/// Ordinals double as indexes into animationArray, which FillCharacterAnimation fills by the
	/// same numbers. Reordering or inserting a value shifts every lookup.
	/// </summary>
	public enum AnimType
	{
		Idle01,
		Idle02,
		IdleSpcial,
		Run,
		RunAccelerate,
		Stumble,
		Jump01,
		Jump02,
		Jump03,
		Jump04,
		RollStart,
		Roll,
		TurnRight,
		TurnLeft,
		Slide,
		SlideWater,
		SlideRope,
		Attack,
		Fly,
		Death,
		DeathByFire01,
		DeathByFire02,
		Ride,
		SpecialMoveUp,
		SpecialMoveDown,
		FallDown,
		LandGround,
		AccelBreakDoor,
		BreakDoorSuccess,
		BreakDoorFailed,
		/// <summary>
		/// Equals 30, the length FillCharacterAnimation gives animationArray. PlayAnimation ignores
		/// this value and anything above it.
		/// </summary>
		AnimTotal
	}

	/// <summary>
	/// Kill stores the type, picks the death sound from it and treats Terminal specially by setting
	/// the Terminal status instead of a death status.
	/// </summary>
	public enum DeathType
	{
		None,
		Falling,
		Stuck,
		Fire,
		Water,
		Monster,
		Restart,
		Terminal,
		Max
	}

	/// <summary>
	/// FillCharacterEffect looks up a child object whose name equals each enum name for ordinals 0
	/// to 17. Names must match child object names, and Max (18) is the effect array length.
	/// </summary>
	public enum EffectType
	{
		Run,
		Roll,
		Jump01,
		Jump02,
		Accelerate,
		ItemGrab,
		PiaoDai,
		Fly01,
		FlyEnd,
		Protect,
		ProtectMaxSize,
		ProtectDisable,
		Gold,
		EatItem,
		Tread,
		ColliderSpecialItem,
		SpeedUp,
		BossBig,
		Max
	}

	public enum LaneType
	{
		Left,
		Center,
		Right
	}

	/// <summary>
	/// Order matters: IsPlayerReady and the distance accumulation in Update test status &gt; Start,
	/// so Running, WaitToDie, Dead, Terminal and Balance all count as started.
	/// </summary>
	public enum PlayerStatus
	{
		None,
		Hold,
		Start,
		Running,
		WaitToDie,
		Dead,
		Terminal,
		Balance
	}

	/// <summary>
	/// Starts at 1; SetSmallJump gives Up its own vertical and forward speed, while Normal and Down
	/// share the same values.
	/// </summary>
	public enum SmallJumpType
	{
		Up = 1,
		Normal,
		Down
	}

	/// <summary>
	/// Explicit start at 14, so the following values are 15 through 19.
	/// </summary>
	public enum SpeedLevel
	{
		Speed01 = 14,
		Speed02,
		Speed03,
		Speed04,
		Speed05,
		SpeedMax
	}

	/// <summary>
	/// SetNextTempType moves one step at a time and stops at None and Temp6.
	/// </summary>
	public enum TempType
	{
		None,
		Temp1,
		Temp2,
		Temp3,
		Temp4,
		Temp5,
		Temp6
	}

	/// <summary>
	/// Ordered from lightest to heaviest. SetNextWeightType steps by ±1, and the comparisons in
	/// IsOverWeightType, IsWarningWeight and IsGoalTargetWeight rely on this order.
	/// </summary>
	public enum WeightType
	{
		Normal,
		Weight1,
		Weight2,
		WeightWarning1,
		WeightWarning2,
		WeightWarning3,
		WeightDead
	}

	public const string CLASS_NAME = "GamePlayer";

	public const float PLAYER_MOVE_TO_NEXT_POSITION_INCREASE_SPEED = 2f;

	public const int MAX_ACITIVE_TRACKBLOCK_KEEP = 30;

	public const int MAX_OLD_TRACKBLOCK_KEEP = 10;

	/// <summary>
	/// Speed that Reset applies through SetPlayerVelocity after the initial Min_Player_Speed value.
	/// </summary>
	public float PlaySpeed = 12f;

	public GameObject goldFish;

	public GameObject jumpPre;

	public Animator playerEnterSceneAnimator;

	/// <summary>
	/// Written through the Status property or directly by Reset; read with IsPlayerInStatus and
	/// ordinal comparisons.
	/// </summary>
	private GamePlayer.PlayerStatus status;

	public float PlayerZOffset;

	public float PreviousPlayerXOffset;

	private Transform cacheTransform;

	private float accelVelocity;

	private GamePlayer.LaneType currentLaneType = GamePlayer.LaneType.Center;

	/// <summary>
	/// Used by UpdateShadowPerformance: at 7 units above the path the shadow shrinks by this
	/// factor, so 1 - 0.5 = 0.5.
	/// </summary>
	private float shadowScaleFactor = 0.5f;

	public Transform playerShadow;

	public Transform playerMesh;

	/// <summary>
	/// When NormalToOnMountAniDic maps a clip name, PlayAnimation also plays the mapped clip on
	/// this mount.
	/// </summary>
	public MountBase Mount;

	public MountBase prefab;

	/// <summary>
	/// Grows by speed times smoothDeltaTime once status passes Start. Distance-based flight,
	/// invincibility, scale and obstacle-clear timers measure against it.
	/// </summary>
	public float TrackDistance;

	/// <summary>
	/// Grows only while the environment style is Normal. It drives the speed table in
	/// ChangeVelocityByDistanceInNormal and the environment switch check.
	/// </summary>
	private float NormalTrackDistance;

	public float TimeSinceGameStart;

	public bool HasForce;

	public LayerMask groundLayerMask;

	public LayerMask blockWallLayerMask;

	public LayerMask slideWallLayerMask;

	public LayerMask obstacleLayerMask;

	public LayerMask itemLayerMask;

	/// <summary>
	/// Block whose TrackBlockVectorPath the player follows. CalPointAlongTrackBlock replaces it
	/// with NextTrackBlock when its path runs out.
	/// </summary>
	public TrackBlock CurrentTrackBlock;

	/// <summary>
	/// Index of the path point that starts the current segment, which runs from this point to the
	/// next. It goes back to 0 whenever the block changes.
	/// </summary>
	public int currentSegment;

	private Animation animObject;

	private List<AnimationState> animStateList;

	/// <summary>
	/// Clip names indexed by AnimType ordinal.
	/// </summary>
	private string[] animationArray;

	/// <summary>
	/// Created empty in Awake and cleared by downMount. A key is a player clip name, and its value
	/// is looked up again in the mount's own dictionary.
	/// </summary>
	public Dictionary<string, string> NormalToOnMountAniDic;

	public GameObject[] effectArray;

	private int jumpCount;

	private bool IsJumping;

	/// <summary>
	/// Vertical speed of the current jump; positive while rising. JumpTo integrates it and
	/// ExcuteJump swaps in the second-jump value.
	/// </summary>
	private float CurrentJumpVelocity;

	/// <summary>
	/// When set, Update counts JumpDelay down and fires SetNormalJump once it reaches zero.
	/// </summary>
	private bool JumpAfterDelay;

	private float JumpDelay;

	private bool IsFalling;

	private float TimeSinceFallingStart;

	private float TimeSinceOutPlatform;

	private float TimeSinceNotHitCollider;

	/// <summary>
	/// JumpTo switches between UpGravity and DownGravity by the sign of CurrentJumpVelocity;
	/// FreeFalling and the post-flight fall use whatever value is current.
	/// </summary>
	private float Gravity;

	private bool IsFirstJump;

	private bool IsSecondJump;

	private bool CanSecondJump;

	private bool IsSmallJump;

	private bool IsSpringJump;

	/// <summary>
	/// Count of jumps since landing. SetNormalJump refuses once it reaches JumpMaxCount, and
	/// LandingOnGround resets it.
	/// </summary>
	private int CurrentJumpCount;

	[HideInInspector]
	public bool IsFly;

	public bool IsSprint;

	/// <summary>
	/// Set when a flight or sprint ends. ExcuteFlyOrSprintOver then applies gravity and clears
	/// obstacles until LandingOnGround resets it.
	/// </summary>
	public bool IsFlyOrSprintOver;

	/// <summary>
	/// X speed saved when flight starts and restored by ExcuteFlyAndSprint when it ends.
	/// </summary>
	private float BeforeFlyVelocity;

	private float FlyTime;

	private float FlyStartTime;

	private float FlyTempHigh;

	private float FlyDistance;

	private float FlyStartDistance;

	/// <summary>
	/// Vertical speed of the fall after flight, reset to 0 at flight start and end.
	/// </summary>
	private float FlyOrSprintCurrentVelocity;

	[HideInInspector]
	public bool IsAutoCollect;

	public bool IsAutoCollectBothWay;

	/// <summary>
	/// Chooses which auto-collect limit ExcuteAutoCollectAll counts down: duration when true,
	/// distance when false.
	/// </summary>
	private bool isTimeCollect;

	private float TimeSinceAutoCollectStart;

	[HideInInspector]
	public bool isInvincible;

	private bool isTimeInvincible;

	public bool isChangeScale;

	private bool isTimeChangeScale;

	[HideInInspector]
	public bool isProtect;

	/// <summary>
	/// Remaining seconds of timed protection. -1 marks protection with no timer, which
	/// ExcuteIgnoreHurt leaves alone.
	/// </summary>
	private float protectTime;

	/// <summary>
	/// Grace period after protection or flight ends. While set, ExcuteIgnoreHurt counts down
	/// ignoreHurtDuration and blinks the player through IsCloaking.
	/// </summary>
	[HideInInspector]
	public bool isProtectOver;

	private bool isCloaking;

	private bool isClearObstacle;

	private bool isTimeClearObstacle;

	[HideInInspector]
	public bool isUsePropDead;

	public bool IsOnGround;

	private bool IsOutGround;

	private bool IsSliding;

	private GamePlayer.DeathType deathType;

	public bool IsRollingPress;

	private bool IsRolling;

	private bool IsRolled;

	private float TimeSinceRollStart;

	/// <summary>
	/// Roll length per unit of speed: at speed 10 the roll lasts 0.7 s, and at 14 it gives 0.98,
	/// clamped to 0.75.
	/// </summary>
	private float RollDurationFactor = 0.07f;

	private float RollDuration;

	/// <summary>
	/// Points followed one by one by ActionSpecialPathsSplit; OnDrawGizmos draws them in the
	/// editor.
	/// </summary>
	private Vector3[] specialPaths;

	/// <summary>
	/// While true, iTween moves the transform. Update then only mirrors pause state and re-projects
	/// currentPosition onto the track.
	/// </summary>
	public bool isActing;

	/// <summary>
	/// Set by OnMoveComplete after a finished path. The next TrackBlockBorder trigger makes that
	/// block current and clears the flag.
	/// </summary>
	public bool isChangeCurrentTrackBlock;

	private bool changePoint;

	private iTween.EaseType easeType = iTween.EaseType.linear;

	private float specialSpeed;

	/// <summary>
	/// Position within specialPaths for the chained MoveTo calls in OnActingComplete.
	/// </summary>
	private int index;

	/// <summary>
	/// Stuck state: with no acceleration the path step is zero. StuckAccel adds extra speed until
	/// Update sees the player back within the camera distance.
	/// </summary>
	public bool IsStucking;

	public bool IsStuckByStep;

	public bool IsStuckingAccel;

	public bool IsStuckingAccelTwice;

	private float StuckingAccelVelocity;

	/// <summary>
	/// Divides the camera's _2dDistanceX to get the catch-up speed: a distance of 8 adds 4 units
	/// per second.
	/// </summary>
	private float StuckingAccelDuration = 2f;

	public CapsuleCollider mCollider;

	private Vector2 slideCollider = new Vector2(0.5f, 1f);

	/// <summary>
	/// Vertical target written by JumpTo, FreeFalling, flight and the post-flight fall. Update uses
	/// it instead of the path height while IsAffectedByGravity is true.
	/// </summary>
	private float playerYPosition;

	public int Score;

	public int RewardCoins;

	public int RuYiRewardCoins;

	public int PetRewardCoins;

	public int HistoryHighScore;

	private int backGroundChangeCount;

	/// <summary>
	/// Length of the landground clip, used to delay PlayerMovingOn so movement starts after the
	/// landing animation.
	/// </summary>
	private float delayTime;

	[HideInInspector]
	public int reliveCount;

	/// <summary>
	/// Kill sets it when it spends the revive prop; once set, Kill no longer tries the prop.
	/// </summary>
	private bool isUseDieProp;

	private GamePlayer.WeightType preWeightType;

	private GamePlayer.WeightType currentWeightType;

	private GamePlayer.WeightType targetWeightType;

	/// <summary>
	/// Set by SetNextWeightType; GetMoveToNextWeightPositionIncreaseVelocity returns a nonzero
	/// speed only while it is true.
	/// </summary>
	public bool PlayerMoveToNextWeightPosition;

	private GamePlayer.TempType currentTempType;

	/// <summary>
	/// PvP speed bonus, kept within 0 to incrementMax. It is added to x speed in
	/// GetPlayerVelocityMagnitude and in sync messages.
	/// </summary>
	protected float incrementVelocity;

	/// <summary>
	/// Once StopMoveInPvP sets it, Update returns at its first line every frame.
	/// </summary>
	protected bool stopMoveInPVP;

	protected float timeStartInPvp;

	/// <summary>
	/// Highest PvP speed step already announced, so the combo display plays only for newly reached
	/// steps.
	/// </summary>
	protected int lastIncreasePvpSpeed;

	private Transform checkGroundStart;

	private Transform checkGroundEnd;

	private SceneData sceneData;

	/// <summary>
	/// Number of environment switches granted so far; it sets the next threshold in
	/// CheckCanSwitchEnvirontment.
	/// </summary>
	public int switchCount;

	private int randomData;

	public bool isDiving;

	public bool isRideGoldFish;

	public bool isRideMount;

	private bool isHightCollider;

	private Vector3 start;

	private Vector3 end;

	private RaycastHit hit;

	/// <summary>
	/// Vertical speed of a free fall. FreeFalling builds it up by Gravity and zeroes it whenever a
	/// jump, ground or flight takes over.
	/// </summary>
	public float FreeFallingVelocity;

	/// <summary>
	/// Velocity along the track. SetPlayerVelocity rebuilds it from the absolute components of
	/// currentDirection times a speed.
	/// </summary>
	public Vector3 playerVelocity = new Vector3(12f, 0f, 0f);

	/// <summary>
	/// Speed saved before small and spring jumps. LandingOnGround and SetNormalJump restore it.
	/// </summary>
	public Vector3 tempPlayerVelocity = new Vector3(0f, 0f, 0f);

	public Vector3 currentDirection = Vector3.right;

	/// <summary>
	/// Accumulated by the DoApplyForce overloads and cleared by DoResetForce.
	/// </summary>
	public Vector3 playerForce = Vector3.zero;

	public float Min_Player_Speed = 14f;

	public float Max_Player_Speed = 40f;

	/// <summary>
	/// Spawn point that Reset puts the transform and currentPosition back to.
	/// </summary>
	private Vector3 sourPosition = new Vector3(-48f, 16.8f, 0f);

	private Vector3 sourRotation = new Vector3(0f, 90f, 0f);

	private float Min_Jump_Velocity = 17f;

	private float Max_Jump_Velocity = 17f;

	private int Max_Jump_Count = 2;

	private float DownGravity = 100f;

	private float UpGravity = 80f;

	/// <summary>
	/// With UpGravity 80 the first jump rises for about 23.664 / 80 ≈ 0.30 s and peaks about
	/// 23.664² / 160 ≈ 3.5 units up.
	/// </summary>
	private float FirstJumpVelocity = 23.664f;

	/// <summary>
	/// Applied by ExcuteJump when the second jump begins; it peaks about 21.128² / 160 ≈ 2.8 units
	/// above the height at that moment.
	/// </summary>
	private float SecondJumpVelocity = 21.128f;

	private float SmallJumpVelocityY = 13.28f;

	private float SmallJumpUpVelocity = 11.4f;

	private float SmallJumpDownVelocity = 11.4f;

	private float SmallJumpVelocityX = 14f;

	private float SpringJumpVelocityY = 28.3f;

	private float SpringJumpVelocityX = 28.2f;

	private int JumpMaxCount = 2;

	/// <summary>
	/// With UpGravity 80 a springboard jump keeps rising for one second.
	/// </summary>
	private float SpringBoardJumpVelocity = 80f;

	public float ShowFloatingPlateBetweenDistance = 30f;

	/// <summary>
	/// Chooses the flight end test in ExcuteFlyAndSprint: elapsed time when true, TrackDistance
	/// travelled when false.
	/// </summary>
	private bool isTimeFly = true;

	private float FlyHigh = 13.5f;

	private float FlyVelocityForFly = 30f;

	private float FlyVelocityForSprint = 40f;

	private float FlyOverCleanObstacleForwardDistance = 20f;

	/// <summary>
	/// A value of -1 in this and the following duration and distance fields means no limit has been
	/// set yet. The Set* methods overwrite them before the Excute* methods read them.
	/// </summary>
	private float AutoCollectDuration = -1f;

	private float AutoCollectDistance = -1f;

	private float invincibleDuration = -1f;

	private float invincibleDistance = -1f;

	private float invincibleStartDistance = -1f;

	private float changeScaleStartDistance = -1f;

	private float changeScaleDuration = -1f;

	private float changeScaleDistance = -1f;

	private Vector3 originalScale = Vector3.one;

	/// <summary>
	/// Factor SetChangeScale multiplies the current scale by: 2 doubles the player.
	/// </summary>
	private float scale = 2f;

	private float ignoreHurtDuration = 2f;

	/// <summary>
	/// Blink interval: during the grace period, IsCloaking toggles every 0.2 s.
	/// </summary>
	private float cloakingDuration = 0.2f;

	/// <summary>
	/// Sphere sweep used by ExcuteClearAllObstacleInScreen. It starts clearObstacleRelativePos
	/// behind the player and runs clearObstacleRayDistance forward, with this radius by default.
	/// </summary>
	private float clearObstacleRadius = 10f;

	private float clearObstacleRelativePos = 20f;

	private float clearObstacleRayDistance = 30f;

	private float clearObstacleDistance = -1f;

	private float clearObstacleStartDistance = -1f;

	private float clearObstacleDuration = -1f;

	public bool isYCheck = true;

	/// <summary>
	/// True while track surface is under the player. It goes false over a cliff block without a
	/// floating board, which lets FreeFalling start.
	/// </summary>
	private bool IsOverGround = true;

	/// <summary>
	/// Point on the track path found each frame by CalPointAlongTrackBlock; its y is the ground
	/// height used for landing and shadow.
	/// </summary>
	public Vector3 currentPosition = Vector3.zero;

	public Vector3 PrePosition = Vector3.zero;

	public Vector3 tempVec3 = Vector3.zero;

	/// <summary>
	/// Name of the path that is running. ActionSpecialPaths ignores a request with the same name,
	/// and OnMoveComplete clears it.
	/// </summary>
	private string currentItweenPathName = string.Empty;

	/// <summary>
	/// Actions queued for the next PvP sync, at most actionMax of them, cleared after each send.
	/// </summary>
	protected List<ActionItem> actionList = new List<ActionItem>();

	protected int actionMax = 5;

	protected float incrementMax = 6f;

	/// <summary>
	/// Starts far below any real distance, so the first multiple-of-4 distance always triggers a
	/// sync.
	/// </summary>
	protected int lastSyncDistance = -1000;

	/// <summary>
	/// Effects with a timeout. CheckEffectPlayingList counts them down and turns them off.
	/// </summary>
	private Dictionary<EffectType, effectPlaying> effectPlayingList = new Dictionary<EffectType, effectPlaying>();

	private List<TrackBlock> modeSwitchCacheActiveTrackBlock = new List<TrackBlock>();

	private List<TrackBlock> modeSwitchCacheOldTrackBlock = new List<TrackBlock>();

	/// <summary>
	/// Blocks attached ahead of and including the current one. CalPointAlongTrackBlock and
	/// SaveSceneData extend it, and AttachTrackBlock moves passed blocks to oldTrackBlock.
	/// </summary>
	private List<TrackBlock> activeTrackBlock = new List<TrackBlock>();

	private List<TrackBlock> oldTrackBlock = new List<TrackBlock>();

	/// <summary>
	/// Snapshot taken by InitWaitDestroyBlock and consumed by ClearScene.
	/// </summary>
	public List<TrackBlock> waitDestroyBlockList = new List<TrackBlock>();

	public PrefabManager.CharacterType currentCharacterType = PrefabManager.CharacterType.Adou;

	/// <summary>
	/// Base spacing for environment switches after the first; see CheckCanSwitchEnvirontment.
	/// </summary>
	private float swithcDistance = 1000f;

	private static GamePlayer _instance;

	/// <summary>
	/// The setter writes only when the value differs; Reset bypasses it and writes status directly.
	/// </summary>
	public PlayerStatus Status
	{
		get
		{
			return status;
		}
		set
		{
			if (value != status)
			{
				status = value;
			}
		}
	}

	public static GamePlayer Instance
	{
		get
		{
			return _instance;
		}
	}

	public Transform CacheTransform
	{
		get
		{
			return cacheTransform;
		}
	}

	public Vector3 Position
	{
		get
		{
			if (cacheTransform != null)
			{
				return cacheTransform.position;
			}
			return base.transform.position;
		}
	}

	/// <summary>
	/// X position minus 38.8, truncated toward zero. At x = 438.8 this gives 400, and positions
	/// below 38.8 give 0 or less.
	/// </summary>
	public int PVPDistance
	{
		get
		{
			return (int)(Position.x - 38.8f);
		}
	}

	/// <summary>
	/// Seconds since PlayerMovingOn stored timeStartInPvp.
	/// </summary>
	public float PVPDuration
	{
		get
		{
			return Time.time - timeStartInPvp;
		}
	}

	public float Accelveloctity
	{
		get
		{
			return accelVelocity;
		}
		set
		{
			if (value != accelVelocity)
			{
				accelVelocity = value;
			}
		}
	}

	public LaneType CurrentLaneType
	{
		get
		{
			return currentLaneType;
		}
		set
		{
			if (currentLaneType != value)
			{
				currentLaneType = value;
			}
		}
	}

	/// <summary>
	/// While flying, the setter always shows the Player layer and stores false, whatever value is
	/// passed. Otherwise it hides or shows that layer through the camera mask and stores the value.
	/// </summary>
	public bool IsCloaking
	{
		get
		{
			return isCloaking;
		}
		set
		{
			if (IsFly)
			{
				GameCameraController.Instance.openMask(LayerMask.NameToLayer("Player"));
				isCloaking = false;
			}
			else
			{
				if (value)
				{
					GameCameraController.Instance.closeMask(LayerMask.NameToLayer("Player"));
				}
				else
				{
					GameCameraController.Instance.openMask(LayerMask.NameToLayer("Player"));
				}
				isCloaking = value;
			}
		}
	}

	/// <summary>
	/// The high score is read from PlayerPrefs under "HighScore" plus the main player id, with 0 if
	/// absent.
	/// </summary>
	public void SetResult(int score, int rewardCoins, int ruyiRewardCoins, int petRewardCoins)
	{
		Score = score;
		RewardCoins = rewardCoins;
		RuYiRewardCoins = ruyiRewardCoins;
		PetRewardCoins = petRewardCoins;
		HistoryHighScore = PlayerPrefs.GetInt("HighScore" + TSingleton<EntityManager>.Instance.MainPlayerID, 0);
	}

	public WeightType CurrentWeightType
	{
		get
		{
			return currentWeightType;
		}
	}

	public WeightType TargetWeightType
	{
		get
		{
			return targetWeightType;
		}
	}

	public TempType CurrentTempType
	{
		get
		{
			return currentTempType;
		}
	}

	/// <summary>
	/// Counts how many multiples of 150 the mark crossed. Going from 290 to 310 crosses one (1 →
	/// 2), so the bonus grows by 0.2 and the combo shows 10. The method does nothing outside PvP.
	/// </summary>
	public void ChangeVelocityByMark(float oldMark, float incMark)
	{
		if (!TSingleton<PVPManager>.Instance.PvPMode)
		{
			return;
		}
		int num = (int)(oldMark / 150f);
		int num2 = (int)((oldMark + incMark) / 150f);
		if (num2 > num)
		{
			incrementVelocity += 0.2f * (num2 - num);
			incrementVelocity = Mathf.Clamp(incrementVelocity, 0f, incrementMax);
			InGamePanel.Instance.SpeedComboPlay(10 * (num2 - num));
		}
	}

	/// <summary>
	/// Runs each frame outside PvP and does nothing in the WeightControl style.
	/// </summary>
	private void ChangeVelocityByDistanceInNormal()
	{
		int num = (int)NormalTrackDistance;
		if (TSingleton<EnvironmentManager>.Instance.IsEnvironmentStyle(EnvironmentDefine.EnvironmentStyle.WeightControl))
		{
			return;
		}
		if (GameController.Instance.IsInGameMode(MissionType.ENDLESS_TYPE))
		{
			// Fires on every frame whose truncated distance equals a threshold, so the notice can
			// be requested on several frames in a row.
			if (num == 600 || num == 1200 || num == 1900 || num == 2600 || num == 3300 || num == 4000)
			{
				InGamePanel.Instance.ShowGameNotice(1);
			}
		}
		// Step table by distance; for example, 1250 gives 14.5. Flight, spring jumps and riding
		// the fish keep their own speed, and distance 0 leaves the speed alone.
		if (!IsFly && !IsSpringJump && !isRideGoldFish && num > 0)
		{
			if (num < 600)
			{
				SetPlayerVelocity(13f);
			}
			else if (num >= 600 && num < 1200)
			{
				SetPlayerVelocity(14f);
			}
			else if (num >= 1200 && num < 1900)
			{
				SetPlayerVelocity(14.5f);
			}
			else if (num >= 1900 && num < 2600)
			{
				SetPlayerVelocity(15f);
			}
			else if (num >= 2600 && num < 3300)
			{
				SetPlayerVelocity(16f);
			}
			else if (num >= 3300 && num < 4000)
			{
				SetPlayerVelocity(17f);
			}
			else if (num >= 4000)
			{
				SetPlayerVelocity(17.5f);
			}
		}
	}

	/// <summary>
	/// Every 400 units of PVPDistance adds 1 to a base of 12, so 850 gives step 2 and speed 14. The
	/// combo plays 50 per newly reached step.
	/// </summary>
	private void ChangeVelocityByDistanceInPVP()
	{
		int num = PVPDistance / 400;
		if (!IsFly && !IsSpringJump && !isRideGoldFish && num > 0)
		{
			SetPlayerVelocity(12 + num);
			if (num > lastIncreasePvpSpeed)
			{
				InGamePanel.Instance.SpeedComboPlay(50 * (num - lastIncreasePvpSpeed));
				lastIncreasePvpSpeed = num;
				Log.Error("newSpeed={0}, num={1}", playerVelocity.ToString("F4"), num - lastIncreasePvpSpeed);
			}
		}
	}

	/// <summary>
	/// Only queues in PvP. When the list already holds actionMax items, the entry at the end is
	/// removed before the new one is added, so the count never exceeds actionMax.
	/// </summary>
	public ActionItem Action
	{
		set
		{
			if (TSingleton<PVPManager>.Instance.PvPMode)
			{
                if (actionList.Count >= actionMax)
                {
                    actionList.RemoveAt(actionList.Count - 1);
                }
                actionList.Add(value); 
			}
		}
	}

	/// <summary>
	/// Moves one step heavier (forward) or lighter, and does nothing at WeightDead or Normal
	/// respectively. The UI is told only in the WeightControl style, and the over-weight flag is
	/// raised only when stepping forward into WeightWarning1.
	/// </summary>
	public void SetNextWeightType(bool forward = false)
	{
		if (currentWeightType == WeightType.WeightDead && forward || currentWeightType == WeightType.Normal && !forward)
		{
			return;
		}
		preWeightType = currentWeightType;
		currentWeightType = ((!forward) ? (currentWeightType - 1) : (currentWeightType + 1));
		PlayerMoveToNextWeightPosition = true;
		if (InGamePanel.Instance != null && TSingleton<EnvironmentManager>.Instance.CurrentEnvironmentStyle == EnvironmentDefine.EnvironmentStyle.WeightControl)
		{
			bool isOverWeight = forward && currentWeightType == WeightType.WeightWarning1;
			InGamePanel.Instance.UpdateWeightInfo(currentWeightType, isOverWeight);
		}
		SetCharacterScaleWithWeightType(currentWeightType);
	}

	/// <summary>
	/// True once the current weight has reached or passed the target.
	/// </summary>
	public bool IsGoalTargetWeight()
	{
		return (currentWeightType < targetWeightType) ? false : true;
	}

	/// <summary>
	/// Moves the temperature one step, clamped to None..Temp6. In level 3 with tutorial 107,
	/// reaching Temp4 marks the tutorial ready after 0.2 s.
	/// </summary>
	public void SetNextTempType(bool forward = false)
	{
		if (currentTempType == TempType.Temp6 && forward || currentTempType == TempType.None && !forward)
		{
			return;
		}
		currentTempType = ((!forward) ? (currentTempType - 1) : (currentTempType + 1));
		InGamePanel.Instance.UpdateTempInfo(currentTempType);
		if (TSingleton<LevelManager>.Instance.Level == 3 && GameController.TutorialId == 107 && currentTempType == TempType.Temp4)
		{
			GameController.Instance.Tutorial = true;
			BackgroundWorker.Instance.Play(0.2f, GameController.Instance.SetTutorialReady);
		}
	}

	/// <summary>
	/// Maps each weight to a uniform scale from 1.0 (Normal) to 1.7 (WeightDead), overwriting any
	/// previous localScale.
	/// </summary>
	public void SetCharacterScaleWithWeightType(WeightType type)
	{
		float num = 1f;
		switch (type)
		{
		case WeightType.Normal:
			num = 1f;
			break;
		case WeightType.Weight1:
			num = 1.2f;
			break;
		case WeightType.Weight2:
			num = 1.3f;
			break;
		case WeightType.WeightWarning1:
			num = 1.4f;
			break;
		case WeightType.WeightWarning2:
			num = 1.5f;
			break;
		case WeightType.WeightWarning3:
			num = 1.6f;
			break;
		case WeightType.WeightDead:
			num = 1.7f;
			break;
		default:
			num = 1f;
			break;
		}
		cacheTransform.localScale = Vector3.one * num;
	}

	/// <summary>
	/// Only food materials count, and only in the WeightControl style or a tutorial: Sweet makes
	/// the player heavier and Friut lighter.
	/// </summary>
	public void FoodMaterialCollect(ItemDefine.ItemType itemType)
	{
		if (ItemDefine.GetGeneralItemType(itemType) != ItemDefine.ItemGeneralType.FoodMaterial)
		{
			return;
		}
		if (TSingleton<EnvironmentManager>.Instance.CurrentEnvironmentStyle == EnvironmentDefine.EnvironmentStyle.WeightControl || GameController.Instance.Tutorial)
		{
			if (itemType == ItemDefine.ItemType.Sweet)
			{
				SetNextWeightType(true);
			}
			else if (itemType == ItemDefine.ItemType.Friut)
			{
				SetNextWeightType();
			}
			if (GameController.Instance.Tutorial && GameController.TutorialId == 10)
			{
				BackgroundWorker.Instance.Play(0.7f, GameController.Instance.SetTutorialReady);
			}
		}
	}

	/// <summary>
	/// Coroutine that waits, then casts the random integer to a WeightType, where 3, 4 and 5 are
	/// WeightWarning1 to WeightWarning3.
	/// </summary>
	public IEnumerator DelayShowWeightTraget(float delay)
	{
		yield return new WaitForSeconds(delay);
		int weight = CoreUtility.Random(3f, 5f);
		ShowWeightTarget((WeightType)weight);
	}

	public void ShowWeightTarget(WeightType targetWeightType)
	{
		this.targetWeightType = targetWeightType;
		if (InGamePanel.Instance != null)
		{
			InGamePanel.Instance.ShowWeightTarget(targetWeightType);
		}
	}

	public bool IsDeadWeightType()
	{
		return (currentWeightType != WeightType.WeightDead) ? false : true;
	}

	public bool IsOverWeightType()
	{
		return (currentWeightType < WeightType.Weight1) ? false : true;
	}

	/// <summary>
	/// The weight ordinal as a float: Normal gives 0 and WeightDead gives 6.
	/// </summary>
	public float GetDistanceWithPlayerWeightType()
	{
		return (int)currentWeightType;
	}

	/// <summary>
	/// +2 when the last step was heavier, -2 when lighter, 0 once movement to the new weight
	/// position is off.
	/// </summary>
	public float GetMoveToNextWeightPositionIncreaseVelocity()
	{
		if (PlayerMoveToNextWeightPosition)
		{
			return (currentWeightType <= preWeightType) ? (-2f) : 2f;
		}
		return 0f;
	}

	/// <summary>
	/// Static check on the enum order: WeightWarning1 and everything heavier count as warning.
	/// </summary>
	public static bool IsWarningWeight(WeightType weightType)
	{
		if (weightType >= WeightType.WeightWarning1)
		{
			return true;
		}
		return false;
	}

	public void ResetWeightControlData()
	{
		PlayerMoveToNextWeightPosition = false;
		preWeightType = WeightType.Normal;
		currentWeightType = WeightType.Normal;
		targetWeightType = WeightType.Normal;
	}

	public List<TrackBlock> ModeSwitchCacheActiveTrackBlock
	{
		get
		{
			return modeSwitchCacheActiveTrackBlock;
		}
	}

	public List<TrackBlock> ModeSwitchCacheOldTrackBlock
	{
		get
		{
			return modeSwitchCacheOldTrackBlock;
		}
	}

	public List<TrackBlock> ActiveTrackBlock
	{
		get
		{
			return activeTrackBlock;
		}
	}

	public List<TrackBlock> OldTrackBlock
	{
		get
		{
			return oldTrackBlock;
		}
	}

	public SceneData GetSceneData()
	{
		return sceneData;
	}

	/// <summary>
	/// Only in the Normal style. First it attaches every block the TrackBlockManager queue has
	/// ready after the last active block. Then it records each active block from CurrentTrackBlock
	/// onward with its id and position, plus player, camera, sky and segment state.
	/// CurrentTrackBlock must not be null.
	/// </summary>
	public void SaveSceneData()
	{
		if (TSingleton<EnvironmentManager>.Instance.CurrentEnvironmentStyle == EnvironmentDefine.EnvironmentStyle.Normal)
		{
			sceneData = new SceneData();
			TrackBlock trackBlock = null;
			bool flag = false;
			sceneData.m_PlayerPosition = cacheTransform.position;
			if (this.activeTrackBlock != null)
			{
				if (this.activeTrackBlock.Count > 0)
				{
					trackBlock = this.activeTrackBlock[this.activeTrackBlock.Count - 1];
					while (TSingleton<TrackBlockManager>.Instance.TrackBlockQueneReady())
					{
						// Passes the last block by ref; the manager links a new block after it and
						// leaves the new block in trackBlock for the next pass.
						TSingleton<TrackBlockManager>.Instance.AttachTrackBlock(ref trackBlock);
						if (trackBlock != null && !this.activeTrackBlock.Contains(trackBlock))
						{
							this.activeTrackBlock.Add(trackBlock);
						}
					}
				}
				for (int i = 0; i < this.activeTrackBlock.Count; i++)
				{
					trackBlock = this.activeTrackBlock[i];
					// Recording starts at the current block; blocks before it in the list are
					// skipped.
					if (trackBlock == CurrentTrackBlock)
					{
						flag = true;
					}
					if (!flag)
					{
						continue;
					}
					// Set only when the block at index 0 is itself recorded, which happens when
					// the current block is first in the list.
					if (i == 0)
					{
						sceneData.m_FirstTrackBlockPosition = trackBlock.CacheTransform.position;
					}
					if (trackBlock == CurrentTrackBlock)
					{
						sceneData.m_CurrentTrackBlockIndex = i;
					}
					IdPosition idPosition = new IdPosition();
					idPosition.Id = trackBlock.blockId;
					idPosition.position = trackBlock.CacheTransform.position;
					sceneData.m_ActiveTrackBlockList.Add(idPosition);
				}
			}
			sceneData.m_CurrentTrackBlockId = CurrentTrackBlock.blockId;
			sceneData.m_CurrentTrackSegment = currentSegment;
			sceneData.m_CurrentPosition = currentPosition;
			sceneData.m_SkyId = TSingleton<EnvironmentManager>.Instance.CurrentSkyId;
			sceneData.m_CurrentCameraPosition = GameCameraController.Instance.cacheTransform.position;
		}
	}

	/// <summary>
	/// Takes a snapshot of both block lists so ClearScene can destroy them later, even if the lists
	/// change meanwhile.
	/// </summary>
	public void InitWaitDestroyBlock()
	{
		if (waitDestroyBlockList == null)
		{
			waitDestroyBlockList = new List<TrackBlock>();
		}
		waitDestroyBlockList.Clear();
		waitDestroyBlockList.AddRange(activeTrackBlock);
		waitDestroyBlockList.AddRange(oldTrackBlock);
	}

	/// <summary>
	/// Calls ClearScene by name through Invoke after the delay, 1.5 s by default.
	/// </summary>
	public void DelayClearScene(float delay = 1.5f)
	{
		Invoke("ClearScene", delay);
	}

	/// <summary>
	/// Destroys only blocks that are still active and enabled, then empties the snapshot.
	/// </summary>
	private void ClearScene()
	{
		if (waitDestroyBlockList != null && waitDestroyBlockList.Count > 0)
		{
			foreach (TrackBlock waitDestroyBlock in waitDestroyBlockList)
			{
				if (waitDestroyBlock != null && waitDestroyBlock.gameObject.activeSelf && waitDestroyBlock.enabled)
				{
					waitDestroyBlock.DestroySelf();
				}
			}
			waitDestroyBlockList.Clear();
		}
	}

	/// <summary>
	/// Fills animationArray early so PlayAnimation has names before Start runs. It also finds the
	/// two ground-check children by name.
	/// </summary>
	private void Awake()
	{
		_instance = this;
        cacheTransform = gameObject.transform;
		FillCharacterAnimation();
		checkGroundStart = base.transform.FindChild("CheckGroundStart");
		checkGroundEnd = base.transform.FindChild("CheckGroundEnd");
		NormalToOnMountAniDic = new Dictionary<string, string>();
	}

	/// <summary>
	/// Order matters: the avatar must exist under playerMesh before its Animation component is
	/// looked up, and Reset needs animObject because SetCharacter enumerates its states.
	/// </summary>
	private void Start()
	{
		CreateCharacter();
		animObject = playerMesh.GetComponentInChildren<Animation>();
		FillCharacterAnimation();
		FillCharacterEffect();
		currentPosition = cacheTransform.position;
		mCollider = base.transform.collider as CapsuleCollider;
		TSingleton<EffectEventManager>.Instance.RegisterEffctCallBackFun();

        Reset();
        TSingleton<PVPManager>.Instance.Init();
	}

	/// <summary>
	/// Visitors get avatar id 1002; others read "Avatar" from the main player's entity component.
	/// The config's avatarid is matched against CharacterType names, and with no match
	/// currentCharacterType keeps its previous value. A missing avatar id logs and returns before
	/// anything is created.
	/// </summary>
	public void CreateCharacter()
	{
		int num = -1;
		if (SceneManager.GetManager.currentLoginMode == LoginMode.Visitor)
		{
			num = 1002;
		}
		else
		{
			EntityBaseComponent mainPlayerComponent = TSingleton<EntityManager>.Instance.GetMainPlayerComponent<EntityBaseComponent>();
			num = mainPlayerComponent.GetValueT("Avatar", -1);
		}
		if (num <= 0)
		{
			Log.Error("Avator ID 不存在 ");
			return;
		}
		CharacterConfig characterConfig = ConfigManager.GetCharacterConfig(num);
		Array values = Enum.GetValues(typeof(PrefabManager.CharacterType));
		foreach (PrefabManager.CharacterType item in values)
		{
			string name = Enum.GetName(typeof(PrefabManager.CharacterType), item);
			if (name == characterConfig.avatarid)
			{
				currentCharacterType = item;
				break;
			}
		}
		GameObject gameObject = UnityEngine.Object.Instantiate(TSingleton<PrefabManager>.Instance.GetCharacterPrefab(currentCharacterType)) as GameObject;
		if (playerMesh != null && gameObject != null)
		{
			gameObject.transform.parent = playerMesh;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localEulerAngles = Vector3.zero;
			CoreUtility.setGameObject_layer(gameObject.transform, playerMesh.gameObject.layer);
		}
	}

	/// <summary>
	/// The first switch is granted at 700 units of normal distance. After that each threshold is
	/// 1000 + switchCount × 2000, so 3000, then 5000. Every granted switch increments switchCount,
	/// so each threshold fires once.
	/// </summary>
	public bool CheckCanSwitchEnvirontment()
	{
		if (switchCount == 0 && NormalTrackDistance >= 700f)
		{
			switchCount++;
			return true;
		}
		if (switchCount > 0)
		{
			float num = swithcDistance + (float)(switchCount * 2) * swithcDistance;
			if (NormalTrackDistance >= num)
			{
				switchCount++;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// IsFirstJump is cleared first so LandingOnGround's early return for a rising first jump
	/// doesn't apply; then the player snaps onto the path height.
	/// </summary>
	public void OnLandReset()
	{
		IsFirstJump = false;
		LandingOnGround();
		cacheTransform.position = currentPosition;
		playerYPosition = currentPosition.y;
		CurrentJumpVelocity = 0f;
	}

	/// <summary>
	/// Per-frame driver. It exits early for a PvP stop or a special path, freezes for Hold, Dead,
	/// Terminal or pause, and otherwise runs the timers, advances along the track, applies the
	/// vertical state, resolves landing and falling, and updates speed.
	/// </summary>
	private void Update()
	{
        if (stopMoveInPVP)
		{
			return;
		}
        // During a special path only pause is mirrored to iTween and the shadow is hidden. Track
        // projection still runs so segment and block tracking stay current.
        if (isActing)
		{
			if (GameController.Instance.IsPause)
			{
				iTween.Pause(base.gameObject, true);
			}
			else
			{
				iTween.Resume(base.gameObject, true);
			}
			if (playerShadow.gameObject.activeInHierarchy)
			{
				playerShadow.gameObject.SetActive(false);
			}
			CalPointAlongTrackBlock(CurrentTrackBlock, currentPosition.y, out currentPosition, out currentDirection);
			return;
		}
        if (TSingleton<PVPManager>.Instance.PvPMode && InGamePanel.Instance)
		{
			InGamePanel.Instance.UpdateSpeedProgress(GetPlayerVelocityMagnitude());
			InGamePanel.Instance.UpdatePVPPosition(PVPDistance);
		}
		// WaitToDie turns into Dead here only for Visitor logins or tutorials; other non-Player
		// modes stay in WaitToDie.
		if (GameController.Instance != null && IsPlayerInStatus(PlayerStatus.WaitToDie) && SceneManager.GetManager.currentLoginMode != LoginMode.Player)
		{
			if (SceneManager.GetManager.currentLoginMode == LoginMode.Visitor || GameController.Instance.Tutorial)
			{
				Status = PlayerStatus.Dead;
				GameCameraController.Instance.SetCameraShake(0.2f, 0.2f);
			}
		}
		if (IsPlayerInStatus(PlayerStatus.Terminal) || IsPlayerInStatus(PlayerStatus.Hold) || IsPlayerInStatus(PlayerStatus.Dead) || GameController.Instance.IsPause)
		{
			if (IsPlayerInStatus(PlayerStatus.Hold))
			{
				PlayEffect(EffectType.Run, false, Vector3.zero, -1f);
				PlayEffect(EffectType.Roll, false, Vector3.zero, -1f);
				// Queues idle only when neither idle clip is already playing, so idles don't stack
				// up every frame.
				if (!animObject.IsPlaying(animationArray[0]) && !animObject.IsPlaying(animationArray[1]))
				{
					PlayAnimation(AnimType.Idle01, true, true);
				}
			}
		}
		else
		{
			// These steps run before the path step, so jump, fall and flight have already written
			// playerYPosition when the position is applied below.
			CheckStartAndTerminal();
			AdjustAnimationSpeed();
			ExcuteIgnoreHurt();
			ExcuteJump();
			ExcuteRoll();
			ExcuteInvincible();
			ExcuteChangeScale();
			ExcuteAutoCollectAll();
			ExcuteClearObstacle();
			ExcuteFlyAndSprint();
			ExcuteFlyOrSprintOver();
			CheckEffectPlayingList();
			FreeFalling();
			SendPVPSyncMessage();
			StopMoveInPvP();
			if (CurrentTrackBlock == null)
			{
				CurrentTrackBlock = GameController.Instance.trackRoot;
			}
			float num = 0f;
			// A segment needs at least two path points; otherwise the player doesn't move along
			// the track this frame.
			if (CurrentTrackBlock != null && CurrentTrackBlock.TrackBlockVectorPath != null && CurrentTrackBlock.TrackBlockVectorPath.Count > 1)
			{
				num = CalPointAlongTrackBlock(CurrentTrackBlock, currentPosition.y, out currentPosition, out currentDirection);
				if (GameController.Instance != null && status > PlayerStatus.Start)
				{
					TrackDistance += GetPlayerVelocityMagnitude() * Time.smoothDeltaTime;
					if (TSingleton<EnvironmentManager>.Instance != null && TSingleton<EnvironmentManager>.Instance.CurrentEnvironmentStyle == EnvironmentDefine.EnvironmentStyle.Normal)
					{
						NormalTrackDistance += GetPlayerVelocityMagnitude() * Time.smoothDeltaTime;
					}
				}
				if (IsStucking && IsStuckingAccel)
				{
					// Catch-up acceleration ends once the horizontal gap to the camera is within
					// _2dDistanceX.
					float num2 = Mathf.Abs(GameCameraController.Instance.cacheTransform.position.x - cacheTransform.position.x);
					if (num2 <= GameCameraController.Instance._2dDistanceX)
					{
						IsStucking = false;
						IsStuckingAccel = false;
						IsStuckingAccelTwice = false;
					}
				}
				// Turns toward the segment direction at a blend rate of 10 × dt, then re-applies
				// the speed so the velocity follows the new direction.
				if (currentDirection.sqrMagnitude > float.Epsilon)
				{
					base.transform.forward = Vector3.Lerp(base.transform.forward, currentDirection, Time.smoothDeltaTime * 10f).normalized;
					SetPlayerVelocity(playerVelocity.magnitude);
				}
				tempVec3 = currentPosition;
				// On the ground the player sits on the path height; in any airborne state the
				// computed playerYPosition is used instead.
				if (IsAffectedByGravity())
				{
					tempVec3.y = playerYPosition;
				}
				cacheTransform.position = tempVec3;
			}
			if (JumpAfterDelay)
			{
				JumpDelay -= Time.smoothDeltaTime;
				if (JumpDelay <= 0f)
				{
					SetNormalJump();
				}
			}
			Slide();
			// Over a cliff without a floating board, and not rising, ground support is lost and
			// FreeFalling takes over next frame.
			if (IsOverGround && CurrentTrackBlock != null && CurrentTrackBlock.IsCliffBlock() && !CurrentTrackBlock.FloatingBoardEnable && !IsJumpUp())
			{
				IsOverGround = false;
			}
			else if (!IsOverGround && CurrentTrackBlock != null && CurrentTrackBlock.FloatingBoardEnable)
			{
				IsOverGround = true;
			}
			// Value from before this frame's landing check, compared further down to detect the
			// frame the player touches ground.
			bool isOnGround = IsOnGround;
			if (IsOverGround)
			{
				// Lands when the vertical target has dropped below the path on a block that has
				// ground: a plain block, or a cliff with a floating board.
				if (IsFalling && playerYPosition < currentPosition.y && CurrentTrackBlock != null)
				{
					if (!CurrentTrackBlock.IsCliffBlock() || (CurrentTrackBlock.IsCliffBlock() && CurrentTrackBlock.FloatingBoardEnable))
					{
						if ((CheckJumping() && !IsJumpUp()) || ((!IsFly || !IsSprint) && IsFlyOrSprintOver))
						{
							Run();
						}
						OnLandReset();
						IsOnGround = true;
					}
				}
			}
			else
			{
				IsOnGround = false;
			}
			UpdateShadowPerformance(currentPosition, cacheTransform.position);
			randomData = UnityEngine.Random.Range(0, 9);
			if (CheckCanSwitchEnvirontment() && TSingleton<EnvironmentManager>.Instance.CurrentEnvironmentStyle == EnvironmentDefine.EnvironmentStyle.Normal && GameController.Instance.IsInGameMode(MissionType.ENDLESS_TYPE))
			{
				TSingleton<EnvironmentManager>.Instance.ChangeEnvironmentStyle(EnvironmentDefine.EnvironmentStyle.Boss);
			}
			// TimeSinceFallingStart restarts at 0 on the first frame the player is below the path.
			if (playerYPosition < currentPosition.y)
			{
				TimeSinceFallingStart += Time.smoothDeltaTime;
				if (!IsFalling)
				{
					TimeSinceFallingStart = 0f;
					IsFalling = true;
				}
			}
			else
			{
				IsFalling = false;
			}
			if (IsOnGround && !isOnGround && !IsRolling)
			{
				Run();
			}
			// Falling more than 6 units below the path kills the player.
			if (IsFalling && cacheTransform.position.y < currentPosition.y - 6f)
			{
				Kill(DeathType.Falling);
			}
			// Ground support comes back once the player is level with or above the path on a
			// non-cliff block.
			if (!IsOverGround && cacheTransform.position.y >= currentPosition.y && CurrentTrackBlock != null && !CurrentTrackBlock.IsCliffBlock())
			{
				IsOverGround = true;
			}
			TimeSinceGameStart += Time.smoothDeltaTime;
			if (TSingleton<PVPManager>.Instance.PvPMode)
			{
				ChangeVelocityByDistanceInPVP();
			}
			else
			{
				ChangeVelocityByDistanceInNormal();
			}
			InGamePanel.Instance.UpdatePropEffectTime(changeScaleDuration);
		}
	}

	/// <summary>
	/// Audio is paused only outside tutorial mode; the run effect is hidden only when on the
	/// ground.
	/// </summary>
	public void DoPause()
	{
		if (!GameController.Instance.IsTutorialMode)
		{
			AudioController.Instance.PauseAll();
		}
		PauseAnimation();
		if (IsOnGround)
		{
			PlayEffect(EffectType.Run, false, Vector3.zero, -1f);
		}
	}

	public void UnPause()
	{
		UnPauseAnimation();
		AudioController.Instance.ResumeAll();
	}

	public bool IsOnClif()
	{
		if (CurrentTrackBlock != null && CurrentTrackBlock.TrackType == TrackBlockDefine.TrackBlockType._2dClif)
		{
			return true;
		}
		return false;
	}

	public bool CheckJumping()
	{
		if (IsFirstJump || IsSecondJump || IsSpringJump || IsSmallJump)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// True only while a jump is moving down faster than 15 units per second.
	/// </summary>
	public bool IsFallingDown()
	{
		if (CheckJumping() && CurrentJumpVelocity <= -15f)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns null when there's no current block or it isn't visible. Otherwise it walks backward
	/// and forward alternately, adding neighbours, until neither side's next block is in view. The
	/// walk runs only when activeTrackBlock is non-empty.
	/// </summary>
	public List<TrackBlock> GetTrackBlockInCamera()
	{
		if (CurrentTrackBlock == null)
		{
			return null;
		}
		TrackBlock trackBlock = CurrentTrackBlock.PreTrackBlock;
		TrackBlock trackBlock2 = CurrentTrackBlock.NextTrackBlock;
		List<TrackBlock> list = new List<TrackBlock>();
		if (!CurrentTrackBlock.IsInCamera())
		{
			return null;
		}
		list.Add(CurrentTrackBlock);
		if (activeTrackBlock != null && activeTrackBlock.Count > 0)
		{
			bool flag;
			do
			{
				flag = false;
				if (trackBlock != null && trackBlock.IsInCamera())
				{
					list.Add(trackBlock);
					trackBlock = trackBlock.PreTrackBlock;
					flag = true;
				}
				if (trackBlock2 != null && trackBlock2.IsInCamera())
				{
					list.Add(trackBlock2);
					trackBlock2 = trackBlock2.NextTrackBlock;
					flag = true;
				}
			}
			while (flag);
		}
		return list;
	}

	public void DestroyItemsInCamera(ItemDefine.ItemGeneralType generalItemType)
	{
		List<TrackBlock> trackBlockInCamera = GetTrackBlockInCamera();
		if (trackBlockInCamera != null && trackBlockInCamera.Count > 0)
		{
			foreach (TrackBlock item in trackBlockInCamera)
			{
				if (item != null && item.enabled && item.Ready)
				{
					item.DestroyItems(generalItemType);
				}
			}
		}
	}

	/// <summary>
	/// The shadow is hidden outside the Normal style. Otherwise it sits 0.1 above the path and
	/// shrinks with height as 1 - h / 7 × 0.5, clamped to 0..1; at h = 3.5 the scale is 0.75. Below
	/// the path, or over a bare cliff, the scale is 0.
	/// </summary>
	private void UpdateShadowPerformance(Vector3 pathPosition, Vector3 playerPosition)
	{
		if (CurrentTrackBlock == null || TSingleton<EnvironmentManager>.Instance.CurrentEnvironmentStyle != EnvironmentDefine.EnvironmentStyle.Normal)
		{
			if (playerShadow.gameObject.activeInHierarchy)
			{
				playerShadow.gameObject.SetActive(false);
			}
		}
		else if (playerShadow != null)
		{
			if (!playerShadow.gameObject.activeInHierarchy)
			{
				playerShadow.gameObject.SetActive(true);
			}
			playerShadow.position = new Vector3(pathPosition.x, pathPosition.y + 0.1f, pathPosition.z);
			float y = playerPosition.y;
			float y2 = pathPosition.y;
			float num = 0f;
			if (y - y2 >= 0f && (!IsOnClif() || CurrentTrackBlock.FloatingBoardEnable))
			{
				num = 1f - (y - y2) / 7f * shadowScaleFactor;
			}
			num = Mathf.Clamp01(num);
			playerShadow.localScale = new Vector3(num, num, num);
		}
	}

	/// <summary>
	/// Does nothing while a first jump is still rising. Otherwise it restores the speed saved for
	/// small and spring jumps and turns a pending use-prop death into Dead. It clears all jump and
	/// flight flags, and plays landing feedback if IsJumping was set.
	/// </summary>
	private void LandingOnGround()
	{
		if (IsFirstJump && CurrentJumpVelocity > 0f)
		{
			return;
		}
		if (IsSmallJump)
		{
			playerVelocity = tempPlayerVelocity;
		}
		if (IsSpringJump)
		{
			playerVelocity = tempPlayerVelocity;
		}
		// A step-caused stuck state moves on to the stronger catch-up speed after this landing.
		if (IsStucking && !IsStuckingAccelTwice && IsStuckByStep)
		{
			IsStuckingAccelTwice = true;
		}
		if (isUsePropDead)
		{
			isUsePropDead = false;
			Status = PlayerStatus.Dead;
			TSingleton<PropsStoreManager>.Instance.ReSetUsePropItem();
			PlayAnimation(AnimType.Death);
		}
		CurrentJumpCount = 0;
		IsFirstJump = false;
		IsSecondJump = false;
		IsSpringJump = false;
		IsSmallJump = false;
		CanSecondJump = false;
		IsFlyOrSprintOver = false;
		IsFly = false;
		IsSprint = false;
		TimeSinceOutPlatform = 0f;
		IsOutGround = false;
		if (IsJumping)
		{
			jumpCount = 0;
			IsJumping = false;
			IsFalling = false;
			if (AudioController.Instance != null)
			{
				AudioController.Instance.Play(AudioController.AudioType.JumpLand);
			}
			if (jumpPre != null)
			{
				// Landing effect is spawned 2.7 ahead and 0.2 to the side of the player, rotated
				// to lie flat.
				GameObject gameObject = UnityEngine.Object.Instantiate(jumpPre, new Vector3(cacheTransform.position.x + 2.7f, cacheTransform.position.y, cacheTransform.position.z + 0.2f), default(Quaternion)) as GameObject;
				gameObject.transform.eulerAngles = new Vector3(0f, -90f, 90f);
			}
		}
	}

	/// <summary>
	/// Each flag is cleared after it is handled, so a block's start or terminal fires only once.
	/// </summary>
	public void CheckStartAndTerminal()
	{
		if (CurrentTrackBlock != null)
		{
			if (CurrentTrackBlock.Terminal)
			{
				OnTerminalArrived();
				CurrentTrackBlock.Terminal = false;
			}
			if (CurrentTrackBlock.Start)
			{
				OnStartArrived();
				CurrentTrackBlock.Start = false;
			}
		}
	}

	/// <summary>
	/// Only traditional levels react. In tutorials 8 and 14, section 1's start marks the tutorial
	/// ready after 0.5 s.
	/// </summary>
	private void OnStartArrived()
	{
		if (GameController.Instance.IsInGameMode(MissionType.TRADITIONAL_TYPE))
		{
			TSingleton<LevelManager>.Instance.SectionStart();
			if (GameController.Instance.Tutorial && TSingleton<LevelManager>.Instance.CurrentSection == 1 && (GameController.TutorialId == 8 || GameController.TutorialId == 14))
			{
				BackgroundWorker.Instance.Play(0.5f, GameController.Instance.SetTutorialReady);
			}
		}
	}

	/// <summary>
	/// Traditional levels move to the next section or finish. NS mode marks PvP finished once,
	/// sends a final sync (type 1) when the opponent is a real person, then requests the reward.
	/// </summary>
	private void OnTerminalArrived()
	{
		if (GameController.Instance.IsInGameMode(MissionType.TRADITIONAL_TYPE))
		{
			if (TSingleton<LevelManager>.Instance.HasNextSection())
			{
				TSingleton<LevelManager>.Instance.ChangeToNextSection();
			}
			else
			{
				OnLevelFinish();
			}
		}
		else if (GameController.Instance.IsInGameMode(MissionType.ENDLESS_TYPE))
		{
			OnEnvironmentStyleFinish();
		}
        else if (GameController.Instance.IsInGameMode(MissionType.NS_TYPE))
        {
            if (TSingleton<PVPManager>.Instance.isPvPFinish)
            {
                return;
            }
            TSingleton<PVPManager>.Instance.isPvPFinish = true;
            TSingleton<PVPManager>.Instance.isStopMoveCamera = true;
            if (TSingleton<PVPManager>.Instance.AIMode == PVPAIMode.TruePerson)
            {
                int num = (int)TrackDistance;
                TSingleton<PVPManager>.Instance.network.OnPvPSyncDataRequest(1, PVPDistance, actionList, GetPlayerVelocity().x + incrementVelocity);
                actionList.Clear();
            }
            TSingleton<PVPManager>.Instance.network.OnPVPRewardNotifyRequest(PVPDuration, PVPDistance);
        }
	}

	/// <summary>
	/// Sends the level result, 1 by default.
	/// </summary>
	public void OnLevelFinish(int result = 1)
	{
        TSingleton<LevelManager>.Instance.SendTollGateResultNotifyRequest(result);
	}

	public void OnEnvironmentStyleFinish()
	{
		EnvironmentDefine.EnvironmentStyle currentEnvironmentStyle = TSingleton<EnvironmentManager>.Instance.CurrentEnvironmentStyle;
		switch (currentEnvironmentStyle)
		{
		case EnvironmentDefine.EnvironmentStyle.Reward:
		case EnvironmentDefine.EnvironmentStyle.Boss:
		case EnvironmentDefine.EnvironmentStyle.WeightControl:
		default:
			break;
		}
	}

	/// <summary>
	/// The collider's layer is turned into a single-bit mask. A mask of 65536, layer 16 alone,
	/// readies the game. On the slide-wall layer, a collider named "start" in any case begins
	/// sliding, and any other name ends it with a jump.
	/// </summary>
	private void OnTriggerEnter(Collider collider)
	{
		if (collider == null)
		{
			return;
		}
		LayerMask layerMask = (int)(1 << collider.gameObject.layer);
		// Adopts the block under the border only while waiting after a special path; the
		// TrackBlock sits two levels above the border collider.
		if (isChangeCurrentTrackBlock && collider.gameObject.layer == LayerMask.NameToLayer("TrackBlockBorder"))
		{
			currentPosition = base.transform.position;
			CurrentTrackBlock = collider.transform.parent.parent.GetComponent<TrackBlock>();
			isChangeCurrentTrackBlock = false;
			IsOverGround = true;
		}
		if ((int)layerMask == 65536)
		{
			GameController.Instance.Ready();
		}
		else if ((int)layerMask == (int)slideWallLayerMask)
		{
			if (collider.transform.name.Equals("start", StringComparison.CurrentCultureIgnoreCase))
			{
				IsSliding = true;
			}
			else
			{
				IsSliding = false;
				SetNormalJump();
			}
		}
	}

	/// <summary>
	/// Puts the player back to the spawn state and clears every motion, power-up and weight flag.
	/// Because the later SetPlayerVelocity(PlaySpeed) call builds the speed from currentDirection,
	/// it replaces the Min_Player_Speed value set earlier. The second forward assignment leaves the
	/// player facing +x. It needs animObject for SetCharacter.
	/// </summary>
	public void Reset()
	{
		if (animObject != null && animObject.GetClipCount() > 0)
		{
			animObject.Stop();
		}
		deathType = DeathType.None;
		status = PlayerStatus.Hold;
        cacheTransform.position = sourPosition;
		currentPosition = sourPosition;
		cacheTransform.localEulerAngles = sourRotation;
		cacheTransform.forward = new Vector3(0f, 0f, 1f);
		PrePosition = cacheTransform.position;
		if (AudioController.Instance != null)
		{
			AudioController.Instance.Stop(AudioController.AudioType.Footsteps);
		}
		StopAllAnimation();
		StopAllEffect();
		accelVelocity = 0f;
		playerVelocity = Vector3.right * Min_Player_Speed;
		IsFalling = false;
		IsJumping = false;
		JumpAfterDelay = false;
		JumpDelay = 0f;
		if (mCollider != null)
		{
			// Standing collider: centre at 1.3 and height 2.4, the same values StopRoll restores.
			mCollider.center = new Vector3(0f, 1.3f, 0f);
			mCollider.height = 2.4f;
		}
		IsRollingPress = false;
		IsRolling = false;
		IsSliding = false;
		TimeSinceRollStart = 0f;
		IsOnGround = false;
		IsOverGround = true;
		jumpCount = 0;
		TimeSinceNotHitCollider = 0f;
		TrackDistance = 0f;
		NormalTrackDistance = 0f;
		TimeSinceGameStart = 0f;
		Gravity = DownGravity;
		IsAutoCollect = false;
		IsAutoCollectBothWay = false;
		TimeSinceAutoCollectStart = 0f;
		IsFly = false;
		IsStucking = false;
		IsStuckingAccel = false;
		IsStuckingAccelTwice = false;
		SetPlayerVelocity(PlaySpeed);
		CurrentTrackBlock = null;
		cacheTransform.forward = Vector3.right;
		backGroundChangeCount = 0;
		PlayerZOffset = 0f;
		SetCharacter();
		TSingleton<PropsStoreManager>.Instance.ReSetPropsStore();
		TSingleton<CharacterManager>.Instance.GetCurrentCharacterConfig();
		switchCount = 0;
		reliveCount = 0;
		ResetWeightControlData();
		TSingleton<ComboCheck>.Instance.Reset();
		currentTempType = TempType.None;
	}

	/// <summary>
	/// Caches the Animation's states so AdjustAnimationSpeed, SetAniamtionTime and PauseAnimation
	/// can change them directly.
	/// </summary>
	private void SetCharacter()
	{
		animStateList = new List<AnimationState>();
		foreach (AnimationState item in animObject.animation)
		{
			animStateList.Add(item);
		}
	}

	private void OnDrawGizmos()
	{
		if (specialPaths != null)
		{
			iTween.DrawPath(specialPaths);
		}
	}

	/// <summary>
	/// Each index equals an AnimType ordinal, and every name must match a clip on the character's
	/// Animation or PlayAnimation logs it as missing.
	/// </summary>
	private void FillCharacterAnimation()
	{
		animationArray = new string[30];
		animationArray[0] = "idle01";
		animationArray[1] = "idle02";
		animationArray[2] = "specialidle";
		animationArray[5] = "stumble";
		animationArray[3] = "run";
		animationArray[4] = "runaccelerate";
		animationArray[6] = "jump01";
		animationArray[7] = "jump02";
		animationArray[8] = "jump03";
		animationArray[9] = "jump04";
		animationArray[13] = "turnleft";
		animationArray[12] = "turnright";
		animationArray[14] = "slide";
		animationArray[15] = "slidewater";
		animationArray[16] = "sliderope";
		animationArray[11] = "roll";
		animationArray[10] = "rollstart";
		animationArray[17] = "attack";
		animationArray[18] = "fly";
		animationArray[19] = "death";
		animationArray[20] = "deathByFire01";
		animationArray[21] = "deathByFire02";
		animationArray[22] = "ride";
		animationArray[24] = "SpecialMoveDown";
		animationArray[23] = "SpecialMoveUp";
		animationArray[25] = "falldown";
		animationArray[26] = "landground";
		animationArray[27] = "accelbreakdoor";
		animationArray[28] = "breakdoorsuccess";
		animationArray[29] = "breakdoorfailed";
	}

	/// <summary>
	/// 18 matches EffectType.Max. Jump01 and Jump02 (indexes 2 and 3) are detached from the player,
	/// so they stay where PlayEffect places them instead of moving with the character.
	/// </summary>
	private void FillCharacterEffect()
	{
		int num = 18;
		effectArray = new GameObject[num];
		for (int i = 0; i < num; i++)
		{
			effectArray[i] = CoreUtility.findGameObject(base.gameObject, Enum.GetName(typeof(EffectType), i));
			if (effectArray[i] != null)
			{
				effectArray[i].SetActive(false);
			}
			if (i == 2 || i == 3)
			{
				effectArray[i].transform.parent = null;
			}
		}
	}

	private void StopAllAnimation()
	{
		if (animObject != null)
		{
			animObject.Stop();
		}
	}

	/// <summary>
	/// When a mount mapping exists, the mount plays its clip and the player still plays its own.
	/// Queue with blend cross-fades after the current clip, and queue alone plays after it. Blend
	/// alone cross-fades over fadeLength and stops the others. Otherwise the clip restarts from the
	/// beginning even if already playing.
	/// </summary>
	private void PlayAnimation(AnimType animType, bool blend = false, bool queue = false, float fadeLength = 0f)
	{
		if (animType >= AnimType.AnimTotal || animationArray == null)
		{
			return;
		}
		string text = animationArray[(int)animType];
		if (animObject.GetClip(text) == null)
		{
			Log.Error("Animation " + text + " is Missing!");
		}
		else
		{
			if (NormalToOnMountAniDic.ContainsKey(text))
			{
				NormalToOnMountAniDic.TryGetValue(text, out text);
				string ani;
				Mount.PlayerToMountAniDic.TryGetValue(text, out ani);
				Mount.PlayAnimation(ani, blend, queue, fadeLength);
			}
			if (animObject != null)
			{
				if (queue)
				{
					if (blend)
					{
						animObject.CrossFadeQueued(text);
					}
					else
					{
						animObject.PlayQueued(text);
					}
				}
				else if (blend)
				{
					animObject.CrossFade(text, fadeLength, PlayMode.StopAll);
				}
				else
				{
					if (animObject.IsPlaying(text))
					{
						animObject.Rewind();
					}
					animObject.Play(text, PlayMode.StopAll);
				}
			}
		}
	}

	//拾取类的一次性特效:显示一秒后自动关闭,连续拾取会延长
	public void PlayEffect(EffectType effectType)
	{
		PlayEffect(effectType, true, Vector3.zero, 1f);
	}

	/// <summary>
	/// A positive playTime starts or refreshes a timeout that CheckEffectPlayingList enforces. The
	/// object is toggled only when its state differs, and jump effects are moved one unit ahead of
	/// the player each call.
	/// </summary>
	public void PlayEffect(EffectType effectType, bool play, Vector3 targetPos, float playTime = -1f)
	{
		GameObject gameObject = effectArray[(int)effectType];
		if (gameObject != null)
		{
			if (playTime > 0f)
			{
				if (effectPlayingList.ContainsKey(effectType))
				{
					effectPlayingList[effectType].duration = playTime;
				}
				else
				{
					effectPlaying value = new effectPlaying
					{
						duration = playTime,
						effectOject = gameObject
					};
					effectPlayingList[effectType] = value;
				}
			}
			if (gameObject.activeSelf != play)
			{
				gameObject.SetActive(play);
			}
			if (effectType == EffectType.Jump01 || effectType == EffectType.Jump02)
			{
				Vector3 position = base.transform.position;
				position.x += 1f;
				gameObject.transform.position = position;
			}
		}
	}

	/// <summary>
	/// Expired keys are collected first and removed after the loop, since a Dictionary can't be
	/// modified while it is being enumerated.
	/// </summary>
	private void CheckEffectPlayingList()
	{
		if (effectPlayingList.Count <= 0)
		{
			return;
		}
		List<EffectType> list = new List<EffectType>();
		foreach (KeyValuePair<EffectType, effectPlaying> item in effectPlayingList)
		{
			item.Value.duration -= Time.smoothDeltaTime;
			if (item.Value.duration <= 0f)
			{
				item.Value.effectOject.SetActive(false);
				list.Add(item.Key);
			}
		}
		foreach (EffectType item2 in list)
		{
			effectPlayingList.Remove(item2);
		}
	}

	public void StopAllEffect()
	{
		if (effectArray == null)
		{
			return;
		}
		GameObject gameObject = null;
		for (int i = 0; i < effectArray.Length; i++)
		{
			gameObject = effectArray[i];
			if (gameObject != null)
			{
				gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Base factor is clamp(0.8 + speed / 40 × 0.2, 0.1, 1): speed 20 gives 0.9, and the run clip
	/// plays at 1.5 × that, 1.35. jump02, jump03 and slide keep fixed speeds.
	/// </summary>
	public void AdjustAnimationSpeed()
	{
		if (animStateList == null || animObject == null)
		{
			return;
		}
		float num = Mathf.Clamp(0.8f + GetPlayerVelocity().magnitude / Max_Player_Speed * 0.2f, 0.1f, 1f);
		foreach (AnimationState animState in animStateList)
		{
			if (animState == null)
			{
				continue;
			}
			if (animState.name == animationArray[7])
			{
				animState.speed = 1.2f;
			}
			else if (animState.name == animationArray[8])
			{
				animState.speed = 1f;
			}
			else if (animState.name == animationArray[14])
			{
				animState.speed = 1.2f;
			}
			else if (animState.name == animationArray[3])
			{
				animState.speed = num * 1.5f;
			}
			else
			{
				animState.speed = num;
			}
		}
	}

	public void SetAniamtionTime(float time)
	{
		if (animStateList == null || animObject == null)
		{
			return;
		}
		foreach (AnimationState animState in animStateList)
		{
			animState.time = time;
		}
	}

	public Vector3 GetPlayerVelocity()
	{
		return playerVelocity;
	}

	/// <summary>
	/// Speed times the absolute value of each direction component. Direction (0.8, -0.6, 0) at 15
	/// gives (12, 9, 0), so negative components become positive.
	/// </summary>
	public void SetPlayerVelocity(float newVelocity, bool isSkipMinCheck = false)
	{
		float num = newVelocity;
		playerVelocity.x = Mathf.Abs(currentDirection.x);
		playerVelocity.y = Mathf.Abs(currentDirection.y);
		playerVelocity.z = Mathf.Abs(currentDirection.z);
		playerVelocity.x *= num;
		playerVelocity.y *= num;
		playerVelocity.z *= num;
	}

	/// <summary>
	/// In PvP the bonus is added to x before the magnitude: (14, 0, 0) with a bonus of 0.6 gives
	/// 14.6.
	/// </summary>
	public float GetPlayerVelocityMagnitude()
	{
		Vector3 velocity = playerVelocity;
		if (TSingleton<PVPManager>.Instance.PvPMode)
		{
			velocity.x += incrementVelocity;
		}
		return velocity.magnitude;
	}

	public void DoApplyForce(Vector3 deltaForce)
	{
		playerForce += deltaForce;
		HasForce = true;
	}

	/// <summary>
	/// Scales the accumulated force rather than adding to it; a zero force stays zero.
	/// </summary>
	public void DoApplyForce(float deltaForce)
	{
		playerForce.x *= deltaForce;
		playerForce.y *= deltaForce;
		playerForce.z *= deltaForce;
		HasForce = true;
	}

	public void DoResetForce()
	{
		playerForce = Vector3.zero;
		HasForce = false;
	}

	public void SetPlayerData()
	{
	}

	/// <summary>
	/// True in any jump, flight or sprint, off the ground, or during the fall after flight. Update
	/// then uses playerYPosition, and rolling is refused.
	/// </summary>
	public bool IsAffectedByGravity()
	{
		if (IsFirstJump || IsSecondJump || IsSprint || IsSmallJump || IsSpringJump || !IsOverGround || IsFly || (!IsFly && IsFlyOrSprintOver))
		{
			return true;
		}
		return false;
	}

	public bool IsPlayerReady()
	{
		if (status > PlayerStatus.Start)
		{
			return true;
		}
		return false;
	}

	public bool IsPlayerInStatus(PlayerStatus status)
	{
		return (this.status != status) ? false : true;
	}

	public void SetJumpVelocity(float velocity)
	{
		if (CheckJumping())
		{
			CurrentJumpVelocity = velocity;
		}
	}

	/// <summary>
	/// Refused during special paths, flight or sprint, after JumpMaxCount jumps, or while rolling
	/// on a hanging block. A spring jump in progress becomes a first jump with its saved speed
	/// restored, so the same press goes on as a second jump.
	/// </summary>
	public void SetNormalJump()
	{
		if (isActing)
		{
			return;
		}
		if (IsFly || IsSprint || CurrentJumpCount >= JumpMaxCount || (IsRolling && CurrentTrackBlock.IsHangingBlock()))
		{
			return;
		}
		if (IsSpringJump)
		{
			IsSpringJump = false;
			playerVelocity = tempPlayerVelocity;
			IsFirstJump = true;
		}
		if (!IsFirstJump)
		{
			// First jump: count 1, upward speed 23.664, and a PvP action of type 1.
			CurrentJumpCount++;
			CurrentJumpVelocity = FirstJumpVelocity;
			IsFirstJump = true;
			IsSecondJump = false;
			IsSmallJump = false;
			IsSpringJump = false;
			PlayAnimation(AnimType.Jump01);
            PlayEffect(EffectType.Run, false, Vector3.zero, -1f);
            PlayEffect(EffectType.Roll, false, Vector3.zero, -1f);
            PlayEffect(EffectType.Jump01, true, Vector3.zero, -1f);
            AudioController.Instance.Play(AudioController.AudioType.Jump1);
			ActionItem action = new ActionItem
			{
				speed = GetPlayerVelocity().x,
				miles = 0f,
				type = 1
			};
			Action = action;
		}
		else if (IsFirstJump && !IsSecondJump)
		{
			// Only sets flags here; on its next run ExcuteJump applies SecondJumpVelocity and the
			// Jump02 animation.
			AudioController.Instance.Play(AudioController.AudioType.Jump2);
			CurrentJumpCount++;
			IsSecondJump = true;
			IsSmallJump = false;
			IsSpringJump = false;
			ActionItem action2 = new ActionItem
			{
				speed = GetPlayerVelocity().x,
				miles = 0f,
				type = 2
			};
			Action = action2;
		}
	}

	/// <summary>
	/// Saves the current velocity for LandingOnGround to restore. Up uses vertical 15 and x 13,
	/// while Normal and Down use 13.28 and 14. A count of 1 leaves one normal jump available in the
	/// air.
	/// </summary>
	public void SetSmallJump(SmallJumpType smallJumpType = SmallJumpType.Normal)
	{
		tempPlayerVelocity = playerVelocity;
		switch (smallJumpType)
		{
		case SmallJumpType.Up:
			CurrentJumpVelocity = 15f;
			playerVelocity.x = 13f;
			break;
		case SmallJumpType.Down:
			CurrentJumpVelocity = SmallJumpVelocityY;
			playerVelocity.x = SmallJumpVelocityX;
			break;
		case SmallJumpType.Normal:
			CurrentJumpVelocity = SmallJumpVelocityY;
			playerVelocity.x = SmallJumpVelocityX;
			break;
		default:
			CurrentJumpVelocity = 12f;
			playerVelocity.x = SmallJumpVelocityX;
			break;
		}
		CurrentJumpCount = 1;
		IsFirstJump = false;
		IsSecondJump = false;
		IsSmallJump = true;
		IsSpringJump = false;
		PlayAnimation(AnimType.Jump01);
        PlayEffect(EffectType.Run, false, Vector3.zero, -1f);
        PlayEffect(EffectType.Roll, false, Vector3.zero, -1f);
	}

	/// <summary>
	/// Saves the speed only when it is slower than 28.2, so a spring jump chained from another
	/// keeps the earlier speed to restore on landing.
	/// </summary>
	public void SetSpringJummp()
	{
		CurrentJumpCount = 1;
		IsFirstJump = false;
		IsSecondJump = false;
		IsSmallJump = false;
		IsSpringJump = true;
		CurrentJumpVelocity = SpringJumpVelocityY;
		if (playerVelocity.x < SpringJumpVelocityX)
		{
			tempPlayerVelocity = playerVelocity;
		}
		playerVelocity.x = SpringJumpVelocityX;
		if (IsStucking)
		{
			IsStucking = false;
		}
		PlayAnimation(AnimType.Jump01);
        PlayEffect(EffectType.Run, false, Vector3.zero, -1f);
        PlayEffect(EffectType.Roll, false, Vector3.zero, -1f);
        PlayEffect(EffectType.Jump01, true, Vector3.zero, -1f);
	}

	/// <summary>
	/// Ignored while flying. It gives 80 upward and 30 along the track, and marks a first jump
	/// without changing the jump count.
	/// </summary>
	public void SetSpringBoardJump()
	{
		if (!IsFly)
		{
			CurrentJumpVelocity = SpringBoardJumpVelocity;
			SetPlayerVelocity(30f);
			IsFirstJump = true;
			IsSecondJump = false;
			IsSmallJump = false;
			IsSpringJump = false;
			PlayAnimation(AnimType.Jump01);
            PlayEffect(EffectType.Run, false, Vector3.zero, -1f);
            PlayEffect(EffectType.Roll, false, Vector3.zero, -1f);
            PlayEffect(EffectType.Jump01, true, Vector3.zero, -1f);
		}
	}

	/// <summary>
	/// Skipped entirely while waiting to adopt a new block. Otherwise it falls from the current
	/// height, with speed growing by Gravity per second, only when no jump, ground or flight holds
	/// the player up.
	/// </summary>
	public void FreeFalling()
	{
		if (!isChangeCurrentTrackBlock)
		{
			if (!CheckJumping() && !IsOverGround && !IsFly)
			{
				FreeFallingVelocity -= Gravity * Time.smoothDeltaTime;
				float num = cacheTransform.position.y;
				num += FreeFallingVelocity * Time.smoothDeltaTime;
				playerYPosition = num;
			}
			else
			{
				FreeFallingVelocity = 0f;
			}
		}
	}

	public bool IsJumpUp()
	{
		if (CheckJumping() && CurrentJumpVelocity > 0f)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// When a second jump is pending, the first pass switches the flags, sets SecondJumpVelocity
	/// and plays Jump02. Later frames integrate through the IsSecondJump and CanSecondJump branch.
	/// </summary>
	public void ExcuteJump()
	{
		if (IsFirstJump)
		{
			if (IsSecondJump)
			{
				IsFirstJump = false;
				CanSecondJump = true;
				PlayAnimation(AnimType.Jump02, true, false, 0.1f);
                PlayEffect(EffectType.Jump02, true, Vector3.zero, -1f);
                PlayEffect(EffectType.Run, false, Vector3.zero, -1f);
                PlayEffect(EffectType.Roll, false, Vector3.zero, -1f);
                PlayEffect(EffectType.Jump01, false, Vector3.zero, -1f);
				IsFirstJump = false;
				CurrentJumpVelocity = SecondJumpVelocity;
				JumpTo();
				return;
			}
			else
			{
				JumpTo();
			}
		}
		if (IsSecondJump && CanSecondJump)
		{
			JumpTo();
		}
		if (IsSmallJump || IsSpringJump)
		{
			JumpTo();
		}
	}

	/// <summary>
	/// Moves height by the current speed, then reduces the speed by gravity. With v = 23.664 and dt
	/// = 0.02, y rises 0.473 and v becomes 22.064. A spring jump also clears both stuck flags.
	/// </summary>
	private void JumpTo()
	{
		if (IsSpringJump)
		{
			if (IsStuckByStep)
			{
				IsStuckByStep = false;
			}
			if (IsStucking)
			{
				IsStucking = false;
			}
		}
		if (CurrentJumpVelocity < 0f)
		{
			Gravity = DownGravity;
		}
		else
		{
			Gravity = UpGravity;
		}
		float num = cacheTransform.position.y;
		num += CurrentJumpVelocity * Time.smoothDeltaTime;
		playerYPosition = num;
		CurrentJumpVelocity -= Gravity * Time.smoothDeltaTime;
	}

	public void SetSpeedUp()
	{
	}

	public void SetSpeedDown()
	{
	}

	/// <summary>
	/// Same setup as SetFly but at speed 40, with no PvP action, sprint sound or animal speed
	/// change. It sets IsFly rather than IsSprint. If neither time nor distance is positive, the
	/// previous limit mode and values stay in force.
	/// </summary>
	public void SetSprint(float time, float distance)
	{
		IsFlyOrSprintOver = false;
		FlyOrSprintCurrentVelocity = 0f;
		BeforeFlyVelocity = playerVelocity.x;
		IsFly = true;
		IsFalling = false;
		IsOverGround = true;
		if (time > 0f)
		{
			isTimeFly = true;
			FlyTime = time;
			FlyStartTime = Time.time;
		}
		else if (distance > 0f)
		{
			isTimeFly = false;
			FlyDistance = distance;
			FlyStartDistance = TrackDistance;
		}
		StopAllAnimation();
		// Flight height follows the camera, 1.5 above it.
		FlyTempHigh = GameCameraController.Instance.cacheTransform.position.y + 1.5f;
		cacheTransform.position = new Vector3(cacheTransform.position.x, FlyTempHigh, cacheTransform.position.z);
		SetPlayerVelocity(FlyVelocityForSprint);
        PlayEffect(EffectType.Fly01, true, Vector3.zero, -1f);
        PlayEffect(EffectType.Run, false, Vector3.zero, -1f);
		PlayAnimation(AnimType.Fly, true);
		if (!IsPlayerInStatus(PlayerStatus.WaitToDie) && !IsPlayerInStatus(PlayerStatus.Dead))
		{
			TSingleton<GameSound>.Instance.PlayRoleFlySound();
		}
		if (IsStucking)
		{
			StuckAccel();
		}
	}

	/// <summary>
	/// The PvP action records miles as time × the x speed before the flight speed is applied, or
	/// the given distance. The companion animal is moved to the new flight speed.
	/// </summary>
	public void SetFly(float time, float distance)
	{
		float miles = 0f;
		IsFlyOrSprintOver = false;
		FlyOrSprintCurrentVelocity = 0f;
		BeforeFlyVelocity = playerVelocity.x;
		IsFly = true;
		IsFalling = false;
		IsOverGround = true;
		if (time > 0f)
		{
			isTimeFly = true;
			FlyTime = time;
			FlyStartTime = Time.time;
			miles = time * GetPlayerVelocity().x;
		}
		else if (distance > 0f)
		{
			isTimeFly = false;
			FlyDistance = distance;
			FlyStartDistance = TrackDistance;
			miles = distance;
		}
		ActionItem action = new ActionItem
		{
			speed = GetPlayerVelocity().x,
			miles = miles,
			type = 4
		};
		Action = action;
		StopAllAnimation();
		FlyTempHigh = GameCameraController.Instance.cacheTransform.position.y + 1.5f;
		AudioController.Instance.Play(AudioController.AudioType.Sprint);
		cacheTransform.position = new Vector3(cacheTransform.position.x, FlyTempHigh, cacheTransform.position.z);
		SetPlayerVelocity(FlyVelocityForFly);
		PlayEffect(EffectType.Fly01, true, Vector3.zero, -1f);
		PlayEffect(EffectType.Run, false, Vector3.zero, -1f);
		PlayAnimation(AnimType.Fly, true);
		if (!IsPlayerInStatus(PlayerStatus.WaitToDie) && !IsPlayerInStatus(PlayerStatus.Dead))
		{
			TSingleton<GameSound>.Instance.PlayRoleFlySound();
		}
		if (IsStucking)
		{
			StuckAccel();
		}
		if (AnimalManager.Instance.curAnimal != null && AnimalManager.Instance.curAnimal.GetComponent<AnimalController>() != null)
		{
			AnimalManager.Instance.curAnimal.GetComponent<AnimalController>().SetSpeed(playerVelocity.x);
		}
	}

	/// <summary>
	/// When the time or distance limit passes, the FlyEnd effect is switched off and on so it
	/// restarts. The saved speed comes back, a 1 s grace period begins and a floating board is
	/// added ahead. Until then, height bobs 0 to 1 above camera + 1.5, taking 0.5 s each way.
	/// </summary>
	private void ExcuteFlyAndSprint()
	{
		if (!IsFly && !IsSprint)
		{
			return;
		}
		if (isTimeFly)
		{
			float num = Time.time;
			if (num - FlyStartTime > FlyTime)
			{
				PlayEffect(EffectType.FlyEnd, false, Vector3.zero, -1f);
				PlayEffect(EffectType.FlyEnd, true, Vector3.zero, -1f);
				IsFly = false;
				IsSprint = false;
				SetPlayerVelocity(BeforeFlyVelocity);
				if (AnimalManager.Instance.curAnimal != null && AnimalManager.Instance.curAnimal.GetComponent<AnimalController>() != null)
				{
					AnimalManager.Instance.curAnimal.GetComponent<AnimalController>().SetSpeed(BeforeFlyVelocity);
				}
				IsFlyOrSprintOver = true;
				FlyOrSprintCurrentVelocity = 0f;
				SetIgnoreHurt(1f);
				TSingleton<ItemManager>.Instance.AddFloatingBoardInDistance(ShowFloatingPlateBetweenDistance);
				return;
			}
		}
		else if (TrackDistance - FlyStartDistance > FlyDistance)
		{
			PlayEffect(EffectType.FlyEnd, false, Vector3.zero, -1f);
			PlayEffect(EffectType.FlyEnd, true, Vector3.zero, -1f);
			IsFly = false;
			IsSprint = false;
			SetPlayerVelocity(BeforeFlyVelocity);
			FlyOrSprintCurrentVelocity = 0f;
			IsFlyOrSprintOver = true;
			SetIgnoreHurt(1f);
			TSingleton<ItemManager>.Instance.AddFloatingBoardInDistance(ShowFloatingPlateBetweenDistance);
			return;
		}
		FlyTempHigh = GameCameraController.Instance.cacheTransform.position.y + 1.5f;
		float num2 = FlyTempHigh + Mathf.PingPong(Time.time * 2f, 1f);
		playerYPosition = num2;
	}

	/// <summary>
	/// Each frame of the fall after flight lowers the height under gravity, clears obstacles on
	/// screen and stops the sprint sound, until landing clears the flag.
	/// </summary>
	private void ExcuteFlyOrSprintOver()
	{
		if (IsFlyOrSprintOver)
		{
			FlyOrSprintCurrentVelocity -= Gravity * Time.smoothDeltaTime;
			float num = cacheTransform.position.y;
			num += FlyOrSprintCurrentVelocity * Time.smoothDeltaTime;
			Vector3 position = cacheTransform.position;
			position.y = num;
			playerYPosition = position.y;
			DestroyItemsInCamera(ItemDefine.ItemGeneralType.Obstacle);
			AudioController.Instance.Stop(AudioController.AudioType.Sprint);
		}
	}

	public void ClearFlyOrSprintStatus()
	{
		if ((IsFly || IsSprint) && !IsFlyOrSprintOver)
		{
			IsFly = false;
			IsSprint = false;
			IsFlyOrSprintOver = true;
		}
	}

	/// <summary>
	/// Distance mode uses up x speed × dt each frame: 70 units at speed 14 last 5 seconds.
	/// </summary>
	private void ExcuteAutoCollectAll()
	{
		if (IsAutoCollect)
		{
			if (isTimeCollect)
			{
				AutoCollectDuration -= Time.smoothDeltaTime;
				if (AutoCollectDuration <= 0f)
				{
					AudioController.Instance.Stop(AudioController.AudioType.AutoCollect);
					IsAutoCollect = false;
					if (IsAutoCollectBothWay)
					{
						IsAutoCollectBothWay = false;
					}
					PlayEffect(EffectType.ItemGrab, false, Vector3.zero, -1f);
				}
			}
			else
			{
				AutoCollectDistance -= playerVelocity.x * Time.smoothDeltaTime;
				if (AutoCollectDistance <= 0f)
				{
					AudioController.Instance.Stop(AudioController.AudioType.AutoCollect);
					IsAutoCollect = false;
					if (IsAutoCollectBothWay)
					{
						IsAutoCollectBothWay = false;
					}
					PlayEffect(EffectType.ItemGrab, false, Vector3.zero, -1f);
				}
			}
		}
	}

	/// <summary>
	/// Ends either when its duration runs out or when TrackDistance has grown by the distance since
	/// it started.
	/// </summary>
	private void ExcuteInvincible()
	{
		if (isInvincible)
		{
			if (isTimeInvincible)
			{
				invincibleDuration -= Time.smoothDeltaTime;
				if (invincibleDuration <= 0f)
				{
					isInvincible = false;
				}
			}
			else if (TrackDistance - invincibleStartDistance >= invincibleDistance)
			{
				isInvincible = false;
			}
		}
	}

	/// <summary>
	/// When timed protection runs out, it is switched off and a 2 s grace period starts. During
	/// grace the player blinks every 0.2 s, and visibility is restored at the end.
	/// </summary>
	private void ExcuteIgnoreHurt()
	{
		if (isProtect && protectTime > 0f)
		{
			protectTime -= Time.deltaTime;
			if (protectTime <= 0f)
			{
				SetOnceProtect(-1f);
				SetIgnoreHurt(2f);
			}
		}
		if (isProtectOver)
		{
			if (ignoreHurtDuration < float.Epsilon)
			{
				isProtectOver = false;
				IsCloaking = false;
				cloakingDuration = 0.2f;
			}
			ignoreHurtDuration -= Time.smoothDeltaTime;
			cloakingDuration -= Time.deltaTime;
			if (cloakingDuration < float.Epsilon)
			{
				IsCloaking = !IsCloaking;
				cloakingDuration = 0.2f;
			}
		}
		else
		{
			ignoreHurtDuration = 0f;
		}
	}

	/// <summary>
	/// Radius -1 selects 10. The sweep starts 5 below the collider centre and 20 behind it, then
	/// runs 30 forward on the Item layer. Hits are handled in the order SphereCastAll returns them,
	/// and the loop stops at the first hit that is not a clearable obstacle.
	/// </summary>
	public void ExcuteClearAllObstacleInScreen(float radius = -1)
	{
		if (radius == -1f)
		{
			clearObstacleRadius = 10f;
		}
		else
		{
			clearObstacleRadius = radius;
		}
		Vector3 origin = GeometryCenterPostion();
		origin.y -= 5f;
		origin.x -= clearObstacleRelativePos;
		RaycastHit[] array = Physics.SphereCastAll(origin, clearObstacleRadius, Vector3.right, clearObstacleRayDistance, 1 << LayerMask.NameToLayer("Item"));
		RaycastHit[] array2 = array;
		foreach (RaycastHit raycastHit in array2)
		{
			Collider collider = raycastHit.collider;
			GeneralItem component = collider.GetComponent<GeneralItem>();
			if (component != null)
			{
				ItemDefine.ItemGeneralType generalItemType = component.GeneralItemType;
				if (generalItemType != ItemDefine.ItemGeneralType.Obstacle)
				{
					break;
				}
				if (component.itemType == ItemDefine.ItemType.Step)
				{
					break;
				}
				if (component.itemType == ItemDefine.ItemType.Mushroom)
				{
					break;
				}
				FlyCurrencyManager.Instance.CreateFlyCurrency(component.transform.position);
				component.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Casts 20 units down from the collider centre on the Item layer each frame and clears plain
	/// obstacles. A hit that isn't clearable returns from the method, so the duration or distance
	/// check below doesn't run that frame.
	/// </summary>
	private void ExcuteClearObstacle()
	{
		if (isClearObstacle)
		{
			Vector3 origin = GeometryCenterPostion();
			RaycastHit[] array = Physics.RaycastAll(origin, Vector3.down, 20f, 1 << LayerMask.NameToLayer("Item"));
			RaycastHit[] array2 = array;
			foreach (RaycastHit raycastHit in array2)
			{
				Collider collider = raycastHit.collider;
				GeneralItem component = collider.GetComponent<GeneralItem>();
				if (component != null)
				{
					ItemDefine.ItemGeneralType generalItemType = component.GeneralItemType;
					if (generalItemType != ItemDefine.ItemGeneralType.Obstacle)
					{
						return;
					}
					if (component.itemType == ItemDefine.ItemType.Step)
					{
						return;
					}
					if (component.itemType == ItemDefine.ItemType.Mushroom)
					{
						return;
					}
					if (component.itemType == ItemDefine.ItemType.PinBall)
					{
						return;
					}
					FlyCurrencyManager.Instance.CreateFlyCurrency(component.transform.position);
					component.gameObject.SetActive(false);
				}
			}
			if (isTimeClearObstacle)
			{
				clearObstacleDuration -= Time.smoothDeltaTime;
				if (clearObstacleDuration <= 0f)
				{
					isClearObstacle = false;
				}
			}
			else if (TrackDistance - clearObstacleStartDistance >= clearObstacleDistance)
			{
				isClearObstacle = false;
			}
		}
	}

	/// <summary>
	/// When the limit passes, the scale returns to exactly 1, not to originalScale, and an active
	/// protection goes back to its normal-size effect.
	/// </summary>
	private void ExcuteChangeScale()
	{
		if (isChangeScale)
		{
			if (isTimeChangeScale)
			{
				changeScaleDuration -= Time.smoothDeltaTime;
				if (changeScaleDuration <= 0f)
				{
					isChangeScale = false;
				}
			}
			else if (TrackDistance - changeScaleStartDistance >= changeScaleDistance)
			{
				isChangeScale = false;
			}
			if (!isChangeScale)
			{
				base.transform.localScale = new Vector3(1f, 1f, 1f);
				if (isProtect)
				{
                    PlayEffect(EffectType.Protect, true, Vector3.zero, -1f);
                    PlayEffect(EffectType.ProtectMaxSize, false, Vector3.zero, -1f);
				}
			}
		}
	}

	/// <summary>
	/// Refused while airborne. During a special path it only hides the roll effect. Otherwise it
	/// flags the roll for ExcuteRoll to start next frame and queues a PvP action of type 3.
	/// </summary>
	public bool SetRoll()
	{
		if (IsAffectedByGravity())
		{
			return false;
		}
		if (isActing)
		{
            PlayEffect(EffectType.Roll, false, Vector3.zero, -1f);
			return false;
		}
		IsRolling = true;
		ActionItem action = new ActionItem
		{
			speed = GetPlayerVelocity().x,
			miles = 0f,
			type = 3
		};
		Action = action;
		IsRollingPress = true;
		return true;
	}

	/// <summary>
	/// Moves to each point in turn: MoveTo starts the first, and OnActingComplete chains the rest
	/// through index.
	/// </summary>
	public void ActionSpecialPathsSplit(Vector3[] paths, iTween.EaseType type, float speed, bool isFinish)
	{
		specialPaths = paths;
		specialSpeed = speed;
		easeType = type;
		isActing = true;
		MoveTo(specialPaths[0]);
	}

	/// <summary>
	/// Starts an iTween path once per name, with completion going to OnMoveComplete. For the
	/// SpecialMove clips the clip speed is set so the clip spans the travel time: a 60-unit path at
	/// speed 20 takes 3 s, so a 1.5 s clip plays at 0.5.
	/// </summary>
	public void ActionSpecialPaths(Vector3[] paths, iTween.EaseType type, float speed, bool isFinish, AnimType anim, string itweenPathName, bool lookAtTarget, bool isFlyOrSprint = false)
	{
		if (currentItweenPathName != itweenPathName)
		{
			currentItweenPathName = itweenPathName;
			isActing = true;
			Hashtable hashtable = new Hashtable();
			hashtable.Add("path", paths);
			hashtable.Add("speed", speed);
			hashtable.Add("movetopath", true);
			if (lookAtTarget)
			{
				hashtable.Add("looktarget", paths[paths.Length - 1]);
			}
			hashtable.Add("oncomplete", "OnMoveComplete");
			Hashtable hashtable2 = new Hashtable();
			hashtable2.Add("isFinish", isFinish);
			hashtable2.Add("isFlyOrSprint", isFlyOrSprint);
			hashtable.Add("oncompleteparams", hashtable2);
			hashtable.Add("oncompletetarget", base.gameObject);
			hashtable.Add("delay", 0f);
			hashtable.Add("easetype", type);
			iTween.MoveTo(base.gameObject, hashtable);
			string text = animationArray[(int)anim];
			if (anim == AnimType.SpecialMoveUp || anim == AnimType.SpecialMoveDown)
			{
				base.gameObject.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
				float num = iTween.PathLength(paths);
				float num2 = num / speed;
				float length = animObject.GetClip(text).length;
				float speed2 = length / num2;
				animObject[text].speed = speed2;
			}
            PlayEffect(EffectType.Run, false, Vector3.zero, -1f);
			animObject.Play(text, PlayMode.StopAll);
		}
	}

	/// <summary>
	/// Only a finishing segment restores ground support and waits for the next block-border
	/// trigger; a fly or sprint path skips Run.
	/// </summary>
	private void OnMoveComplete(object value)
	{
		Hashtable hashtable = (Hashtable)value;
		bool flag = (bool)hashtable["isFinish"];
		bool flag2 = (bool)hashtable["isFlyOrSprint"];
		if (flag)
		{
			IsOverGround = true;
			isChangeCurrentTrackBlock = true;
			currentItweenPathName = string.Empty;
			isActing = false;
			if (!flag2)
			{
				Run();
			}
		}
	}

	private void MoveTo(Vector3 tran)
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("position", tran);
		hashtable.Add("speed", specialSpeed);
		hashtable.Add("oncomplete", "OnActingComplete");
		hashtable.Add("oncompletetarget", base.gameObject);
		hashtable.Add("delay", 0f);
		hashtable.Add("easetype", easeType);
		iTween.MoveTo(base.gameObject, hashtable);
	}

	/// <summary>
	/// Chains to the next point until the list ends, then resets index for the next use.
	/// </summary>
	private void OnActingComplete()
	{
		index++;
		if (index < specialPaths.Length)
		{
			MoveTo(specialPaths[index]);
		}
		else
		{
			index = 0;
		}
	}

	private void ExcuteRoll()
	{
		if (IsRolling && !IsRolled)
		{
			Roll();
		}
		if (!IsRollingPress)
		{
			StopRoll();
		}
	}

	/// <summary>
	/// The collider crouches to centre 0.6 and height 1, or to 2 and 4 when riding with the tall
	/// collider. Rolling while stuck from something other than a step triggers catch-up
	/// acceleration.
	/// </summary>
	private bool Roll()
	{
		if (IsAffectedByGravity())
		{
			return false;
		}
		IsRolled = true;
		if (IsStucking && !IsStuckByStep)
		{
			StuckAccel();
		}
		TimeSinceRollStart = 0f;
		RollDuration = Mathf.Clamp(GetPlayerVelocityMagnitude() * RollDurationFactor, 0f, 0.75f);
		if (AudioController.Instance != null)
		{
			AudioController.Instance.Stop(AudioController.AudioType.Footsteps);
			AudioController.Instance.Play(AudioController.AudioType.Roll);
		}
		if (mCollider != null)
		{
			if (!isRideMount || !isHightCollider)
			{
				mCollider.center = new Vector3(0f, 0.6f, 0f);
				mCollider.height = 1f;
				mCollider.radius = 0.6f;
			}
			else
			{
				mCollider.center = new Vector3(0f, 2f, 0f);
				mCollider.height = 4f;
				mCollider.radius = 0.6f;
			}
		}
		PlayAnimation(AnimType.Roll);
        PlayEffect(EffectType.Run, false, Vector3.zero, -1f);
        PlayEffect(EffectType.Roll, true, Vector3.zero, -1f);
		return true;
	}

	/// <summary>
	/// Does nothing on a hanging block or while the roll button is still held. Otherwise it
	/// restores the standing or mounted collider and goes back to running.
	/// </summary>
	public void StopRoll()
	{
		if (isActing)
		{
            PlayEffect(EffectType.Roll, false, Vector3.zero, -1f);
		}
		else if ((!(CurrentTrackBlock != null) || !CurrentTrackBlock.IsHangingBlock()) && IsRolling && !IsRollingPress)
		{
			IsRolling = false;
			IsRolled = false;
            PlayEffect(EffectType.Roll, false, Vector3.zero, -1f);
			if (mCollider != null)
			{
				if (!isRideMount || !isHightCollider)
				{
					mCollider.center = new Vector3(0f, 1.3f, 0f);
					mCollider.height = 2.4f;
					mCollider.radius = 0.6f;
				}
				else
				{
					mCollider.center = new Vector3(0f, 2.5f, 0f);
					mCollider.height = 5f;
					mCollider.radius = 0.6f;
				}
			}
			TimeSinceRollStart = 0f;
			Run();
		}
	}

	public bool Run()
	{
        PlayEffect(EffectType.Jump01, false, Vector3.zero, -1f);
        PlayEffect(EffectType.Jump02, false, Vector3.zero, -1f);
        PlayEffect(EffectType.Fly01, false, Vector3.zero, -1f);
        PlayEffect(EffectType.Roll, false, Vector3.zero, -1f);
        PlayEffect(EffectType.Run, true, Vector3.zero, -1f);
		PlayAnimation(AnimType.Run, true);
		return true;
	}

	private bool Slide()
	{
		if (!IsSliding)
		{
			return false;
		}
		if (IsJumping || IsFalling || IsFly || IsSprint)
		{
			return false;
		}
		IsSliding = true;
        PlayEffect(EffectType.Roll, false, Vector3.zero, -1f);
        PlayEffect(EffectType.Run, true, Vector3.zero, -1f);
		PlayAnimation(AnimType.Slide, true);
		return true;
	}

	/// <summary>
	/// SetSmallJump's x speed is then replaced by SetPlayerVelocity(13.28) along the direction:
	/// facing (1, 0, 0) this gives (13.28, 0, 0).
	/// </summary>
	public bool SmallJump()
	{
		IsSmallJump = true;
		SetSmallJump(SmallJumpType.Normal);
		SetPlayerVelocity(SmallJumpVelocityY);
		if (AudioController.Instance != null)
		{
			AudioController.Instance.Stop(AudioController.AudioType.Footsteps);
			AudioController.Instance.Play(AudioController.AudioType.CompressionSpring);
		}
		return true;
	}

	/// <summary>
	/// Starts a stuck state with no acceleration, which zeroes the path step until StuckAccel is
	/// called.
	/// </summary>
	public bool Stuck(bool value)
	{
		IsStuckByStep = value;
		IsStucking = true;
		IsStuckingAccel = false;
		IsStuckingAccelTwice = false;
		return true;
	}

	/// <summary>
	/// Returns false when not stuck or already accelerating, so acceleration is applied only once
	/// per stuck state.
	/// </summary>
	public bool StuckAccel()
	{
		if (!IsStucking || IsStuckingAccel)
		{
			return false;
		}
		IsStuckingAccel = true;
		return true;
	}

	/// <summary>
	/// A positive time takes precedence; otherwise the distance limit is used.
	/// </summary>
	public void SetAutoCollectAll(float time, float distance, bool playEffect = true, bool isBothWay = false)
	{
		if (playEffect)
		{
            PlayEffect(EffectType.ItemGrab, true, Vector3.zero, -1f);
		}
		IsAutoCollect = true;
		IsAutoCollectBothWay = isBothWay;
		if (time > 0f)
		{
			isTimeCollect = true;
			AutoCollectDuration = time;
		}
		else
		{
			isTimeCollect = false;
			AutoCollectDistance = distance;
		}
	}

	public void SetAutoCollectTarget(float time, float distance)
	{
        PlayEffect(EffectType.Protect, true, Vector3.zero, -1);
	}

	public void SetMaskNotTarget(float time, float distance)
	{
	}

	/// <summary>
	/// A timed pickup also sets the UI's maximum prop time. Scaling happens only when not already
	/// enlarged, so a repeat pickup refreshes the limit without compounding the scale.
	/// </summary>
	public void SetChangeScale(float time, float distance)
	{
		if (time > 0f)
		{
			isTimeChangeScale = true;
			changeScaleDistance = -1f;
			changeScaleDuration = time;
			InGamePanel.Instance.MaxPropTime = time;
		}
		else
		{
			isTimeChangeScale = false;
			changeScaleStartDistance = TrackDistance;
			changeScaleDistance = distance;
			changeScaleDuration = -1f;
		}
		if (!isChangeScale)
		{
			isChangeScale = true;
			originalScale = base.transform.localScale;
			Vector3 localScale = originalScale * scale;
			base.transform.localScale = localScale;
		}
		if (isProtect)
		{
            PlayEffect(EffectType.Protect, false, Vector3.zero, -1f);
            PlayEffect(EffectType.ProtectMaxSize, true, Vector3.zero, -1f);
		}
	}

	/// <summary>
	/// A positive value turns protection on with sound. Anything else turns it off and restarts the
	/// disable effect. protectTime -1 marks protection without a timer.
	/// </summary>
	public void SetOnceProtect(float value)
	{
		bool flag = value > 0f ? true : false;
		if (isChangeScale)
		{
            PlayEffect(EffectType.ProtectMaxSize, flag, Vector3.zero, -1f);
		}
		else
		{
            PlayEffect(EffectType.Protect, flag, Vector3.zero, -1f);
		}
		if (flag)
		{
			TSingleton<GameSound>.Instance.PlayRoleBuffSound();
		}
		else
		{
            PlayEffect(EffectType.ProtectDisable, false, Vector3.zero, -1f);
            PlayEffect(EffectType.ProtectDisable, true, Vector3.zero, -1f);
		}
		isProtect = flag;
		protectTime = -1f;
	}

	/// <summary>
	/// ExcuteIgnoreHurt counts this time down with Time.deltaTime and ends protection at zero.
	/// </summary>
	public void SetTimeProtect(float time)
	{
		if (isChangeScale)
		{
            PlayEffect(EffectType.ProtectMaxSize, true, Vector3.zero, -1f);
		}
		else
		{
            PlayEffect(EffectType.Protect, true, Vector3.zero, -1f);
		}
		isProtect = true;
		protectTime = time;
	}

	public void SetCoinPromote(float value)
	{
		int itemIdWithType = TSingleton<ItemManager>.Instance.GetItemIdWithType(ItemDefine.ItemType.CoinPromote);
		GameController.Instance.AddItem(itemIdWithType, 1);
	}

	public void SetFixedMiss(float value)
	{
	}

	public void SetResetSpeed(float value)
	{
	}

	/// <summary>
	/// The added term is zero, so the distance is passed on unchanged.
	/// </summary>
	public void SetFloatingPlateMeter(float distance)
	{
		float num = 0f;
		distance += num * playerVelocity.x;
		TSingleton<ItemManager>.Instance.AddFloatingBoardInDistance(distance);
	}

	/// <summary>
	/// Converts time to distance at the current x speed: 2 s at 14 gives 28 units.
	/// </summary>
	public void SetFloatingPlateDuration(float duration)
	{
		float num = 0f;
		float distance = 0f;
		distance += (num + duration) * playerVelocity.x;
		TSingleton<ItemManager>.Instance.AddFloatingBoardInDistance(distance);
	}

	public void SetInvincible(float time, float distance)
	{
		isInvincible = true;
		if (time > 0f)
		{
			isTimeInvincible = true;
			invincibleDuration = time;
			invincibleDistance = -1f;
		}
		else
		{
			isTimeInvincible = false;
			invincibleDuration = -1f;
			invincibleDistance = distance;
			invincibleStartDistance = TrackDistance;
		}
	}

	public void SetIgnoreHurt(float time)
	{
		ignoreHurtDuration = time;
		isProtectOver = true;
	}

	public void SetClearObstacle(float time, float distance)
	{
		isClearObstacle = true;
		if (time > 0f)
		{
			isTimeClearObstacle = true;
			clearObstacleDuration = time;
			clearObstacleDistance = -1f;
		}
		else
		{
			isTimeClearObstacle = false;
			clearObstacleDuration = -1f;
			clearObstacleDistance = distance;
			clearObstacleStartDistance = TrackDistance;
		}
	}

	/// <summary>
	/// A positive value makes the next landing kill the player.
	/// </summary>
	public void SetAfterUsePropDead(float value)
	{
		isUsePropDead = ((!(value > 0f)) ? false : true);
	}

	public void SetRide(float duration)
	{
		int mountId = 1001;
		rideMount(mountId);
	}

	/// <summary>
	/// Lifts the player to y = 15, adds a floating board ahead, grants 1.5 s of invincibility and
	/// resumes running.
	/// </summary>
	public void PVPRelive()
	{
		GameCameraController.Instance.openMask(LayerMask.NameToLayer("Player"));
		reliveCount++;
		Vector3 position = base.transform.position;
		position.y = 15f;
		base.transform.position = position;
		TSingleton<ItemManager>.Instance.AddFloatingBoardInDistance(ShowFloatingPlateBetweenDistance);
		SetInvincible(1.5f, -1f);
		ClearPropEffect();
		IsStucking = false;
		IsStuckingAccel = false;
		IsStuckingAccelTwice = false;
		Status = PlayerStatus.Running;
		IsFalling = false;
		IsOverGround = true;
	}

	/// <summary>
	/// Unpauses if needed and grants 3 s each of flight, auto-collect, invincibility and obstacle
	/// clearing. A non-Normal environment advances to its next style.
	/// </summary>
	public void Relive(float value = -1f)
	{
		GameCameraController.Instance.openMask(LayerMask.NameToLayer("Player"));
		if (GameController.Instance != null && GameController.Instance.IsPause)
		{
			GameController.Instance.DoUnPause(false);
		}
		if (SkyController.Instance != null)
		{
			SkyController.Instance.sky.PlayUV();
		}
		reliveCount++;
		ClearPropEffect();
		IsStucking = false;
		IsStuckingAccel = false;
		IsStuckingAccelTwice = false;
		IsFalling = false;
		IsOverGround = true;
		SetFly(3f, -1f);
		Status = PlayerStatus.Running;
		SetAutoCollectAll(3f, -1f);
		SetInvincible(3f, -1f);
		SetClearObstacle(3f, -1f);
		AudioController.Instance.Play(TSingleton<EnvironmentManager>.Instance.CurrentAudioType);
		if (TSingleton<EnvironmentManager>.Instance.CurrentEnvironmentStyle != EnvironmentDefine.EnvironmentStyle.Normal)
		{
			TSingleton<EnvironmentManager>.Instance.ChangeToNextEnvironmentStyle();
		}
	}

	/// <summary>
	/// Gives a 1 s grace period and a floating board 32 ahead, and forces the environment back to
	/// Normal.
	/// </summary>
	public void ReliveByPet()
	{
		ClearPropEffect();
		IsStucking = false;
		IsStuckingAccel = false;
		IsStuckingAccelTwice = false;
		Status = PlayerStatus.Running;
		IsFalling = false;
		IsOverGround = true;
		isProtectOver = true;
		ignoreHurtDuration = 1f;
		TSingleton<ItemManager>.Instance.AddFloatingBoardInDistance(32f);
		if (TSingleton<EnvironmentManager>.Instance.CurrentEnvironmentStyle != EnvironmentDefine.EnvironmentStyle.Normal)
		{
			TSingleton<EnvironmentManager>.Instance.ChangeEnvironmentStyle(EnvironmentDefine.EnvironmentStyle.Normal);
		}
	}

	private void ClearPropEffect()
	{
		SetOnceProtect(-1f);
		ignoreHurtDuration = 0f;
		isProtectOver = false;
	}

	/// <summary>
	/// Protection, or endless mode with tutorial id 100 or more, revives in place. In PvP the speed
	/// bonus drops by 0.5: from 1.2 to 0.7 the combo shows -25. The status becomes Dead and the
	/// method returns before pausing animation. Otherwise a pet skill or the once-only revive prop
	/// can intercept and return early.
	/// </summary>
	public void Kill(DeathType deathType, bool waitToDie = true)
	{
		Log.Error("kill type:" + deathType);
		if (isProtect || GameController.Instance.IsInGameMode(MissionType.ENDLESS_TYPE) && GameController.TutorialId >= 100)
		{
			PVPRelive();
			return;
		}
		if (SceneManager.GetManager.currentSelectMode != MissionType.NS_TYPE)
		{
			TSingleton<GameSound>.Instance.PlayRoleDeathSound();
		}
		GameCameraController.Instance.StopFullScreenShake();
		this.deathType = deathType;
		if (SkyController.Instance != null)
		{
			SkyController.Instance.sky.PauseUV();
		}
		if (TSingleton<PVPManager>.Instance.PvPMode)
		{
			float num = incrementVelocity;
			incrementVelocity -= 0.5f;
			incrementVelocity = Mathf.Clamp(incrementVelocity, 0f, incrementMax);
			if (num - incrementVelocity > float.Epsilon)
			{
				InGamePanel.Instance.SpeedComboPlay((int)(50f * (incrementVelocity - num)));
			}
			Status = PlayerStatus.Dead;
			GameCameraController.Instance.SetCameraShake(0.5f, 0.5f);
			return;
		}
		else
		{
			if (deathType == DeathType.Terminal)
			{
				Status = PlayerStatus.Terminal;
			}
			else
			{
				Status = ((!waitToDie) ? PlayerStatus.Dead : PlayerStatus.WaitToDie);
			}
			bool flag = false;
			if (TSingleton<PetManager>.Instance.curPet != null)
			{
                flag = TSingleton<PetManager>.Instance.curPet.releaseSkill(2);
			}
			if (!flag && !isUseDieProp && IsPlayerInStatus(PlayerStatus.WaitToDie))
			{
				flag = true;
				isUseDieProp = true;
				TSingleton<PropsStoreManager>.Instance.UsePropItem(SceneManager.GetManager.currentSelectMode, 2);
			}
			if (flag)
			{
				return;
			}
			if (deathType != DeathType.Terminal)
			{
				TSingleton<PropsStoreManager>.Instance.ReSetUsePropItem();
			}
			AudioController.AudioType type = AudioController.AudioType.DieCollision;
			switch (deathType)
			{
			case DeathType.Falling:
				type = AudioController.AudioType.DieFall;
				break;
			case DeathType.Fire:
				type = AudioController.AudioType.DieBurn;
				break;
			case DeathType.Stuck:
				type = AudioController.AudioType.DieCollision;
				break;
			case DeathType.Terminal:
				break;
			default:
				type = AudioController.AudioType.DieBurn;
				break;
			}
			if (AudioController.Instance != null)
			{
				AudioController.Instance.Play(type);
			}
			AudioController.Instance.Play(TSingleton<EnvironmentManager>.Instance.CurrentAudioType);
			AudioController.Instance.Stop(AudioController.AudioType.AutoCollect);
		}
		PauseAnimation();
		GC.Collect();
	}

	/// <summary>
	/// Freezes every cached state; UnPauseAnimation brings speeds back by recomputing them from
	/// velocity.
	/// </summary>
	public void PauseAnimation()
	{
		foreach (AnimationState animState in animStateList)
		{
			if (animState == null)
			{
				continue;
			}
			animState.speed = 0f;
		}
	}

	public void UnPauseAnimation()
	{
		AdjustAnimationSpeed();
	}

	/// <summary>
	/// Transform position plus the capsule centre when a collider exists.
	/// </summary>
	public Vector3 GeometryCenterPostion()
	{
		Vector3 result = cacheTransform.position;
		if (mCollider != null)
		{
			result = cacheTransform.position + mCollider.center;
		}
		return result;
	}

	/// <summary>
	/// Works on CurrentTrackBlock. The step is speed × dt, zero when stuck without acceleration, or
	/// speed plus catch-up extra. It moves from the transform along the previous direction and
	/// projects onto the segment. While the projection exceeds the segment length, it advances
	/// segments and, at a path's end, blocks. It outputs the projected point and segment direction
	/// and returns the distance along the segment.
	/// </summary>
	public float CalPointAlongTrackBlock(TrackBlock block, float previousY, out Vector3 pointAlongTrack, out Vector3 forwardDirection)
	{
		pointAlongTrack = currentPosition;
		forwardDirection = currentDirection;
		if (CurrentTrackBlock == null)
		{
			return 0f;
		}
		List<Vector3> list = CurrentTrackBlock.TrackBlockVectorPath;
		if (list == null || currentSegment + 1 >= list.Count)
		{
			// The path is already used up: recycle the current block and continue on the next one
			// from segment 0.
			AttachTrackBlock(ref GameController.Instance.lastTrackBlock);
			currentSegment = 0;
			CurrentTrackBlock = CurrentTrackBlock.NextTrackBlock;
			if (CurrentTrackBlock == null)
			{
				return 0f;
			}
			list = CurrentTrackBlock.TrackBlockVectorPath;
		}
		float num = 0f;
		if (IsStucking && IsStuckingAccel)
		{
			if (IsStuckByStep)
			{
				if (IsStuckingAccelTwice)
				{
					num = Time.smoothDeltaTime * (GetPlayerVelocityMagnitude() + GameCameraController.Instance._2dDistanceX / StuckingAccelDuration);
				}
				else
				{
					num = Time.smoothDeltaTime * (GetPlayerVelocityMagnitude() + 0.2f);
				}
			}
			else
			{
				num = Time.smoothDeltaTime * (GetPlayerVelocityMagnitude() + GameCameraController.Instance._2dDistanceX / StuckingAccelDuration);
			}
		}
		else if (IsStucking && !IsStuckingAccel)
		{
			num = 0f;
		}
		else
		{
			num = Time.smoothDeltaTime * GetPlayerVelocityMagnitude();
		}
		Vector3 zero = Vector3.zero;
		pointAlongTrack = cacheTransform.position;
		previousY = pointAlongTrack.y;
		Vector3 vector = list[currentSegment];
		Vector3 vector2 = list[currentSegment + 1];
		Vector3 normalized = vector2 - vector;
		float magnitude = normalized.magnitude;
		normalized /= magnitude;
		zero = num * forwardDirection;
		pointAlongTrack += zero;
		Vector3 vector3 = pointAlongTrack - vector;
		float num2 = Vector3.Dot(vector3, normalized);
		int num3 = currentSegment;
		// Segment (0,0,0) to (10,0,0), player at x = 9.5, speed 14 and dt 0.05: the step is 0.7,
		// the projection 10.2 exceeds 10, so segment 1 starts and the leftover 0.2 is measured
		// from its start.
		while (num2 > magnitude)
		{
			num2 -= magnitude;
			currentSegment++;
			if (currentSegment + 1 >= list.Count)
			{
				AttachTrackBlock(ref GameController.Instance.lastTrackBlock);
				currentSegment = 0;
				CurrentTrackBlock = CurrentTrackBlock.NextTrackBlock;
				if (CurrentTrackBlock == null)
				{
					return 0f;
				}
				list = CurrentTrackBlock.TrackBlockVectorPath;
			}
			list = CurrentTrackBlock.TrackBlockVectorPath;
			vector = list[currentSegment];
			vector2 = list[currentSegment + 1];
			normalized = vector2 - vector;
			magnitude = normalized.magnitude;
			normalized /= magnitude;
			vector3 = pointAlongTrack - vector;
			num2 = Vector3.Dot(vector3, normalized);
			if (num3 == currentSegment)
			{
				break;
			}
		}
		forwardDirection = normalized;
		vector3 = normalized * num2;
		vector3 += vector;
		pointAlongTrack = vector3;
		forwardDirection = normalized;
		return num2;
	}

	/// <summary>
	/// Trims oldTrackBlock to 10 entries, destroying active ones, then moves the current block from
	/// the active list to the old list. The manager attaches a new block after tb, and the ref
	/// receives it, which is added to the active list.
	/// </summary>
	public void AttachTrackBlock(ref TrackBlock tb)
	{
		while (oldTrackBlock.Count > 10)
		{
			TrackBlock trackBlock = oldTrackBlock[0];
			oldTrackBlock.Remove(trackBlock);
			if (trackBlock.gameObject.activeSelf)
			{
				trackBlock.DestroySelf();
			}
		}
		oldTrackBlock.Add(CurrentTrackBlock);
		if (activeTrackBlock.Contains(CurrentTrackBlock))
		{
			activeTrackBlock.Remove(CurrentTrackBlock);
		}
		TSingleton<TrackBlockManager>.Instance.AttachTrackBlock(ref tb);
		if (activeTrackBlock != null && tb != null && !activeTrackBlock.Contains(tb))
		{
			activeTrackBlock.Add(tb);
		}
	}

	/// <summary>
	/// Creates the mount through the MountManager, then replays the run animation.
	/// </summary>
	public void rideMount(int mountId)
	{
		isRideMount = true;
		Mount = TSingleton<MountManager>.Instance.createMount(mountId);
		PlayAnimation(AnimType.Run, true);
	}

	/// <summary>
	/// Clears the animation mapping before removing the mount, so PlayAnimation no longer forwards
	/// clips.
	/// </summary>
	public void downMount(int mountId)
	{
		isRideMount = false;
		NormalToOnMountAniDic.Clear();
		TSingleton<MountManager>.Instance.removeMount(mountId);
		PlayAnimation(AnimType.Run, true);
	}

	/// <summary>
	/// Places item 4011 three units above the start of the first ready active block at least 30
	/// units ahead, then stops.
	/// </summary>
	public void AddMissile()
	{
		if (ActiveTrackBlock == null)
		{
			return;
		}
		foreach (TrackBlock item in ActiveTrackBlock)
		{
			if (item != null && item.Ready)
			{
				float num = CoreUtility.DistanceInTwoPointsWithDirection(cacheTransform.position, item.CacheTransform.position, currentDirection);
				if (num >= 30f)
				{
					Vector3 position = item.TrackBlockVectorPath[0] + Vector3.up * 3f;
					item.AddGeneralItem(4011, position);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Puts a gold chest at the first ready block at least 30 ahead. The first block at least 58
	/// ahead also gets a transfer gate at its configured place position, and then the loop stops;
	/// one block can receive both.
	/// </summary>
	public void AddChests(ItemDefine.ItemType chestType)
	{
		if (chestType != ItemDefine.ItemType.GoldChests || ActiveTrackBlock == null)
		{
			return;
		}
		bool flag = false;
		foreach (TrackBlock item in ActiveTrackBlock)
		{
			int itemIdWithType = TSingleton<ItemManager>.Instance.GetItemIdWithType(ItemDefine.ItemType.GoldChests);
			if (item != null && item.Ready)
			{
				float num = CoreUtility.DistanceInTwoPointsWithDirection(cacheTransform.position, item.CacheTransform.position, currentDirection);
				if (num >= 30f && !flag)
				{
					Vector3 position = item.TrackBlockVectorPath[0];
					item.AddGeneralItem(itemIdWithType, position);
					flag = true;
				}
				if (num >= 58f)
				{
					int itemIdWithType2 = TSingleton<ItemManager>.Instance.GetItemIdWithType(ItemDefine.ItemType.BossTransferGate);
					item.AddGeneralItem(itemIdWithType2, TrackBlock.TransformPositionToBlockPosition(item, ConfigManager.GetItemPlaceConfig(itemIdWithType2).GetPlacePosition(1)));
					break;
				}
			}
		}
	}

	/// <summary>
	/// Flattens enough blocks to cover flatLength, starting after the current block with those at
	/// least distanceWithPlayer ahead. It stops at the first block that isn't ready. The not-ready
	/// check only logs.
	/// </summary>
	public void ChangeTrackBlockToFlat(float distanceWithPlayer, float flatLength)
	{
		if (flatLength <= 0f || distanceWithPlayer < 0f)
		{
			Log.Error("GamePlayer-> ChangeTrackBlockToFlat Failed, flatLength | distanceWithPlayer <= 0!");
			return;
		}
		int trackBlockNumWithDistance = TrackBlockManager.GetTrackBlockNumWithDistance(flatLength);
		if (Instance == null || Instance.ActiveTrackBlock == null || Instance.ActiveTrackBlock.Count == 0)
		{
			Log.Error("GamePlayer-> ChangeTrackBlockToFlat Failed, GamePlayer is not Ready!");
		}
		bool flag = false;
		float num = 0f;
		foreach (TrackBlock item in activeTrackBlock)
		{
			if (trackBlockNumWithDistance <= 0)
			{
				break;
			}
			if (flag)
			{
				num = CoreUtility.DistanceInTwoPointsWithDirection(Position, item.Position, currentDirection);
				if (num >= distanceWithPlayer)
				{
					if (!item.Ready)
					{
						break;
					}
					item.ResetBlockToFlat();
					trackBlockNumWithDistance--;
				}
			}
			if (item == CurrentTrackBlock)
			{
				flag = true;
			}
		}
	}

	public void PlayEnterSceneAnimtion()
	{
		if (playerEnterSceneAnimator != null)
		{
			playerEnterSceneAnimator.enabled = true;
			playerEnterSceneAnimator.Play("PlayerEnterScene");
		}
	}

	public void OnPlayFallInSceneStart()
	{
		PlayAnimation(AnimType.FallDown, true);
	}

	/// <summary>
	/// Ends the entry animation and lands the player, storing the landground length in delayTime.
	/// In PvP, start waits for the server's ready step (PVPReady); otherwise it begins now.
	/// </summary>
	public void OnPlayerEnterScene()
	{
		playerEnterSceneAnimator.enabled = false;
		Log.Info("Player Enter Scene game Start!");
		UnityEngine.Object.Instantiate(jumpPre, Position, default(Quaternion));
		PlayAnimation(AnimType.LandGround, true);
		AnimationClip clip = animObject.GetClip(animationArray[26]);
		if (clip != null)
		{
			delayTime = clip.length;
		}
		if (TSingleton<PVPManager>.Instance.PvPMode)
		{
            TSingleton<PVPManager>.Instance.network.OnPVPReadyRequest();
		}
		else
		{
			PlayerStart();
		}
	}

	/// <summary>
	/// PlayerStart runs after 5 - delayTime and PlayerMovingOn delayTime later, so movement begins
	/// 5 s after this call: a 1.2 s clip gives 3.8 + 1.2.
	/// </summary>
	public void PVPReady()
	{
		float num = 5f;
		base.Invoke("PlayerStart", num - delayTime);
	}

	private void PlayerStart()
	{
		base.Invoke("PlayerMovingOn", delayTime);
		if (GameCameraController.Instance != null)
		{
			GameCameraController.Instance.PlayCameraMoveOut();
		}
	}

	/// <summary>
	/// Status Start doesn't yet count distance, since Update needs status past Start. The PvP
	/// timing, speed-step and sync counters restart here.
	/// </summary>
	public void PlayerMovingOn()
	{
		Status = PlayerStatus.Start;
		timeStartInPvp = Time.time;
		lastIncreasePvpSpeed = 0;
		lastSyncDistance = -1000;
		TSingleton<GameSound>.Instance.PlayRoleStartSound();
	}

	/// <summary>
	/// Syncs when PVPDistance lands on a multiple of 4 beyond the last sync: 0, 4, 8 and so on, on
	/// the frames that hit them. AI modes send nothing. A lost connection pauses the game and
	/// offers exitPVP.
	/// </summary>
	protected void SendPVPSyncMessage()
	{
		if (!TSingleton<PVPManager>.Instance.PvPMode || TSingleton<PVPManager>.Instance.isPvPFinish)
		{
			return;
		}
		int pVPDistance = PVPDistance;
		if (pVPDistance % 4 == 0 && pVPDistance > lastSyncDistance)
		{
			lastSyncDistance = pVPDistance;
            if (TSingleton<PVPManager>.Instance.AIMode == PVPAIMode.NightMare || TSingleton<PVPManager>.Instance.AIMode == PVPAIMode.AIInfo)
			{
			}
			else if (P2PMgr.Instance.IsConnected())
			{
                TSingleton<PVPManager>.Instance.network.OnPvPSyncDataRequest(0, PVPDistance, actionList, GetPlayerVelocity().x + incrementVelocity);
				actionList.Clear();
			}
			else
			{
				GameController.Instance.IsPause = true;
				NotifyPanel.Instance.ShowDialog(LocalTextController.GetLocalString("PVP_ConnectedFailed"), false, exitPVP, null);
			}
		}
	}

	/// <summary>
	/// Leaves PvP: clears the PvP flags, restores time scale, resets the track blocks and returns
	/// to the main menu handler.
	/// </summary>
	private void exitPVP()
	{
		TSingleton<PVPManager>.Instance.isPvPFinish = false;
		TSingleton<PVPManager>.Instance.PvPMode = false;
		Time.timeScale = 1f;
		TSingleton<TrackBlockManager>.Instance.Reset();
		HandlerManager.Instance.SetHandlerActive(BaseHandler.HandlerType.MainMenuHandler);
	}

	/// <summary>
	/// After PvP finishes, movement stops once a point 5 units behind the player has left the right
	/// edge of the viewport.
	/// </summary>
	private void StopMoveInPvP()
	{
		if (TSingleton<PVPManager>.Instance.isPvPFinish && TSingleton<PVPManager>.Instance.PvPMode)
		{
			Vector3 position = base.transform.position;
			position.x -= 5f;
			if (GameCameraController.Instance.camera.WorldToViewportPoint(position).x >= 1f)
			{
				stopMoveInPVP = true;
				Instance.Status = PlayerStatus.Terminal;
			}
		}
	}

	/// <summary>
	/// Returns the first ready block whose path starts at or before pos.x and whose ready next
	/// block starts at or after it. A block whose next block is missing or not ready also matches.
	/// Otherwise it returns null.
	/// </summary>
	public TrackBlock GetTrackBlockWithPosition(Vector3 pos)
	{
		if (activeTrackBlock.Count < 1)
		{
			Log.Error("Not enough trackblock");
			return null;
		}
		foreach (TrackBlock item in activeTrackBlock)
		{
			if (item != null && item.enabled && item.Ready)
			{
				if (pos.x >= item.TrackBlockVectorPath[0].x)
				{
					if (item.NextTrackBlock != null && item.NextTrackBlock.Ready)
					{
						if (pos.x <= item.NextTrackBlock.TrackBlockVectorPath[0].x)
						{
							return item;
						}
					}
					else
					{
						return item;
					}
				}
				else
				{
					Log.Info("left point out of trackblock");
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Timeout entry for PlayEffect: seconds left and the effect object to turn off.
	/// </summary>
	private class effectPlaying
	{
		public float duration;

		public GameObject effectOject;
	}
}
