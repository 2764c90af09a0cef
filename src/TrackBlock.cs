/*
 * Manages one pooled road segment in a doubly linked chain of segments. Instantiate spawns and
 * configures a segment, and AttachTrackBlock links it after this one and aligns its first path
 * point, yaw and height to this segment's end. CreateBezierPath then samples a world-space path
 * through the local points, padded with a point from each neighbour, and marks the block Ready.
 * That path drives item placement, movement along segments and camera checks, and items requested
 * before Ready are queued and replayed afterwards. Update plays boss-triggered road transforms
 * once the player is within 18 units, and fires tutorial flags that were set by block index when
 * the player reaches the block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Config;
using UnityEngine;

internal class TrackBlock : DynamicBlock
{
	/// <summary>
	/// Callback for SetTransformRoadAnimation; it receives the chosen transform type, boxed, as its
	/// data argument.
	/// </summary>
	public delegate void OnTransformRoadStart(object data = null);

	public class BlockItem
	{
		public GeneralItem gItem;
	}

	public const string CLASS_NAME = "TrackBlock";

	public const float TRACKBLOCK_UNIT_LENGHT = 4f;

	/// <summary>
	/// HandlerTransformRoadAnimation and Update use the literal values 0.5, 80 and 18 rather than
	/// these constants, so changing a constant alone does not change behaviour.
	/// </summary>
	private const float TRANSFORM_ROAD_DURATION = 0.5f;

	private const float TRANSFORM_ROAD_FALLING_DISTANCE = 5f;

	private const float TRANSFORM_ROAD_GRAVITY = 80f;

	private const float TRANSFORM_ROAD_DISTANCE = 18f;

	/// <summary>
	/// World-space samples built by CreateBezierPath; empty until that runs, and most path queries
	/// below index it directly.
	/// </summary>
	public List<Vector3> TrackBlockVectorPath;

	public float TrackBlockLength;

	public float EstimatedPathLength;

	/// <summary>
	/// Path points in this block's local space, taken from TrackBlockData in SetTrackBlockData;
	/// AttachTrackBlock and CreateBezierPath convert them with CacheTransform.
	/// </summary>
	public List<Vector3> TrackBlockLocalVectorPath;

	/// <summary>
	/// Yaw in degrees applied to the next block around this block's end point; AttachTrackBlock
	/// adds this block's value into the next block's, so turns accumulate along the chain.
	/// </summary>
	public float LastPathYRotate;

	public TrackBlock PreTrackBlock;

	public TrackBlock NextTrackBlock;

	public static string LAST_CREATE_TRACKBLOCK_PATH = string.Empty;

	public bool Ready;

	public bool CanTransformRoad = true;

	public bool Tutorial;

	public TrackBlockDefine.TrackBlockType TrackType;

	public float YPositionDiffer;

	public bool Start;

	public bool Terminal;

	[HideInInspector]
	public bool endLessStart;

	[HideInInspector]
	public bool endLessStart1;

	[HideInInspector]
	public bool endLessStart2;

	[HideInInspector]
	public bool endLessStart3;

	[HideInInspector]
	public bool endLessStart4;

	[HideInInspector]
	public bool endLessTips;

	[HideInInspector]
	public bool endLessTerminal;

	[HideInInspector]
	public bool endLessTerminal1;

	[HideInInspector]
	public bool endLessTerminal2;

	[HideInInspector]
	public bool endLessTerminal3;

	[HideInInspector]
	public bool endLessTerminalAll;

	[HideInInspector]
	public bool endLessJump1;

	[HideInInspector]
	public bool endLessJump2;

	public int blockId;

	public Transform CacheTransform;

	public Transform BlockMesh;

	public GameObject WaterDrop;

	public GameObject WaterDropPosition;

	public GameObject ClifFireEffect;

	public GameObject destroyRoadEffect;

	public int comboCount;

	public bool IsMountComboBlock;

	private int currentSegment;

	public List<GeneralItem> GeneralItemList;

	public List<IdPosition> CacheAddGeneralItemList;

	private List<Renderer> CacheTrackBlockRender;

	private TrackBlockData trackBlockData;

	private Assets.Scripts.Config.TrackBlockConfig tbConfig;

	public int BlockIndex;

	/// <summary>
	/// Number of blocks created so far; Instantiate increments it and uses the new value as
	/// BlockIndex, so the first block gets index 1.
	/// </summary>
	public static int Count;

	private static Material cacheMaterial = null;

	private static Vector3 lastPointLocation = Vector3.zero;

	private static Renderer cacheRender = null;

	private OnTransformRoadStart onTransformRoaddStart;

	private float transfromRoadFallingSpeed;

	private float transformRoadSinceStart;

	private bool playTranfromRoadAnimation;

	private BossDefine.TrasformRoadType transformRoadType;

	public bool UpdateData;

	public bool isFloatingBoardEnable;

	/// <summary>
	/// Scratch control-point buffer shared by all blocks: slot 0 and slot n+1 hold neighbour points
	/// around the n own points, and it grows when a block has more than 98 points.
	/// </summary>
	private static Vector3[] tempPath = new Vector3[100];

	public Vector3 Position
	{
		get
		{
			if (CacheTransform != null)
			{
				return CacheTransform.position;
			}
			return base.transform.position;
		}
	}

	public int CurrentSegment
	{
		get
		{
			return currentSegment;
		}
		set
		{
			if (value != currentSegment)
			{
				currentSegment = value;
			}
		}
	}

	public Assets.Scripts.Config.TrackBlockConfig BlockConfigData
	{
		get
		{
			return tbConfig;
		}
		set
		{
			if (tbConfig != value)
			{
				tbConfig = value;
			}
		}
	}

	/// <summary>
	/// Advances the transform animation by one frame. A cliff falls with speed rising by 80 per
	/// second, so after 0.5 s it has dropped roughly 0.5·80·0.5² = 10 units, while difference
	/// blocks slide 2 units per second, about 1 unit in total. The timer only runs while Update
	/// calls this, so the 0.5 s are counted only while the player is near.
	/// </summary>
	private void HandlerTransformRoadAnimation()
	{
		transformRoadSinceStart += Time.deltaTime;
		Vector3 a = -Vector3.up;
		if (transformRoadType == BossDefine.TrasformRoadType.UpDiff)
		{
			a = Vector3.up;
		}
		if (transformRoadType == BossDefine.TrasformRoadType.Clif)
		{
			transfromRoadFallingSpeed += Time.deltaTime * 80f;
			CacheTransform.position += transfromRoadFallingSpeed * Time.deltaTime * a;
		}
		else if (transformRoadType == BossDefine.TrasformRoadType.UpDiff || transformRoadType == BossDefine.TrasformRoadType.DownDiff)
		{
			CacheTransform.position += 2f * Time.deltaTime * a;
		}
		if (transformRoadSinceStart >= 0.5f)
		{
			playTranfromRoadAnimation = false;
			OnTransformRoadComplete();
		}
	}

	/// <summary>
	/// A cliff keeps its old path because it has no surface, but up and down difference blocks
	/// moved vertically, so their sampled path is rebuilt to match the new height.
	/// </summary>
	private void OnTransformRoadComplete()
	{
		if (Boss.Instance != null && Boss.Instance.IsAttacking())
		{
			Boss.Instance.AddTransfromRoadCount();
		}
		if (transformRoadType == BossDefine.TrasformRoadType.UpDiff || transformRoadType == BossDefine.TrasformRoadType.DownDiff)
		{
			if (transformRoadType == BossDefine.TrasformRoadType.UpDiff)
			{
				PlayWaterDropEffect();
			}
			CreateBezierPath();
		}
	}

	/// <summary>
	/// Turns a run of blocks into cliffs one after another: the first call (num == max) acts at
	/// once, and each later block waits delayTime before acting. For example, num = max = 3
	/// converts this block now, the next one after one delay and the one after that after a further
	/// delay, then stops at num 0. Each step starts its coroutine on the next block, so
	/// StopAllCoroutines on that block ends the chain there.
	/// </summary>
	public IEnumerator DestroyRoad(int num, int max, float delayTime)
	{
		if (num > 0)
		{
			if (num != max)
			{
				yield return new WaitForSeconds(delayTime);
			}
			ResetBlockToClif();
			PlayDestroyBlockEffect();
			num--;
			StartCoroutine(NextTrackBlock.DestroyRoad(num, max, delayTime));
		}
	}

	/// <summary>
	/// One-shot per spawn: CanTransformRoad stays false until ResetData runs on despawn. TrackType
	/// switches immediately, but the movement plays later in Update once the player comes within
	/// range. Returns false when the block is locked, already animating or the type is None.
	/// </summary>
	public bool SetTransformRoadAnimation(BossDefine.TrasformRoadType tRT, OnTransformRoadStart startCallback = null)
	{
		if (!CanTransformRoad || playTranfromRoadAnimation || tRT == BossDefine.TrasformRoadType.None)
		{
			return false;
		}
		transfromRoadFallingSpeed = 0f;
		transformRoadType = tRT;
		transformRoadSinceStart = 0f;
		playTranfromRoadAnimation = true;
		CanTransformRoad = false;
		if (startCallback != null)
		{
			startCallback(tRT);
		}
		switch (tRT)
		{
		case BossDefine.TrasformRoadType.Clif:
			TrackType = TrackBlockDefine.TrackBlockType._2dClif;
			break;
		case BossDefine.TrasformRoadType.UpDiff:
			TrackType = TrackBlockDefine.TrackBlockType._2dBlockDifferUp;
			break;
		case BossDefine.TrasformRoadType.DownDiff:
			TrackType = TrackBlockDefine.TrackBlockType._2dBlockDiffer;
			break;
		}
		return true;
	}

	private void Awake()
	{
		CacheTransform = base.gameObject.transform;
	}

	/// <summary>
	/// Nothing advances while the player is missing or dead or the game is paused.
	/// </summary>
	private void Update()
	{
		if (GamePlayer.Instance == null || GamePlayer.Instance.IsPlayerInStatus(GamePlayer.PlayerStatus.Dead) || GameController.Instance.IsPause)
		{
			return;
		}
		if (playTranfromRoadAnimation)
		{
			float num = CoreUtility.DistanceInTwoPointsWithDirection(GamePlayer.Instance.CacheTransform.position, CacheTransform.position, GamePlayer.Instance.currentDirection);
			if (num <= 18f)
			{
				HandlerTransformRoadAnimation();
			}
		}
		// Tutorial triggers apply only in traditional mode and only to blocks that still carry a
		// flag.
		if (!GameController.Instance.IsInGameMode(MissionType.TRADITIONAL_TYPE))
		{
			return;
		}
		if (!endLessStart && !endLessTips && !endLessStart1 && !endLessStart2 && !endLessStart3 && !endLessStart4 && !endLessTerminal && !endLessTerminal1 && !endLessTerminal2 && !endLessTerminal3 && !endLessJump1 && !endLessJump2 && !endLessTerminalAll)
		{
			return;
		}
		// A flag fires only when the player is within 1 unit of the block along its current
		// direction.
		float distance = CoreUtility.DistanceInTwoPointsWithDirection(GamePlayer.Instance.CacheTransform.position, CacheTransform.position, GamePlayer.Instance.currentDirection);
		if (distance > 1f)
		{
			return;
		}
		// Only one flag is consumed per frame in this priority order, so a block with several
		// flags fires them on successive frames while the player stays close.
		int tutorialId;
		bool delayReady = true;
		if (endLessStart)
		{
			tutorialId = 100;
			endLessStart = false;
		}
		else if (endLessTips)
		{
			tutorialId = 111;
			endLessTips = false;
		}
		else if (endLessStart1)
		{
			tutorialId = 104;
			endLessStart1 = false;
		}
		else if (endLessStart2)
		{
			tutorialId = 105;
			endLessStart2 = false;
		}
		else if (endLessStart3)
		{
			tutorialId = 106;
			endLessStart3 = false;
		}
		else if (endLessStart4)
		{
			tutorialId = 107;
			endLessStart4 = false;
		}
		else if (endLessTerminal)
		{
			tutorialId = 101;
			endLessTerminal = false;
		}
		else if (endLessTerminal1)
		{
			tutorialId = 108;
			endLessTerminal1 = false;
		}
		else if (endLessTerminal2)
		{
			tutorialId = 109;
			endLessTerminal2 = false;
		}
		else if (endLessTerminal3)
		{
			tutorialId = 110;
			endLessTerminal3 = false;
		}
		else if (endLessJump1)
		{
			tutorialId = 102;
			endLessJump1 = false;
			delayReady = false;
		}
		else if (endLessJump2)
		{
			tutorialId = 103;
			endLessJump2 = false;
			delayReady = false;
		}
		else
		{
			// Reached only when endLessTerminalAll is the last flag left; it ends the tutorial
			// state instead of starting a step.
			GameController.TutorialId = 0;
			GameController.Instance.Tutorial = false;
			GameController.Instance.TutorialReady = false;
			endLessTerminalAll = false;
			return;
		}
		GameController.TutorialId = tutorialId;
		GameController.Instance.Tutorial = true;
		// The jump steps become ready immediately; every other step becomes ready through a 0.1 s
		// delayed call.
		if (delayReady)
		{
			BackgroundWorker.Instance.Play(0.1f, new BackgroundWorker.DelayRunMethod(GameController.Instance.SetTutorialReady));
		}
		else
		{
			GameController.Instance.SetTutorialReady();
		}
	}

	private void OnTriggerEnter(Collider collider)
	{
	}

	/// <summary>
	/// Registers every non-null prefab pool of the TrackBlock prefab type with the spawn pool named
	/// CLASS_NAME.
	/// </summary>
	public static void LoadResource()
	{
		SpawnPool spawnPool = PoolManager.Pools[CLASS_NAME];
		Dictionary<string, PrefabPool> prefabPoolDic = TSingleton<PrefabManager>.Instance.GetPrefabPoolDic(PrefabManager.PrefabType.TrackBlock);
		if (prefabPoolDic != null && prefabPoolDic.Count != 0)
		{
			foreach (PrefabPool value in prefabPoolDic.Values)
			{
				if (value != null)
				{
					spawnPool.CreatePrefabPool(value);
				}
			}
		}
	}

	public List<GeneralItem> GetGeneralItemOnTrack()
	{
		return GeneralItemList;
	}

	/// <summary>
	/// Does nothing without a next block, and in that case Ready stays false and queued items wait.
	/// Slot 0 takes the previous block's second-to-last point, because AttachTrackBlock makes its
	/// last point coincide with this block's first; slot n+1 takes the next block's second point. A
	/// missing neighbour duplicates the end point instead. With exactly two local points the path
	/// is just those two world points, and with fewer the path is left empty.
	/// </summary>
	public void CreateBezierPath()
	{
		if (!(NextTrackBlock == null) && TrackBlockVectorPath != null)
		{
			TrackBlockVectorPath.Clear();
			if (TrackBlockLocalVectorPath != null && TrackBlockLocalVectorPath.Count >= 2)
			{
				if (TrackBlockLocalVectorPath.Count > 2)
				{
					int num = TrackBlockLocalVectorPath.Count + 2;
					if (tempPath.Length < num)
					{
						tempPath = new Vector3[num];
					}
					for (int i = 1; i <= TrackBlockLocalVectorPath.Count; i++)
					{
						tempPath[i] = CacheTransform.TransformPoint(TrackBlockLocalVectorPath[i - 1]);
					}
					if (PreTrackBlock != null && PreTrackBlock.TrackBlockLocalVectorPath != null && PreTrackBlock.TrackBlockLocalVectorPath.Count >= 2)
					{
						tempPath[0] = PreTrackBlock.CacheTransform.TransformPoint(PreTrackBlock.TrackBlockLocalVectorPath[PreTrackBlock.TrackBlockLocalVectorPath.Count - 2]);
					}
					else
					{
						tempPath[0] = tempPath[1];
					}
					if (NextTrackBlock != null && NextTrackBlock.TrackBlockLocalVectorPath != null && NextTrackBlock.TrackBlockLocalVectorPath.Count >= 2)
					{
						tempPath[TrackBlockLocalVectorPath.Count + 1] = NextTrackBlock.CacheTransform.TransformPoint(NextTrackBlock.TrackBlockLocalVectorPath[1]);
					}
					else
					{
						tempPath[TrackBlockLocalVectorPath.Count + 1] = tempPath[TrackBlockLocalVectorPath.Count];
					}
					// For n own points, num = n+2 and num2 = n−1 spans are sampled 3 times each.
					// For n = 4 that gives 9 steps, so 10 samples at t = 0, 1/9, … 1.
					int num2 = num - 3;
					int num3 = 3;
					int num4 = num2 * num3;
					for (int j = 0; j <= num4; j++)
					{
						float t = (float)j / (float)num4;
						TrackBlockVectorPath.Add(Curve.Interp(ref tempPath, num, t));
					}
				}
				else
				{
					for (int k = 0; k < TrackBlockLocalVectorPath.Count; k++)
					{
						TrackBlockVectorPath.Add(CacheTransform.TransformPoint(TrackBlockLocalVectorPath[k]));
					}
				}
				// Length is the sum of the distances between consecutive samples. For example,
				// (0,0,0) → (3,4,0) → (3,4,12) gives 5 + 12 = 17.
				TrackBlockLength = 0f;
				Vector3 zero = Vector3.zero;
				zero = TrackBlockVectorPath[0];
				for (int l = 1; l < TrackBlockVectorPath.Count; l++)
				{
					zero = TrackBlockVectorPath[l] - zero;
					TrackBlockLength += zero.magnitude;
					zero = TrackBlockVectorPath[l];
				}
			}
			OnTrackBlockReady();
		}
	}

	/// <summary>
	/// Item visibility follows enable; when enabling, the block's renderers also get the shared
	/// alpha material from GameController. Null items and renderers are skipped.
	/// </summary>
	public void SetRendering(bool enable, bool generalItemOff = false)
	{
		if (GeneralItemList != null)
		{
			int count = GeneralItemList.Count;
			for (int i = 0; i < count; i++)
			{
				if (GeneralItemList[i] != null)
				{
					GeneralItemList[i].SetVisibility(enable);
				}
			}
		}
		if (CacheTrackBlockRender == null || CacheTrackBlockRender.Count <= 0)
		{
			return;
		}
		int count2 = CacheTrackBlockRender.Count;
		for (int j = 0; j < count2; j++)
		{
			cacheRender = CacheTrackBlockRender[j];
			if (!(cacheRender == null))
			{
				if (enable)
				{
					cacheRender.material = GameController.Instance.TrackBlockAlphaMaterial;
				}
				cacheRender.enabled = enable;
			}
		}
	}

	/// <summary>
	/// The very first block (Count 0) always uses base id 1000; later blocks use the given base id,
	/// or the environment's current one when it is 0. The returned object is placed at the origin,
	/// which AttachTrackBlock relies on when it offsets it. blockId is replaced by the config's id,
	/// and the object is named like "TB5__12" for index 5 and config id 12.
	/// </summary>
	public static GameObject Instantiate(int blockId, int blockBaseId = 0)
	{
		GameObject gameObject = null;
		if (Count == 0)
		{
			blockBaseId = 1000;
		}
		else if (blockBaseId == 0)
		{
			blockBaseId = TSingleton<EnvironmentManager>.Instance.CurrentBlockBaseId;
		}
		string fullPathWithId = TSingleton<PrefabManager>.Instance.GetFullPathWithId(PrefabManager.PrefabType.TrackBlock, blockBaseId);
		gameObject = SetTrackBlockModel(fullPathWithId);
		if (gameObject == null)
		{
			return gameObject;
		}
		gameObject.transform.position = Vector3.zero;
		TrackBlock trackBlock = gameObject.GetComponent<TrackBlock>();
		if (trackBlock == null)
		{
			trackBlock = gameObject.AddComponent<TrackBlock>();
		}
		trackBlock.Pool = trackBlockModelPool;
		trackBlock.prefabPool = load_prefabs[fullPathWithId];
		Assets.Scripts.Config.TrackBlockConfig trackBlockConfig = ConfigManager.GetTrackBlockConfig(blockId);
		if (trackBlockConfig == null)
		{
			Log.Error("Instantiate Failed Get Config null blockId:" + blockId);
		}
		TrackBlockDefine.TrackBlockType bType = (TrackBlockDefine.TrackBlockType)trackBlockConfig.blockType;
		blockId = trackBlockConfig.id;
		trackBlock.BlockConfigData = trackBlockConfig;
		trackBlock.SetTrackBlockData(bType, gameObject);
		trackBlock.CacheTransform = gameObject.transform;
		trackBlock.BlockIndex = (Count = Count + 1);
		// While the current level is not yet passed in traditional mode, specific block indices on
		// levels 1 to 3 receive the tutorial flags that Update consumes.
		if (GameController.Instance.IsInGameMode(MissionType.TRADITIONAL_TYPE) && !TSingleton<LevelManager>.Instance.LevelDic[TSingleton<LevelManager>.Instance.Level].Pass)
		{
			if (TSingleton<LevelManager>.Instance.Level == 1)
			{
				if (trackBlock.BlockIndex == 5)
				{
					trackBlock.endLessStart = true;
				}
				else if (trackBlock.BlockIndex == 11)
				{
					trackBlock.endLessStart2 = true;
				}
				else if (trackBlock.BlockIndex == 18)
				{
					trackBlock.endLessStart1 = true;
				}
				if (trackBlock.BlockIndex == 37)
				{
					trackBlock.Tutorial = true;
					trackBlock.endLessJump1 = true;
				}
				else if (trackBlock.BlockIndex == 38)
				{
					trackBlock.endLessJump2 = true;
				}
				else if (trackBlock.BlockIndex == 41)
				{
					trackBlock.endLessTerminalAll = true;
				}
			}
			else if (TSingleton<LevelManager>.Instance.Level == 2)
			{
				if (trackBlock.BlockIndex == 19)
				{
					trackBlock.endLessTerminal = true;
				}
				else if (trackBlock.BlockIndex == 24)
				{
					trackBlock.endLessTerminal3 = true;
				}
				else if (trackBlock.BlockIndex == 26)
				{
					trackBlock.endLessTerminalAll = true;
				}
			}
			else if (TSingleton<LevelManager>.Instance.Level == 3)
			{
				if (trackBlock.BlockIndex == 6)
				{
					trackBlock.endLessTips = true;
				}
				else if (trackBlock.BlockIndex == 21)
				{
					trackBlock.endLessStart3 = true;
				}
				else if (trackBlock.BlockIndex == 27)
				{
					trackBlock.endLessStart4 = true;
				}
				else if (trackBlock.BlockIndex == 66)
				{
					trackBlock.endLessTerminal1 = true;
				}
				else if (trackBlock.BlockIndex == 72)
				{
					trackBlock.endLessTerminal2 = true;
				}
				else if (trackBlock.BlockIndex == 83)
				{
					trackBlock.endLessTerminalAll = true;
				}
			}
		}
		gameObject.name = "TB" + trackBlock.BlockIndex + "__" + blockId;
		return gameObject;
	}

	public static TrackBlock InstantiateTrackBlock(int blockId, int baseBlockId = 0)
	{
		GameObject gameObject = Instantiate(blockId, baseBlockId);
		if (gameObject != null)
		{
			return gameObject.GetComponent<TrackBlock>();
		}
		return null;
	}

	/// <summary>
	/// Without a TrackBlockData component the type is still set, but the path fields keep whatever
	/// they held.
	/// </summary>
	public void SetTrackBlockData(TrackBlockDefine.TrackBlockType bType, GameObject go)
	{
		TrackType = bType;
		TrackBlockData component = go.GetComponent<TrackBlockData>();
		if (component != null)
		{
			component.CreateData(go);
			TrackBlockLocalVectorPath = component.TrackBlockLocalVectors;
			LastPathYRotate = component.LastLocalYRotate;
			EstimatedPathLength = component.EstimatedPathLength;
			trackBlockData = component;
		}
	}

	/// <summary>
	/// Links the new block after this one and moves it so its first local point lands on this
	/// block's last world point. This works because the new block starts at the origin with zero
	/// rotation, so its local point equals its world offset. It is then rotated around that joint
	/// by this block's yaw and lifted by Get2DYPosition. If this block has no path points, the new
	/// block stays at the origin.
	/// </summary>
	public TrackBlock AttachTrackBlock(int blockId, int blockBaseId = 0)
	{
		TrackBlock trackBlock = null;
		if (blockId == 0)
		{
			Log.Error("Builder Block Error block Id == 0!");
			return trackBlock;
		}
		trackBlock = InstantiateTrackBlock(blockId, blockBaseId);
		if (trackBlock == null)
		{
			Log.Error("Instantiate TrackBlock Failed newTrackBlock = null,BlockId:" + blockId);
			return null;
		}
		NextTrackBlock = trackBlock;
		trackBlock.PreTrackBlock = this;
		Vector3 zero = Vector3.zero;
		if (trackBlock.TrackBlockLocalVectorPath != null && trackBlock.TrackBlockLocalVectorPath.Count >= 2)
		{
			zero = trackBlock.TrackBlockLocalVectorPath[0];
		}
		if (TrackBlockLocalVectorPath != null && TrackBlockLocalVectorPath.Count > 0)
		{
			Vector3 vector = CacheTransform.TransformPoint(TrackBlockLocalVectorPath[TrackBlockLocalVectorPath.Count - 1]);
			zero = vector - zero;
			trackBlock.CacheTransform.position += zero;
			float num = LastPathYRotate;
			trackBlock.CacheTransform.RotateAround(vector, Vector3.up, num);
			trackBlock.LastPathYRotate += num;
			float num2 = Get2DYPosition(this, trackBlock);
			trackBlock.CacheTransform.position = new Vector3(trackBlock.CacheTransform.position.x, trackBlock.CacheTransform.position.y + num2, trackBlock.CacheTransform.position.z);
		}
		trackBlock.blockId = blockId;
		// The path is built for the block before this one, which now has both neighbours
		// positioned; items are placed after it because their placement reads
		// TrackBlockVectorPath.
		if (PreTrackBlock != null)
		{
			PreTrackBlock.CreateBezierPath();
			PreTrackBlock.AddGeneralItem();
			if (TrackType == TrackBlockDefine.TrackBlockType.Toturial)
			{
				trackBlock.Tutorial = true;
				Log.Error("Tutorial : " + trackBlock.gameObject.name);
			}
		}
		// Cliff blocks hide their mesh so there is no floor; every other type has its mesh shown
		// again.
		if (trackBlock.TrackType == TrackBlockDefine.TrackBlockType._2dClif && trackBlock.BlockMesh != null && trackBlock.BlockMesh.gameObject.activeSelf)
		{
			trackBlock.BlockMesh.gameObject.SetActive(false);
		}
		else if (!trackBlock.BlockMesh.gameObject.activeSelf)
		{
			trackBlock.BlockMesh.gameObject.SetActive(true);
		}
		return trackBlock;
	}

	/// <summary>
	/// Applies only between two 2D blocks. A cliff is not shifted but records the height change, or
	/// inherits it across consecutive cliffs, and the next solid block adds it. Example: source
	/// yOffset 1, cliff yOffset 3, so the cliff records a difference of 2 and gets a shift of 0. A
	/// following block with yOffset 3 then gets 3 − 3 + 2 = 2.
	/// </summary>
	public static float Get2DYPosition(TrackBlock sourceBlock, TrackBlock nextBlock)
	{
		float result = 0f;
		if (TrackBlockDefine.GetUseViewType(sourceBlock) == TrackBlockDefine.UseViewType.UseView_2D && TrackBlockDefine.GetUseViewType(nextBlock) == TrackBlockDefine.UseViewType.UseView_2D)
		{
			if (nextBlock.TrackType == TrackBlockDefine.TrackBlockType._2dClif)
			{
				result = 0f;
				nextBlock.YPositionDiffer = ((sourceBlock.TrackType != TrackBlockDefine.TrackBlockType._2dClif) ? (nextBlock.tbConfig.yOffset - sourceBlock.tbConfig.yOffset) : sourceBlock.YPositionDiffer);
			}
			else
			{
				result = nextBlock.tbConfig.yOffset - sourceBlock.tbConfig.yOffset + sourceBlock.YPositionDiffer;
			}
		}
		return result;
	}

	public bool IsHangingBlock()
	{
		return (TrackType != TrackBlockDefine.TrackBlockType._2dHangingItem) ? false : true;
	}

	/// <summary>
	/// Tests only the two ends of the sampled path against the game camera, and returns false
	/// before the path is built.
	/// </summary>
	public bool IsInCamera()
	{
		if (Ready)
		{
			Vector3 point = TrackBlockVectorPath[0];
			Vector3 point2 = TrackBlockVectorPath[TrackBlockVectorPath.Count - 1];
			if (CoreUtility.IsPointInCamera(GameCameraController.Instance.camera, point) || CoreUtility.IsPointInCamera(GameCameraController.Instance.camera, point2))
			{
				return true;
			}
		}
		return false;
	}

	public bool IsCliffBlock()
	{
		return (TrackType != TrackBlockDefine.TrackBlockType._2dClif) ? false : true;
	}

	public bool FloatingBoardEnable
	{
		get
		{
			return isFloatingBoardEnable;
		}
		set
		{
			if (isFloatingBoardEnable != value)
			{
				isFloatingBoardEnable = value;
			}
		}
	}

	/// <summary>
	/// Restores the per-spawn state on despawn, including re-enabling road transforms and dropping
	/// the config reference.
	/// </summary>
	private void ResetData()
	{
		ResetBlockEffect();
		if (TrackBlockVectorPath == null)
		{
			TrackBlockVectorPath = new List<Vector3>();
		}
		if (TrackBlockLocalVectorPath == null)
		{
			TrackBlockLocalVectorPath = new List<Vector3>();
		}
		TrackBlockVectorPath.Clear();
		TrackBlockLocalVectorPath.Clear();
		onTransformRoaddStart = null;
		transformRoadSinceStart = 0f;
		transformRoadType = BossDefine.TrasformRoadType.None;
		CanTransformRoad = true;
		playTranfromRoadAnimation = false;
		transfromRoadFallingSpeed = 0f;
		Ready = false;
		Tutorial = false;
		isFloatingBoardEnable = false;
		comboCount = 0;
		tbConfig = null;
		YPositionDiffer = 0f;
	}

	public void ResetBlockEffect()
	{
		if (ClifFireEffect != null && ClifFireEffect.activeSelf)
		{
			ClifFireEffect.SetActive(false);
		}
		if (destroyRoadEffect != null && destroyRoadEffect.activeSelf)
		{
			destroyRoadEffect.SetActive(false);
		}
	}

	/// <summary>
	/// Places one item at the path chord's midpoint plus a random offset from the item's placement
	/// config; nothing is created when that config is missing.
	/// </summary>
	public GeneralItem AddGeneralItem(int itemId, int num, bool randomPosition = false)
	{
		Assets.Scripts.Config.TrackBlockConfig trackBlockConfig = ConfigManager.GetTrackBlockConfig(blockId);
		ItemPlaceConfig itemPlaceConfig = ConfigManager.GetItemPlaceConfig(itemId);
		GeneralItem generalItem = null;
		if (itemPlaceConfig != null)
		{
			Vector3 trackBlockCenterPosition = GetTrackBlockCenterPosition(this);
			Vector3 zero = Vector3.zero;
			zero = itemPlaceConfig.RandomPosition(IsCliffBlock());
			zero = trackBlockCenterPosition + zero;
			generalItem = GeneralItem.AttachGeneralItem(itemId, zero);
			if (generalItem != null)
			{
				AddGeneralItem(generalItem);
			}
		}
		return generalItem;
	}

	/// <summary>
	/// Config-driven placement for the given block id. The item block id and the item id are taken
	/// from the config when non-zero; otherwise they are picked by type through ItemManager.
	/// </summary>
	public void AddGeneralItem(int blockId)
	{
		Assets.Scripts.Config.TrackBlockConfig trackBlockConfig = ConfigManager.GetTrackBlockConfig(blockId);
		if (trackBlockConfig == null)
		{
			Log.Error("AddGeneralItem Failed,For The Reason Get TrackBlockConfig null! id = " + blockId);
			return;
		}
		if (trackBlockConfig.IsMountItemBlock())
		{
			int num = ((trackBlockConfig.itemBlockId != 0) ? trackBlockConfig.itemBlockId : TSingleton<ItemManager>.Instance.RandomItemBlockIdWithType((ItemDefine.ItemBlockUnitType)trackBlockConfig.itemBlockType, (ItemDefine.ItemBlockLimitType)trackBlockConfig.fitTrackBlockType));
			Vector3 itemBlockPosition = trackBlockConfig.GetItemBlockPosition();
			if (num == 0)
			{
				Log.Error("BlockId:" + blockId + ",name:" + base.gameObject.name + ",ItemBlockId:" + num);
			}
			else
			{
				IsMountComboBlock = true;
				ItemBlockRoot.AttachItemBlock(num, itemBlockPosition + GetTrackBlockCenterPosition(this), this);
			}
		}
		if (trackBlockConfig.IsMountItem())
		{
			int num2 = ((trackBlockConfig.itemId != 0) ? trackBlockConfig.itemId : TSingleton<ItemManager>.Instance.GetItemIdWithType((ItemDefine.ItemType)trackBlockConfig.itemType));
			// Item ids are mapped between two id sets depending on whether the current environment
			// base id is 1005, so the same config yields the matching variant per environment.
			if (TSingleton<EnvironmentManager>.Instance.CurrentBlockBaseId == 1005)
			{
				if (num2 == 4103)
				{
					num2 = 4107;
				}
				if (num2 == 4105 || num2 == 4016)
				{
					num2 = 4108;
				}
				else if (trackBlockConfig.itemType == 3011)
				{
					num2 = 4106;
				}
			}
			else
			{
				if (num2 == 4107)
				{
					num2 = 4103;
				}
				if (num2 == 4108)
				{
					num2 = 4016;
				}
				if (num2 == 4106)
				{
					num2 = 4102;
				}
			}
			ItemPlaceConfig itemPlaceConfig = ConfigManager.GetItemPlaceConfig(num2);
			GeneralItem generalItem = null;
			if (itemPlaceConfig != null)
			{
				List<int> positionIndexList = trackBlockConfig.GetPositionIndexList();
				Vector3 trackBlockCenterPosition = GetTrackBlockCenterPosition(this);
				float y;
				if (trackBlockConfig.itemNum == 1)
				{
					Vector3 zero = Vector3.zero;
					zero = ((positionIndexList == null || positionIndexList.Count == 0) ? itemPlaceConfig.RandomPosition(IsCliffBlock()) : itemPlaceConfig.GetPlacePosition(positionIndexList[0]));
					zero = trackBlockCenterPosition + zero;
					generalItem = GeneralItem.AttachGeneralItem(num2, zero);
					if (generalItem != null)
					{
						AddGeneralItem(generalItem);
					}
				}
				else if (trackBlockConfig.itemNum == 2)
				{
					Vector3 zero2 = Vector3.zero;
					Vector3 zero3 = Vector3.zero;
					Vector3 vector = Vector3.zero;
					if (positionIndexList == null || positionIndexList.Count == 0)
					{
						vector = itemPlaceConfig.RandomPosition(IsCliffBlock());
						Vector3 vector2 = TrackBlockVectorPath[TrackBlockVectorPath.Count - 1] - TrackBlockVectorPath[0];
						zero2 = TrackBlockVectorPath[0] + 0.33333f * vector2;
						zero3 = TrackBlockVectorPath[0] + 0.66666f * vector2;
						y = (vector + trackBlockCenterPosition).y;
						zero2.y = y;
						zero3.y = y;
					}
					else if (positionIndexList.Count == 1)
					{
						vector = itemPlaceConfig.GetPlacePosition(positionIndexList[0]);
						Vector3 vector3 = TrackBlockVectorPath[TrackBlockVectorPath.Count - 1] - TrackBlockVectorPath[0];
						zero2 = TrackBlockVectorPath[0] + 0.33333f * vector3;
						zero3 = TrackBlockVectorPath[0] + 0.66666f * vector3;
						y = (vector + trackBlockCenterPosition).y;
						zero2.y = y;
						zero3.y = y;
					}
					else if (positionIndexList.Count >= 2)
					{
						zero2 = trackBlockCenterPosition + itemPlaceConfig.GetPlacePosition(positionIndexList[0]);
						zero3 = trackBlockCenterPosition + itemPlaceConfig.GetPlacePosition(positionIndexList[1]);
					}
					generalItem = GeneralItem.AttachGeneralItem(num2, zero2);
					if (generalItem != null)
					{
						AddGeneralItem(generalItem);
					}
					generalItem = GeneralItem.AttachGeneralItem(num2, zero3);
					if (generalItem != null)
					{
						AddGeneralItem(generalItem);
					}
				}
				else if (trackBlockConfig.itemNum < 3)
				{
					Log.Error("AddGeneralItem Failed, itemNum is Invalid =  " + trackBlockConfig.itemNum);
				}
			}
		}
	}

	/// <summary>
	/// Adding the same item twice is ignored. Some item types retype the block: a Bowl makes it a
	/// hanging block, a FloatingBrick makes it a floating-brick block unless it is a cliff, and a
	/// FloatingBoard sets the board flag.
	/// </summary>
	public void AddGeneralItem(GeneralItem item)
	{
		if (!GeneralItemList.Contains(item))
		{
			item.RelyTrackBlock = this;
			GeneralItemList.Add(item);
			if (item.itemType == ItemDefine.ItemType.Bowl)
			{
				TrackType = TrackBlockDefine.TrackBlockType._2dHangingItem;
			}
			else if (item.itemType == ItemDefine.ItemType.FloatingBrick && TrackType != TrackBlockDefine.TrackBlockType._2dClif)
			{
				TrackType = TrackBlockDefine.TrackBlockType._2dFloatingBrick;
			}
			else if (item.itemType == ItemDefine.ItemType.FloatingBoard)
			{
				isFloatingBoardEnable = true;
			}
		}
	}

	/// <summary>
	/// Before Ready the request is queued, and OnTrackBlockReady later adds the chord midpoint to
	/// the stored position; after Ready the position is used as given.
	/// </summary>
	public void AddGeneralItem(int itemId, Vector3 position)
	{
		if (!Ready)
		{
			CacheAddGeneralItemList.Add(new IdPosition(itemId, position));
			Log.Warning("TrackBlock:" + CacheTransform.name + " not Ready!");
			return;
		}
		GeneralItem generalItem = GeneralItem.AttachGeneralItem(itemId, position);
		if (generalItem != null)
		{
			if (itemId == 4011)
			{
				generalItem.CacheTransform.forward = Vector3.right;
			}
			AddGeneralItem(generalItem);
		}
	}

	public void AddGeneralItem()
	{
		AddGeneralItem(blockId);
	}

	/// <summary>
	/// Clears the links, index and item lists so a reused pooled object starts without references
	/// to blocks from its previous use.
	/// </summary>
	public override void OnSpawned()
	{
		TrackType = TrackBlockDefine.TrackBlockType.None;
		Terminal = false;
		Start = false;
		BlockIndex = -1;
		PreTrackBlock = null;
		NextTrackBlock = null;
		comboCount = 0;
		IsMountComboBlock = false;
		ResetPathData();
		if (GeneralItemList == null)
		{
			GeneralItemList = new List<GeneralItem>();
		}
		GeneralItemList.Clear();
		if (CacheAddGeneralItemList == null)
		{
			CacheAddGeneralItemList = new List<IdPosition>();
		}
		CacheAddGeneralItemList.Clear();
	}

	/// <summary>
	/// ResetPathData also zeroes the local transform, so the next spawn starts at the origin as
	/// AttachTrackBlock expects.
	/// </summary>
	public override void OnDespawned()
	{
		ResetData();
		ResetPathData();
		if (BlockMesh != null && !BlockMesh.gameObject.activeSelf)
		{
			BlockMesh.gameObject.SetActive(true);
		}
		if (destroyRoadEffect != null)
		{
			destroyRoadEffect.SetActive(false);
		}
		DestroyAllItems();
		if (CacheAddGeneralItemList != null && CacheAddGeneralItemList.Count > 0)
		{
			CacheAddGeneralItemList.Clear();
		}
	}

	/// <summary>
	/// Called at the end of CreateBezierPath; the queued positions are resolved against the now
	/// built path, then the queue is emptied.
	/// </summary>
	private void OnTrackBlockReady()
	{
		Ready = true;
		if (CacheAddGeneralItemList != null && CacheAddGeneralItemList.Count > 0)
		{
			foreach (IdPosition cacheAddGeneralItem in CacheAddGeneralItemList)
			{
				AddGeneralItem(cacheAddGeneralItem.Id, TransformPositionToBlockPosition(this, cacheAddGeneralItem.position));
			}
			CacheAddGeneralItemList.Clear();
		}
	}

	public void ResetPathData()
	{
		EstimatedPathLength = 0f;
		if (TrackBlockVectorPath != null)
		{
			TrackBlockVectorPath.Clear();
		}
		if (TrackBlockLocalVectorPath != null)
		{
			TrackBlockLocalVectorPath.Clear();
		}
		CacheTransform.localEulerAngles = Vector3.zero;
		CacheTransform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// StopAllCoroutines halts any DestroyRoad chain running on this block. The block becomes a
	/// flat block with fixed id 2102, loses its items and is locked against transforms. Its height
	/// follows the predecessor, plus the Get2DYPosition shift when the predecessor is a difference
	/// block, and the path is rebuilt at the new height.
	/// </summary>
	public void ResetBlockToFlat()
	{
		StopAllCoroutines();
		if (TrackType == TrackBlockDefine.TrackBlockType._2dClif && !BlockMesh.gameObject.activeSelf)
		{
			BlockMesh.gameObject.SetActive(true);
		}
		if (TrackType != TrackBlockDefine.TrackBlockType._2dFlat)
		{
			TrackType = TrackBlockDefine.TrackBlockType._2dFlat;
		}
		if (blockId != 2102)
		{
			blockId = 2102;
		}
		DestroyAllItems();
		CanTransformRoad = false;
		playTranfromRoadAnimation = false;
		isFloatingBoardEnable = false;
		if (PreTrackBlock != null)
		{
			Vector3 position = CacheTransform.position;
			position.y = PreTrackBlock.Position.y;
			position.y = ((PreTrackBlock.TrackType == TrackBlockDefine.TrackBlockType._2dBlockDiffer || PreTrackBlock.TrackType == TrackBlockDefine.TrackBlockType._2dBlockDifferUp) ? (Get2DYPosition(PreTrackBlock, this) + position.y) : PreTrackBlock.CacheTransform.position.y);
			CacheTransform.position = position;
		}
		CreateBezierPath();
	}

	/// <summary>
	/// Iterates over a copy because DestroyItems writes null into the live list; the list is
	/// cleared afterwards.
	/// </summary>
	public void DestroyAllItems()
	{
		if (GeneralItemList != null && GeneralItemList.Count > 0)
		{
			foreach (GeneralItem generalItem in GeneralItemList.ToArray())
			{
				if (!(generalItem == null) && generalItem.enabled && generalItem.gameObject.activeSelf && GeneralItemList.Contains(generalItem) && generalItem.RelyTrackBlock == this)
				{
					DestroyItems(generalItem);
				}
			}
			GeneralItemList.Clear();
		}
	}

	public void DestroyItems(ItemDefine.ItemGeneralType generalItemtype)
	{
		if (GeneralItemList == null || GeneralItemList.Count <= 0)
		{
			return;
		}
		foreach (GeneralItem generalItem in GeneralItemList.ToArray())
		{
			if (!(generalItem == null) && generalItem.GeneralItemType == generalItemtype && generalItem.enabled && generalItem.gameObject.activeSelf && GeneralItemList.Contains(generalItem) && generalItem.RelyTrackBlock == this)
			{
				DestroyItems(generalItem);
			}
		}
	}

	public void DestroyItems(ItemDefine.ItemType itemType)
	{
		if (GeneralItemList == null || GeneralItemList.Count <= 0)
		{
			return;
		}
		foreach (GeneralItem generalItem in GeneralItemList.ToArray())
		{
			if (!(generalItem == null) && generalItem.itemType == itemType && generalItem.enabled && generalItem.gameObject.activeSelf && GeneralItemList.Contains(generalItem) && generalItem.RelyTrackBlock == this)
			{
				DestroyItems(generalItem);
			}
		}
	}

	/// <summary>
	/// The slot is set to null instead of removed, so indices stay valid during callers' iteration.
	/// Readers of GeneralItemList therefore skip null entries.
	/// </summary>
	public void DestroyItems(GeneralItem item)
	{
		if (!(item == null) && item.enabled && item.gameObject.activeSelf && GeneralItemList.Contains(item) && item.RelyTrackBlock == this)
		{
			int index = GeneralItemList.IndexOf(item);
			item.DestroySelf();
			GeneralItemList[index] = null;
		}
	}

	/// <summary>
	/// Only the first conversion has an effect; it hides the mesh and removes any floating boards
	/// that would otherwise hover over the gap.
	/// </summary>
	public void ResetBlockToClif()
	{
		if (TrackType != TrackBlockDefine.TrackBlockType._2dClif)
		{
			TrackType = TrackBlockDefine.TrackBlockType._2dClif;
			if (BlockMesh.gameObject.activeSelf)
			{
				BlockMesh.gameObject.SetActive(false);
			}
			if (isFloatingBoardEnable)
			{
				isFloatingBoardEnable = false;
				DestroyItems(ItemDefine.ItemType.FloatingBoard);
			}
		}
	}

	public void PlayClifFireEffect()
	{
		if (!(ClifFireEffect == null) && !ClifFireEffect.activeSelf)
		{
			ClifFireEffect.SetActive(true);
		}
	}

	public void PlayWaterDropEffect()
	{
		if (!(WaterDrop == null))
		{
			UnityEngine.Object.Instantiate(WaterDrop, WaterDropPosition.transform.position, default(Quaternion));
		}
	}

	public void PlayDestroyBlockEffect()
	{
		if ((bool)destroyRoadEffect)
		{
			destroyRoadEffect.SetActive(true);
		}
	}

	/// <summary>
	/// Chooses uniformly among the base-block configs whose useStyle matches the given style.
	/// </summary>
	public static int GetBaseBlockId(TrackBlockDefine.TrackBlockStyle style)
	{
		List<BlockBaseConfig> blockBaseConfigList = ConfigManager.GetBlockBaseConfigList();
		List<BlockBaseConfig> list = new List<BlockBaseConfig>();
		foreach (BlockBaseConfig item in blockBaseConfigList)
		{
			if (item != null && item.useStyle == (int)style)
			{
				list.Add(item);
			}
		}
		// Random.Range with ints excludes the upper bound, so every matching entry can be
		// picked. With an empty list the check below returns 0.
		int index = UnityEngine.Random.Range(0, list.Count);
		if (index < list.Count)
		{
			BlockBaseConfig blockBaseConfig = list[index];
			return blockBaseConfig.id;
		}
		return 0;
	}

	/// <summary>
	/// Adds the given offset to the midpoint of the straight chord between the first and last path
	/// samples, not the midpoint along the curve. Without at least two samples the position is
	/// returned unchanged.
	/// </summary>
	public static Vector3 TransformPositionToBlockPosition(TrackBlock tb, Vector3 position)
	{
		Vector3 result = position;
		if (tb != null && tb.TrackBlockVectorPath != null && tb.TrackBlockVectorPath.Count >= 2)
		{
			Vector3 vector = tb.TrackBlockVectorPath[0];
			Vector3 a = tb.TrackBlockVectorPath[tb.TrackBlockVectorPath.Count - 1];
			Vector3 vector2 = a - vector;
			Vector3 vector3 = 0.5f * vector2 + vector;
			result = vector3 + position;
		}
		return result;
	}

	/// <summary>
	/// Chord midpoint of the sampled path, for example (4,1,0) for ends (0,0,0) and (8,2,0).
	/// Returns zero when fewer than two samples exist.
	/// </summary>
	public static Vector3 GetTrackBlockCenterPosition(TrackBlock tb)
	{
		Vector3 result = Vector3.zero;
		if (tb != null && tb.TrackBlockVectorPath != null && tb.TrackBlockVectorPath.Count >= 2)
		{
			Vector3 vector = tb.TrackBlockVectorPath[0];
			Vector3 a = tb.TrackBlockVectorPath[tb.TrackBlockVectorPath.Count - 1];
			Vector3 vector2 = vector + 0.5f * (a - vector);
			result = vector2;
		}
		return result;
	}

	/// <summary>
	/// True while comboCount is zero or negative.
	/// </summary>
	public bool CheckCombo()
	{
		bool result = false;
		result = ((comboCount <= 0) ? true : false);
		return result;
	}

	/// <summary>
	/// Walks deltaIndex links forward (positive) or backward (negative) and returns null if the
	/// chain ends first. Zero returns this block.
	/// </summary>
	public TrackBlock GetPreOrNextTrackBlock(int deltaIndex)
	{
		TrackBlock trackBlock = this;
		if (deltaIndex > 0)
		{
			while (deltaIndex > 0)
			{
				trackBlock = trackBlock.NextTrackBlock;
				deltaIndex--;
				if (trackBlock == null)
				{
					break;
				}
			}
		}
		else
		{
			deltaIndex = Mathf.Abs(deltaIndex);
			while (deltaIndex > 0)
			{
				trackBlock = trackBlock.PreTrackBlock;
				deltaIndex--;
				if (trackBlock == null)
				{
					break;
				}
			}
		}
		return trackBlock;
	}

	/// <summary>
	/// Returns the first segment whose start lies ahead of pos in x, or whose start is within the
	/// segment's length of pos, with pos.y set to the segment's end height. Example with x at 0, 4
	/// and 8 and pos.x 5: segment 0 has distance 5 &gt; 4, while segment 1 has distance 1 ≤ 4, so
	/// the result is 1. If no segment matches, the last segment index is returned.
	/// </summary>
	public int InitSegment(Vector3 pos)
	{
		int i = 0;
		for (int count = TrackBlockVectorPath.Count(); i < count - 1; i++)
		{
			Vector3 vector = TrackBlockVectorPath[i];
			Vector3 vector2 = TrackBlockVectorPath[i + 1];
			float magnitude = (vector2 - vector).magnitude;
			pos.y = vector2.y;
			float magnitude2 = (pos - vector).magnitude;
			if (pos.x < vector.x || magnitude2 <= magnitude)
			{
				return i;
			}
		}
		return i;
	}

	/// <summary>
	/// Before the path is built, the given height is kept.
	/// </summary>
	public float GetYAxis(Vector3 pos, int segment)
	{
		float y = pos.y;
		if (Ready)
		{
			y = TrackBlockVectorPath[segment].y;
		}
		return y;
	}

	/// <summary>
	/// Moves pos along x by speed·deltaTime and snaps its height to the segment start, so the
	/// height changes stepwise per segment. The segment advances once pos.x passes the segment
	/// end's x, at most one segment per call. Example: speed 10 at 0.02 s moves 0.2 units. On the
	/// last segment pos is left unchanged, segment resets to 0 and the next block is returned for
	/// the caller to continue on.
	/// </summary>
	public TrackBlock UpdatePosition(ref Vector3 pos, ref int segment, float speed)
	{
		if (segment + 1 >= TrackBlockVectorPath.Count())
		{
			segment = 0;
			return NextTrackBlock;
		}
		float num = speed * Time.deltaTime;
		Vector3 vector = TrackBlockVectorPath[segment];
		Vector3 b = TrackBlockVectorPath[segment + 1];
		Vector3 vector2 = b - vector;
		pos.x += num;
		Vector3 vector3 = pos - vector;
		pos.y = vector.y;
		float num2 = vector3.x - vector2.x;
		if (num2 >= 0f)
		{
			segment++;
		}
		return this;
	}

	/// <summary>
	/// Counts the unbroken run of cliff blocks directly after this one; this block itself is not
	/// counted.
	/// </summary>
	public int GetCliffBlockNum()
	{
		int num = 0;
		for (TrackBlock trackBlock = NextTrackBlock; trackBlock != null && trackBlock.IsCliffBlock(); trackBlock = trackBlock.NextTrackBlock)
		{
			num++;
		}
		return num;
	}

	/// <summary>
	/// Returns the num-th block ahead: 1 or less gives the next block, and null is returned if the
	/// chain ends first.
	/// </summary>
	public TrackBlock GetTrackblock(int num)
	{
		TrackBlock trackBlock = NextTrackBlock;
		for (int i = 1; i < num; i++)
		{
			if (trackBlock != null)
			{
				trackBlock = trackBlock.NextTrackBlock;
				continue;
			}
			return null;
		}
		return trackBlock;
	}

	/// <summary>
	/// Picks the highest standable item on this block: censers, teapots, floating boards, and
	/// floating bricks that are active in the hierarchy. Any exception during the scan yields null.
	/// </summary>
	public Transform GetTread()
	{
		if (GeneralItemList == null)
		{
			return null;
		}
		try
		{
			Transform result = null;
			foreach (GeneralItem generalItem in GeneralItemList)
			{
				if (generalItem != null && (generalItem.itemType == ItemDefine.ItemType.Censer || generalItem.itemType == ItemDefine.ItemType.Teapot || generalItem.itemType == ItemDefine.ItemType.FloatingBoard || (generalItem.itemType == ItemDefine.ItemType.FloatingBrick && generalItem.gameObject.activeInHierarchy)) && (result == null || generalItem.transform.position.y > result.position.y))
				{
					result = generalItem.transform;
				}
			}
			return result;
		}
		catch
		{
		}
		return null;
	}
}
