/*
 * Drives a pet that travels with the player. On creation it reads the selected pet's level and
 * config to set its skill value and limit. After that, while the game is unpaused and the player
 * is alive, Update tries to fire the skill each frame and LateUpdate moves the pet. Pets with
 * followType 1 run along track blocks: each LateUpdate finds the block and segment, decides on a
 * jump, snaps to the ground, checks the distance to the player and integrates movement, in that
 * order. Other follow types stay at a fixed offset from the player. Destroying the component tells
 * PetManager to drop its reference.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Config;
using Assets.Scripts.Effect;
using Assets.Scripts.Record;

public class PetController : MonoBehaviour {
	/// <summary>
	/// Offsets from the player. runLocalPos places followType 1 pets. flyLocalPos places followType
	/// 0 pets, and every non-running pet keeps that offset each frame.
	/// </summary>
	private Vector3 runLocalPos = new Vector3(8f, 0, 0);
	private Vector3 flyLocalPos = new Vector3(-2f, 2, 0);
	/// <summary>
	/// Downward acceleration in units per second squared. It is used both to integrate jumps and to
	/// solve the launch speed in setJumpTo.
	/// </summary>
	private float Gravity = 98;

	private int id;
	private string name;
	private int currentLevel;
	private int followType;
	private int condition;
	private PetConfig petConfig;
	public float curXVelocity;
	private float curJumpVelocity;
	private bool isJump;
	private bool isOnGround;
	private Vector3 jumpToPos;
	private Transform cacheTransform;
	private List<Vector3> paths = new List<Vector3>();
	private Vector3 lastRelativePos;
	private Vector3 lastPos;
	private int curSegment;
	private TrackBlock curTrackblock;
	private TrackBlock preTrackblock;
	public Animation animation;
	
	public PetValueType valueType;
	public PetLimitType limitType;
	public float limit;
	public int UseTime;
	public float value;
	public int curLimit;
	private List<int> effectTypeList;
	/// <summary>
	/// Awake runs init immediately, so the pet manager, config, player and camera singletons must
	/// already be ready when the pet is spawned.
	/// </summary>
	private void Awake() {
		cacheTransform = transform;
		animation = transform.FindChild("Mesh").GetComponentInChildren<Animation>();
		animation.Play("run");
		init();
	}

	private void init() {
		effectTypeList = new List<int>();
		transform.FindChild("Effect").gameObject.SetActive(true);
		id = PetManager.Instance.CurSelectPetItem.id;
		petConfig = ConfigManager.getPetConfig(id); 
		effectTypeList = petConfig.getEffectTypeList();
		condition = petConfig.condition;
		followType = petConfig.followType;
		valueType = (PetValueType)petConfig.valueType;
		limitType = (PetLimitType)petConfig.limitType;
		currentLevel = PetManager.Instance.CurSelectPetItem.level;
		// For Num pets, value drops to 0 once recorded uses reach total_times. For example,
		// total_times 5 with 5 recorded uses gives hasTimes 0 and value 0.
		if(limitType == PetLimitType.Duration)
			value = petConfig.getValue(currentLevel);
		else if(limitType == PetLimitType.Num)
		{
			int hasTimes = PetManager.Instance.CurSelectPetItem.total_times - PropRecord.getPetUseCount(id);
			value = (hasTimes > 0) ? petConfig.getValue(currentLevel) : 0;
		}
		
		limit = petConfig.getLimit(currentLevel);
		// curLimit keeps an integer copy of the starting limit, while limit itself counts down for
		// Duration pets.
		curLimit = (int)limit;
		resetPosition();
		curXVelocity = GameCameraController.Instance.curXVelocity;
	}

	private void Update() {
		if(!GameController.Instance.IsPause && GamePlayer.Instance.Status != GamePlayer.PlayerStatus.Dead)
		{
			releaseSkill (1);
		}
	}

	/// <summary>
	/// Returns true only on a call that fired effects. It acts only when the argument matches the
	/// configured condition; Update passes 1 every frame. Duration pets with a non-Fixed value type
	/// fall through and return false.
	/// </summary>
	public bool releaseSkill(int condition)
	{
		if (condition == this.condition)
		{
			if(limitType == PetLimitType.Duration)
			{
				if(valueType == PetValueType.Fixed)
				{
					// Here limit is a countdown in seconds. With limit 10, the effects fire after
					// 10 seconds of unpaused frames, and then the limit reloads from config for
					// the current level.
					limit -= Time.deltaTime;
					if(limit <= 0)
					{
						for(int i = 0; i < effectTypeList.Count;i++)
						{
							EffectEventManager.Instance.TriggerEvent(effectTypeList[i],value);
						}
						limit = petConfig.getLimit(currentLevel);
						return true;
					}
				}
			}
			else
			{
				// Recomputed on every call because the non-Fixed branch adds to the recorded use
				// count.
				int hasTimes = PetManager.Instance.CurSelectPetItem.total_times - PropRecord.getPetUseCount(id);
			
				// Num pets may fire only while remaining paid uses exceed this run's unrecorded uses. UseTime
				// starts at 0 for each new controller.
				if(hasTimes > (valueType == PetValueType.Fixed ? UseTime : 0))
				{
					// The Fixed branch fires on every call while hasTimes exceeds UseTime and
					// counts only in UseTime, not in PropRecord. With hasTimes 3, it fires on
					// three consecutive calls.
					if(valueType == PetValueType.Fixed)
					{
						for(int i = 0; i < effectTypeList.Count;i++)
						{
							EffectEventManager.Instance.TriggerEvent(effectTypeList[i],value);
						}
						UseTime++;
						return true;
					}
					else
					{
						// Fires with value 0 while UseTime is below value, recording each use.
						// With value 2 and hasTimes 5, it fires twice and hasTimes falls to 3.
						if(UseTime < value)
						{
							for(int i = 0; i < effectTypeList.Count;i++)
								EffectEventManager.Instance.TriggerEvent(effectTypeList[i],0);
							UseTime++;
							PropRecord.addPetUseCount(id,1);
							return true;
						}
					}
				}
			
			}
		}
		return false;
	}

	/// <summary>
	/// LateUpdate runs after every Update in the frame, so the steps see the player's new position.
	/// The order matters: velocity, then block and segment, jump, ground snap, distance reset, and
	/// finally integration.
	/// </summary>
	private void LateUpdate() {
		if (!GameController.Instance.IsPause && GamePlayer.Instance.Status != GamePlayer.PlayerStatus.Dead) {
			if (followType == 1) {
				curXVelocity = GameCameraController.Instance.curXVelocity;
				checkTrackBlockAndSegment();
				checkJump();
				checkOnGround();
				checkPosition();
				UpdatePosition();
			} else {
				UpdatePosition();
			}
		}
	}

	private void resetPosition() {
		if (petConfig.followType == 1) {
			cacheTransform.position = GamePlayer.Instance.CacheTransform.position + runLocalPos;
		} else if (petConfig.followType == 0) {
			cacheTransform.position = GamePlayer.Instance.CacheTransform.position + flyLocalPos;
		}
	}

	/// <summary>
	/// Looks up a block by position only when none is held or its path is empty. UpdatePosition
	/// receives a copy of the position; only the returned block and the segment are kept.
	/// </summary>
	private void checkTrackBlockAndSegment() {
		if (curTrackblock == null || curTrackblock.TrackBlockVectorPath.Count == 0) {
			curTrackblock = GamePlayer.Instance.GetTrackBlockWithPosition(cacheTransform.position);
		}
		
		curSegment = curTrackblock.InitSegment(cacheTransform.position);
		Vector3 pos = cacheTransform.position;
		curTrackblock = curTrackblock.UpdatePosition(ref pos, ref curSegment, curXVelocity);
	}

	private void checkJump() {
		if (isJump) {
			// A jump ends once the pet is at or below the target height and no longer rising.
			if (cacheTransform.position.y <= jumpToPos.y && curJumpVelocity <= 0) {
				isJump = false;
				curJumpVelocity = 0;
			}
		}
		if (!isJump) {
			// Looks for a jump when the current block is a cliff, or when the pet has moved and is
			// at least 2 units past the block's first path point.
			if (curTrackblock.IsCliffBlock() 
			    || (lastPos != cacheTransform.position 
			         && curTrackblock.Ready 
			         && cacheTransform.position.x >= curTrackblock.TrackBlockVectorPath[0].x + 2)) {
				int cliffBlockNum = curTrackblock.GetCliffBlockNum();
				// At most 4 blocks ahead are checked. For example, cliffBlockNum 2 checks 3
				// blocks.
				int checkBlockNum = cliffBlockNum < 4 ? cliffBlockNum + 1 : 4;
				TrackBlock trackBlock;
				Transform trackTread = null;
				for (int i = 1; i <= checkBlockNum; i++) {
					trackBlock = curTrackblock.GetTrackblock(i);
					Transform trackBlockTread = trackBlock.GetTread();
					if (trackBlock.IsCliffBlock() && trackBlockTread != null) {
						trackTread = trackBlockTread;
						break;
					}
				}
				if (trackTread != null) {
						isJump = true;
						// Lands 0.8 above the first cliff tread found.
						jumpToPos = trackTread.position + new Vector3(0, 0.8f, 0);
						setJumpTo();
						return;
				} else if (curTrackblock.IsCliffBlock() || cliffBlockNum > 0) {
					isJump = true;
					jumpToPos = curTrackblock.GetTrackblock(checkBlockNum).TrackBlockVectorPath[0] + new Vector3(2, 0, 0);
					setJumpTo();
				} else {
					if (curTrackblock.NextTrackBlock == null || !curTrackblock.NextTrackBlock.Ready) {
						return;
					}
					// Jumps when the next block starts at a different height from the last target.
					// Otherwise it uses the next block's tread with a fixed launch speed of 25.
					if (Mathf.Abs(jumpToPos.y - curTrackblock.NextTrackBlock.TrackBlockVectorPath[0].y) > 0) {
						isJump = true;
						jumpToPos = curTrackblock.NextTrackBlock.TrackBlockVectorPath[0] + new Vector3(2, 0, 0);
						setJumpTo();
					} else {
						lastPos = cacheTransform.position;
						Transform tread = curTrackblock.NextTrackBlock.GetTread();
						if (tread != null) {
							isJump = true;
							jumpToPos = tread.position + new Vector3(0, 2, 0);
							curJumpVelocity = 25;
						}
					}
				}
			}
		}
	}

	private void setJumpTo() {
		if (isJump) {
			// Flight time is horizontal distance over x speed. For example, 10 units at speed 20
			// gives t 0.5; with dY 2, speed is 98*0.5/2 + 2/1 = 26.5, below the 40 cap.
			float t = (jumpToPos.x - cacheTransform.position.x) / curXVelocity;
			float dY = jumpToPos.y - cacheTransform.position.y;
			curJumpVelocity = Gravity * t / 2 + dY / (2 * t);
			curJumpVelocity = curJumpVelocity > 40 ? 40 : curJumpVelocity;
		}
	}

	private void checkOnGround () {
		if (!isJump) {
			// When not jumping, y is snapped to the track height at the current segment.
			float posY = curTrackblock.GetYAxis(base.transform.position, curSegment);
			Vector3 pos = cacheTransform.position;
			pos.y = posY;
			cacheTransform.position = pos;
		}
	}

	private void UpdatePosition() {
		if (followType == 1) {
			Vector3 pos = cacheTransform.position;
			// Simple per-frame integration: x moves at the current speed, and during a jump y
			// moves by the jump speed while gravity reduces it.
			pos.x += curXVelocity * Time.deltaTime;
			if (isJump) {
				pos.y += curJumpVelocity * Time.deltaTime;
				curJumpVelocity -= Gravity * Time.deltaTime;
			}
			cacheTransform.position = pos;
		} else {
			Vector3 pos = GamePlayer.Instance.CacheTransform.position + flyLocalPos;
			cacheTransform.position = pos;
		}
	}

	private bool checkPosition() {
		float xDiff = Mathf.Abs(cacheTransform.position.x - GamePlayer.Instance.CacheTransform.transform.position.x);
		float yDiff = Mathf.Abs(cacheTransform.position.y - GamePlayer.Instance.CacheTransform.transform.position.y);
		// Beyond 18 units in x or 16 in y from the player, the pet teleports back and all jump
		// state is cleared. jumpToPos is set to the block start so the next height comparison has
		// a base.
		if (xDiff >= 18 || yDiff >= 16) {
			resetPosition();
			curTrackblock = GamePlayer.Instance.GetTrackBlockWithPosition(cacheTransform.position);
			curSegment = curTrackblock.InitSegment(cacheTransform.position);
			jumpToPos = curTrackblock.TrackBlockVectorPath[0];
			isJump = false;
			curJumpVelocity = 0;
		}
		// In the boss environment, or while the environment style change is incomplete, the x
		// speed follows the player instead of the camera. The method always returns false.
		if(EnvironmentManager.Instance.CurrentEnvironmentStyle == EnvironmentDefine.EnvironmentStyle.Boss 
		   || EnvironmentManager.Instance.GetESCSStatus() != EnvironmentDefine.EnvironmentStyleChangeStatus.Complete) {
			curXVelocity = GamePlayer.Instance.playerVelocity.x;
		}
		return false;
	}

	private void OnDestroy() {
		// DestoryPet destroys curPet's GameObject and clears the reference.
		PetManager.Instance.DestoryPet();
	}
}
