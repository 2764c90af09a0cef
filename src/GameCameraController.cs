/*
 * Drives a side-scrolling game camera. Each LateUpdate picks work from an outer status: MoveOut
 * only aims at the player, and Follow either runs a catch-up slide (AdjustCameraPosition) or
 * CameraUpdate. CameraUpdate applies shake, positions the camera by the inner CameraStatus
 * (GameCameraSceneUpdate), jitters the viewports, and handles the death slide and the result or
 * login screen. Awake must cache the transform before Start and Reset use it. The intended flow is
 * PlayCameraMoveOut, then OnCameraMoveOutEnd, then Follow with adjustment until the camera reaches
 * its side-view lead.
 */
using System;
using UnityEngine;
using LitJson;

/// <summary>
/// Holds all camera state as instance fields shared by the update methods, so the per-frame flags
/// are only meaningful in the order LateUpdate calls them.
/// </summary>
class GameCameraController : MonoBehaviour
{
    public const string CLASS_NAME = "GameCameraController";

    /// <summary>
    /// Set in Start, so other objects can only rely on it after this component's Start has run.
    /// </summary>
    public static GameCameraController Instance = null;
        /// <summary>
        /// Unity runs Awake before Start, so cacheTransform is ready when Start calls Reset, which
        /// writes its position.
        /// </summary>
        void Awake()
        {
            cacheTransform = gameObject.transform;
        }

    /// <summary>
    /// Outer state read by LateUpdate; only MoveOut and Follow do per-frame work there, and the
    /// other three states leave the camera where it is.
    /// </summary>
    public enum GameCameraStatus
    {
        Hold = 0,
        MoveOut = 1,
        Follow = 2,
        AutoMove = 3,
        DeadMove = 4,
    }
    /// <summary>
    /// Inner state read by GameCameraSceneUpdate: Begin trails the player, the two Begin_ phases
    /// are timed swing moves, and CameraStatus2D is the side view. CameraSwitching only suppresses
    /// ShakeCamera.
    /// </summary>
    public enum CameraStatus
    {
        None = 0,
        Begin = 1,
        Begin_To2D = 2,
        Begin_ToCameraStatus2D = 3,
        CameraStatus2D = 4,
        CameraSwitching = 5,
    }

    public Camera cameraMain = null;
    public Camera cameraForeground = null;
    public Camera cameraBackground = null;
    public GameObject FullScreenEffectContent;

    Animation animObj = null;

    GameCameraStatus gameCameraStatus = GameCameraStatus.Hold;
    public Animator cameraMoveOutAnimator = null;
    
    public CameraStatus preCameraStatus = CameraStatus.Begin;
    
    public CameraStatus currentCameraStatus = CameraStatus.Begin;
    /// <summary>
    /// Position that Reset puts the camera at before any following starts.
    /// </summary>
    Vector3 sourcePosition = new Vector3 (-60f, 11f, 0);
    Vector3 sourceRotation = new Vector3 (0, 90f, 0f);
    /// <summary>
    /// Length in seconds of each Begin_ transition phase. Reset sets it to 2, overriding this 1,
    /// and the Begin_To2D phase divides by it, so it must not be zero.
    /// </summary>
    float _CameraSwitchDelay = 1f;
    float _3dDistanceX = 25f;
    float _3dHeight = 9.46f;
    float _3dPitch = 10f;
    /// <summary>
    /// In side view the camera sits at z = -_2dDistanceZ and runs _2dDistanceX ahead of the player
    /// in x.
    /// </summary>
    public float _2dDistanceZ = 25f;
    public float _2dDistanceX = 3.7f;
    float _2dHeight = 9.46f;
    public float _2dSwitch = 12;
    public float m_2dFocusHeight = 7f;
    public float m_2dFocusDistance = 8f;
    public float m_2dFocusYaw = 0f;
    public float m_2dFocusPitch = 0f;

    public float m_3dFocusHeight = 7f;
    public float m_3dFocusDistance = 16f;
    public float m_3dFocusYaw = 0;
    public float m_3dFocusPitch = 10f;

    /// <summary>
    /// Read by CalculateCameraOffset, which copies these run values into the working focus and
    /// follow fields.
    /// </summary>
    public float m_RunFocusHeight = 5f;
    public float m_RunFocusDistance = 3.2f;
    public float m_RunFollowHeight = 0.3f;
    public float m_RunFollowDistance = 20f;
    /// <summary>
    /// Begin-phase offset: x and y are eased toward player + offset, z is placed at player.z + 0
    /// directly.
    /// </summary>
    Vector3 beginingCameraOffsetWithPlayer = new Vector3(-10f, 2f, 0f);
    Vector3 beginingCameraRotation = new Vector3(0f, 90f, 0f);

    /// <summary>
    /// Its z and y are spread over the Begin_To2D phase, so the camera travels 27 units forward and
    /// 9 up in total.
    /// </summary>
    Vector3 beginTo2DCameraOffsetWithPlayer = new Vector3(0f, 9f, -27f);
    Vector3 beginTo2dCameraRotation = new Vector3(0f, 0f, 0f);

    /// <summary>
    /// The second swing phase moves by this y and by the z difference to the first offset (-25 -
    /// -27 = 2) each second.
    /// </summary>
    Vector3 beginCameraStatus2DOffsetWithPlayer = new Vector3(4f, 7.2f, -25f);

    float yOffsetOf3dTo2D = 2.54f;

    /// <summary>
    /// Boss view targets: z of -13, a yaw of 360 - 50 = 310 degrees, and a lead of 19 units ahead
    /// of the player.
    /// </summary>
    public float bossZPosition = -13.0f;
    public float bossYRotation = -50f;
    public float bossDistanceXWithPlayer = 19.0f;

    float m_SmoothRotationSpeed = 8f;
    float m_SmoothPitchSpeed = 3f;
    float m_SmoothZoomSpeed = 3f;
    Vector3 m_TargetCameraLocation = new Vector3(0f, 0f, 0f);

    [HideInInspector]
    public Transform cacheTransform;
    public GamePlayer player = null;
    public Transform focusTarget = null;
    public float _gap = 0f;

    /// <summary>
    /// Target pitch and distance are filled by CalculateCameraOffset.
    /// </summary>
    float m_TargetYaw, m_TargetPitch, m_TargetDistance;

    float m_CurrentYaw, m_CurrentPitch, m_CurrentDistance;

    float m_FocusHeight, m_FocusDistance;

    float m_FollowHeight, m_FollowDistance;

    bool changeTo2D = false;

    /// <summary>
    /// Camera-shake state set by SetCameraShake and counted down by ShakeCamera.
    /// </summary>
    bool isCameraShake = false;
    float shakeMagnitude = 1f;
    float shakeTime = 1f;
    public bool isDoubleWindow = false;
    [HideInInspector]
		public bool dieMoveCamera = false;
    /// <summary>
    /// Running distance covered by the death slide, compared against dieMoveCameraDistance.
    /// </summary>
    protected float tempDieMoveDistance = 0;
    public float dieMoveCameraDistance = 15f;
    public float dieMoveCameraSpeed = 15f;
    private bool isBackToMainMenu = false;

    /// <summary>
    /// Height of the camera above the player while acting, and the vertical gap that triggers
    /// easing back after acting.
    /// </summary>
    float deltaHigh = 4.6f;
    /// <summary>
    /// Multiplies the player's y and z in the acting branch. While it is zero, those branches
    /// ignore the player's height and depth. InitCameraOnSpecialTrack sets it.
    /// </summary>
    Vector3 moveDirection = Vector3.zero;

    /// <summary>
    /// Base height for the ease-back target: 7.66 + 4.6 = 12.26.
    /// </summary>
    float playerPosition = 7.66f;
   [HideInInspector]

    public float cameraHigh = 12.25f;
    bool IsFocusPlayer = true;
    
    Vector3 tempSmoothPosition = Vector3.zero;

    /// <summary>
    /// Ignores a request for the current status and only logs it. Otherwise the empty switch does
    /// nothing and the status is simply stored.
    /// </summary>
    public void ChangeGameCameraStatus(GameCameraStatus cameraStatus)
    {
        if (gameCameraStatus == cameraStatus)
        {
            Log.Info("GameCameraController ChangeGameCameraStatus Failed!");
            return;
        }

        switch(cameraStatus)
        {
            case GameCameraStatus.Hold:
                break;
            case GameCameraStatus.MoveOut:
                break;
            case GameCameraStatus.Follow:
                break;
            case GameCameraStatus.AutoMove:
                break;
            case GameCameraStatus.DeadMove:
                break;
        }

        gameCameraStatus = cameraStatus;
    }
    
    void Start()
    {
        Instance = this;

        isCameraShake = false;
        animObj = cacheTransform.GetComponentInChildren<Animation>();
        Reset();
    }
    
    /// <summary>
    /// Returns to the opening state: Hold, Begin view, no shakes or death handling, and the camera
    /// at sourcePosition.
    /// </summary>
    public void Reset()
    {
        gameCameraStatus = GameCameraStatus.Hold;

        IsFocusPlayer = true;
        timeSwithcing = 0;
        _CameraSwitchDelay = 2;
        cacheTransform.position = sourcePosition;
        preCameraStatus = CameraStatus.Begin;
        currentCameraStatus = CameraStatus.Begin;
        isBackToMainMenu = false;
        isCameraShake = false;
        dieMoveCamera = false;

        isfullScrrenShake = false;

        // Starting lastPos at the new position keeps the first curXVelocity sample from measuring
        // the jump to sourcePosition.
        lastPos = cacheTransform.position;
    }

    public void PauseAnimation()
    {

    }

    public void UnPauseAnimation()
    {

    }

    /// <summary>
    /// Pausing goes through PauseAnimation and UnPauseAnimation, which have empty bodies here, so
    /// these calls currently change nothing.
    /// </summary>
    public void DoPause()
    {
        PauseAnimation();
    }

    public void UnPause()
    {
        UnPauseAnimation();
    }

    /// <summary>
    /// Needs both player and focusTarget, and returns silently otherwise. The target copies the
    /// player's pose and is then lifted straight up by m_FocusHeight.
    /// </summary>
    public void UpdateFocusTargetPostion()
    {
        if (player == null || focusTarget == null)
        {
            return;
        }
     
        m_TargetCameraLocation = player.CacheTransform.position;

        if (player.CurrentTrackBlock != null)
        {
            m_TargetCameraLocation.y = player.CacheTransform.position.y;
        }

        focusTarget.position = m_TargetCameraLocation;
        focusTarget.rotation = player.CacheTransform.rotation;

        // Must run before the Translate below, because the lift reads m_FocusHeight, which this
        // call sets.
        CalculateCameraOffset();
        focusTarget.Translate(Vector3.up * m_FocusHeight, Space.World);
    }

    /// <summary>
    /// Derives pitch and distance from the run values. With follow height 0.3 and focus distance
    /// 3.2, pitch = atan(0.09375) ≈ 5.36°, and distance = sqrt(20² + 0.3²) ≈ 20.002.
    /// </summary>
    public void CalculateCameraOffset()
    {
        m_FocusHeight = m_RunFocusHeight;
        m_FocusDistance = m_RunFocusDistance;

        m_FollowDistance = m_RunFollowDistance;
        m_FollowHeight = m_RunFollowHeight;

        m_TargetPitch = Mathf.Atan(m_FollowHeight / m_FocusDistance) * Mathf.Rad2Deg;
        m_TargetDistance = Mathf.Sqrt(m_FollowDistance * m_FollowDistance + m_FollowHeight * m_FollowHeight);
    }

    //播放相机移动动画，切换到moveOut状态
    public void PlayCameraMoveOut()
    {
        // The animator is optional. Without one, the status still moves to MoveOut, and the camera
        // only looks at the player.
        if (cameraMoveOutAnimator != null)
        {
            cameraMoveOutAnimator.enabled = true;
            cameraMoveOutAnimator.Play("CameraBegin");
        }

        ChangeGameCameraStatus(GameCameraStatus.MoveOut);
    }

    /// <summary>
    /// Turning the animator off stops it from overwriting the transform. IsAdjustCamera makes the
    /// first Follow frames slide toward the side-view lead before CameraUpdate takes over.
    /// </summary>
    public void OnCameraMoveOutEnd()
    {
        if (cameraMoveOutAnimator != null)
        {
            cameraMoveOutAnimator.enabled = false;
        }

        ChangeGameCameraStatus(GameCameraStatus.Follow);
        IsAdjustCamera = true;
    }

    /// <summary>
    /// Stops the MoveOut LookAt, so the camera keeps whatever orientation it has.
    /// </summary>
    public void OnCameraMoveSmooth()
    {
        IsFocusPlayer = false;
    }

    /// <summary>
    /// Camera x speed in units per real second, measured in LateUpdate from lastPos.
    /// </summary>
    public float curXVelocity = 0f;
    public Vector3 lastPos = Vector3.zero;

    private float adjustTime = 0;
    public bool IsAdjustCamera = false;
    private float timeSwithcing = 0f;

    public void SetCameraViewChangeData()
    {

    }

    /// <summary>
    /// Makes the catch-up slide 1 unit per second slower than the player, so the player closes the
    /// gap.
    /// </summary>
    float cameraAdjustSpeed = -1f;
    /// <summary>
    /// Example: the player runs at 10, so the camera moves 9 per second and the gap shrinks by 1
    /// per second. Once camera x ≤ player x + 3.7, the camera snaps to exactly that lead,
    /// adjustment ends and the view becomes CameraStatus2D. LateUpdate guarantees player is
    /// non-null here.
    /// </summary>
    void AdjustCameraPosition()
    {
        adjustTime += Time.smoothDeltaTime;
        tempSmoothPosition = cacheTransform.position;
        tempSmoothPosition.x += (player.GetPlayerVelocityMagnitude() + cameraAdjustSpeed) * Time.smoothDeltaTime;

        // The check uses the position from before this frame's step, so the snap happens one frame
        // after crossing.
        if(cacheTransform.position.x <= player.Position.x + _2dDistanceX)
        {
            tempSmoothPosition.x = player.Position.x + _2dDistanceX;
            adjustTime = 0f;
            IsAdjustCamera = false;
            currentCameraStatus = CameraStatus.CameraStatus2D;
        }
        cacheTransform.position = tempSmoothPosition;
    }

    /// <summary>
    /// Runs after Update, so the camera follows positions the player has already reached this
    /// frame.
    /// </summary>
    void LateUpdate()
    {
        // In PvP mode the manager can freeze the camera entirely, including the velocity sample
        // below.
        if (TSingleton<PVPManager>.Instance.PvPMode && TSingleton<PVPManager>.Instance.isStopMoveCamera)
        {
            return;
        }

        if (player != null && GameController.Instance != null && !GameController.Instance.IsPause)
        {
            if (gameCameraStatus == GameCameraStatus.Hold)
            {
            }
            else if(gameCameraStatus == GameCameraStatus.MoveOut)
            {
                // Only while IsFocusPlayer is still set; OnCameraMoveSmooth clears it.
                if (IsFocusPlayer)
                {
                    cacheTransform.LookAt(player.CacheTransform);
                }
            }
            else if(gameCameraStatus == GameCameraStatus.Follow)
            {
                // The Follow state uses either the catch-up slide or the full update, never both
                // in one frame.
                if (IsAdjustCamera)
                {
                    AdjustCameraPosition();
                }
                else
                {
                    CameraUpdate();
                }
            }
            else if(gameCameraStatus == GameCameraStatus.AutoMove)
            {
            }
            else if(gameCameraStatus == GameCameraStatus.DeadMove)
            {
            }
        }

        // Uses unscaledDeltaTime, so the value holds under time scaling. Example: 0.5 units in
        // 1/60 s gives 30.
        if (!GameController.Instance.IsPause && GamePlayer.Instance.Status != GamePlayer.PlayerStatus.Dead)
        {
            curXVelocity = (cacheTransform.position.x - lastPos.x) / Time.unscaledDeltaTime;
            lastPos = cacheTransform.position;
        }
    }

    /// <summary>
    /// Order per frame: positional shake, scene positioning, viewport jitter, then death handling.
    /// Positioning overwrites most shake offsets, and death checks see the final position.
    /// </summary>
    private void CameraUpdate()
    {
        
        if (cacheTransform == null || player == null || GameController.Instance.IsPause || player.IsPlayerInStatus(GamePlayer.PlayerStatus.Hold))
        {
            return;
        }

        if (isCameraShake && shakeTime > 0)
        {
            ShakeCamera();
        }

        GameCameraSceneUpdate();

        PlayFullScreenShake();

        // During death, a side-view camera with dieMoveCamera set slides. If dieMoveCamera is set
        // in any other view, it goes straight to the exit step.
        if (player.IsPlayerInStatus(GamePlayer.PlayerStatus.Dead))
        {
            if (dieMoveCamera && currentCameraStatus == CameraStatus.CameraStatus2D)
            {
                DieMoveCamera();
            }
            else
            {
                if ((currentCameraStatus != CameraStatus.CameraStatus2D) && dieMoveCamera == true)
                {
                    isBackToMainMenu = true;
                }
            }

            // Handled once and then cleared. Player login mode shows the result UI; otherwise the
            // login handler is activated.
            if (isBackToMainMenu && InGameNoticePanel.Instance != null)
            {
                if (SceneManager.GetManager.currentLoginMode == LoginMode.Player)
                {
                    InGameNoticePanel.Instance.ShowResultUI(true);
                }
                else
                {
                    HandlerManager.Instance.SetHandlerActive(BaseHandler.HandlerType.LoginHandler);
                }
                isBackToMainMenu = false;
            }
        }

    }

    public void InitCameraOnSpecialTrack(Vector3 moveDirection)
    {
        this.moveDirection = moveDirection;
	}

    /// <summary>
    /// Marks that the camera was placed by the acting branch, so it eases its height back once
    /// acting ends.
    /// </summary>
    bool resetPosition = false;
    /// <summary>
    /// Positions the camera for the current inner view each frame and does nothing while the player
    /// is dead or holding.
    /// </summary>
    void GameCameraSceneUpdate()
    {
        if (player.IsPlayerInStatus(GamePlayer.PlayerStatus.Dead) || player.IsPlayerInStatus(GamePlayer.PlayerStatus.Hold))
        {
            return;
        }
        if (currentCameraStatus == CameraStatus.Begin)
        {
            // At 60 fps the x factor is 70/60 ≈ 1.17, and Mathf.Lerp clamps it to 1, so x snaps to
            // the offset. The y factor of 0.5 eases halfway each frame.
            float newX = Mathf.Lerp(cacheTransform.position.x,
                                    player.CacheTransform.position.x + beginingCameraOffsetWithPlayer.x,
                                     Time.smoothDeltaTime * 70);
            float newY = Mathf.Lerp(cacheTransform.position.y,
                 player.CacheTransform.position.y + beginingCameraOffsetWithPlayer.y,
                  Time.smoothDeltaTime * 30);
            cacheTransform.position = new Vector3(newX, newY, player.CacheTransform.position.z + beginingCameraOffsetWithPlayer.z);
        }
        else if (currentCameraStatus == CameraStatus.Begin_To2D)
        {
            // Each frame moves dt/_CameraSwitchDelay of the whole swing, so over the phase the
            // camera turns -90°, goes 27 forward and 9 up. With a delay of 2 at 60 fps that is
            // -0.75° per frame.
            timeSwithcing += Time.smoothDeltaTime;

            if (timeSwithcing > _CameraSwitchDelay)
            {
                timeSwithcing = 0;
                CameraViewChange(CameraStatus.Begin_ToCameraStatus2D);
            }

            cacheTransform.Rotate(Vector3.up, -90 * Time.smoothDeltaTime / _CameraSwitchDelay);

            cacheTransform.Translate(Vector3.forward * Time.smoothDeltaTime / _CameraSwitchDelay
                * beginTo2DCameraOffsetWithPlayer.z);
            cacheTransform.Translate(Vector3.up * Time.smoothDeltaTime / _CameraSwitchDelay
                * beginTo2DCameraOffsetWithPlayer.y);

            // Per second this is 10/delay + player speed, so over the phase the camera covers the
            // player's distance plus 10 units.
            cacheTransform.position = new Vector3(cacheTransform.position.x + Time.smoothDeltaTime / _CameraSwitchDelay
             * (10 + _CameraSwitchDelay * player.GetPlayerVelocityMagnitude()), cacheTransform.position.y, cacheTransform.position.z);

        }
        else if (currentCameraStatus == CameraStatus.Begin_ToCameraStatus2D)
        {
            // Not divided by the delay: per second the camera drops 7.2, moves 2 forward and gains
            // 5.7 units of x on the player. With a delay of 2 that totals 14.4 down and 4 forward.
            timeSwithcing += Time.smoothDeltaTime;
            if (timeSwithcing > _CameraSwitchDelay)
            {
                timeSwithcing = 0;
                CameraViewChange(CameraStatus.CameraStatus2D);
                GameController.Instance.Ready();
            }


            cacheTransform.Translate(-Vector3.up * Time.smoothDeltaTime * beginCameraStatus2DOffsetWithPlayer.y);
            cacheTransform.Translate(Vector3.forward * Time.smoothDeltaTime * (beginCameraStatus2DOffsetWithPlayer.z - beginTo2DCameraOffsetWithPlayer.z));

            cacheTransform.position = new Vector3(cacheTransform.position.x + Time.smoothDeltaTime
                * (5.7f + player.GetPlayerVelocityMagnitude()), cacheTransform.position.y, cacheTransform.position.z);
        }
        else if (currentCameraStatus == CameraStatus.CameraStatus2D)
        {
            // Starts from the current x, z and yaw, and each branch below replaces only what it
            // controls.
            float x = cacheTransform.position.x;
            float z = cacheTransform.position.z;
            float yRot = cacheTransform.localEulerAngles.y;

            if (player.IsStucking)
            {
                if(GamePlayer.Instance.isActing)
                {
                    // While acting and stuck, the camera drifts back at 4 per second until the gap
                    // reaches the lead. It then snaps to the lead and clears all three stuck
                    // flags.
                    float offset = Mathf.Abs(cacheTransform.position.x - GamePlayer.Instance.CacheTransform.position.x);
                    if (offset >= _2dDistanceX)
                    {
                        x = player.CacheTransform.position.x + _2dDistanceX;
                        
                        player.IsStucking = false;
                        player.IsStuckingAccel = false;
                        player.IsStuckingAccelTwice = false;
                    }
                    else
                    {
                        x = cacheTransform.position.x - Time.smoothDeltaTime * 4f;
                    }
                }
                else
                {
                    // When stuck but not acting, the camera keeps moving at the player's speed, so
                    // a stalled player falls behind.
                    x = cacheTransform.position.x + Time.smoothDeltaTime * player.GetPlayerVelocityMagnitude();
                }
              
            }
            else
            {
                // Boss关特殊演出
                if (TSingleton<EnvironmentManager>.Instance.CurrentEnvironmentStyle == EnvironmentDefine.EnvironmentStyle.Boss)
                {
                    // Changing becomes SquintView on the next frame, and the move begins on the
                    // frame after.
                    if (TSingleton<EnvironmentManager>.Instance.GetESCSStatus() == EnvironmentDefine.EnvironmentStyleChangeStatus.Changing)
                    {
                        TSingleton<EnvironmentManager>.Instance.SetESCSStatus(EnvironmentDefine.EnvironmentStyleChangeStatus.SquintView);
                    }
                    else if (TSingleton<EnvironmentManager>.Instance.GetESCSStatus() == EnvironmentDefine.EnvironmentStyleChangeStatus.SquintView)
                    {
                        // Per second x gains player speed + 19, z gains 25 - 13 = 12, and yaw
                        // changes by -50. Each value is then clamped to its boss target.
                        x += (player.GetPlayerVelocityMagnitude() + bossDistanceXWithPlayer) * Time.smoothDeltaTime;
                        z += (_2dDistanceZ + bossZPosition) * Time.smoothDeltaTime;
                        yRot += bossYRotation * Time.smoothDeltaTime;

                        if (x - player.CacheTransform.position.x >= bossDistanceXWithPlayer)
                        {
                            x = player.CacheTransform.position.x + bossDistanceXWithPlayer;
                        }
                        // localEulerAngles gives 0..360, so a small negative step wraps. For
                        // example, 0 - 0.83 = -0.83 becomes 359.17, then descends to the 310
                        // floor.
                        if (yRot <= 180f)
                        {
                            yRot += 360f;
                        }
                        if (yRot < 360f + bossYRotation)
                        {
                            yRot = 360f + bossYRotation;
                        }
                        if (z > bossZPosition)
                        {
                            z = bossZPosition;
                        }

                        // When all three values are at their targets, the pose is pinned, and an
                        // idle boss is initialised from the player's position.
                        if (x - player.CacheTransform.position.x >= bossDistanceXWithPlayer && yRot <= 360f + bossYRotation && z >= bossZPosition)
                        {
                            x = player.CacheTransform.position.x + bossDistanceXWithPlayer;
                            z = bossZPosition;
                            yRot = 360f + bossYRotation;

                            if (Boss.Instance != null && Boss.Instance.CurrentStatus == Boss.BossStatus.None)
                            {
                               
                              Boss.Instance.InitBossData(1001, new Vector3(player.CacheTransform.position.x - 155f, 996f, 13f));   
                            }
                        }
                    }
                    else if (TSingleton<EnvironmentManager>.Instance.GetESCSStatus() == EnvironmentDefine.EnvironmentStyleChangeStatus.PerspectiveView)
                    {
                        // Reverses the squint: z falls 12 per second to -25 and yaw rises 50 per
                        // second. 310 wraps to -50 and climbs to the 0 cap, then the change is
                        // marked Complete.
                        z += -(_2dDistanceZ + bossZPosition) * Time.smoothDeltaTime;
                        yRot += -bossYRotation * Time.smoothDeltaTime;

                        if (z < -_2dDistanceZ)
                        {
                            z = -_2dDistanceZ;
                        }

                        if (yRot >= 180f)
                        {
                            yRot -= 360f;
                        }

                        if (yRot > 0f)
                        {
                            yRot = 0f;
                        }

                        if (z <= -_2dDistanceZ && yRot >= 0)
                        {
                            x = player.CacheTransform.position.x + _2dDistanceX;
                            z = -_2dDistanceZ;
                            yRot = 0f;

                            TSingleton<EnvironmentManager>.Instance.SetESCSStatus(EnvironmentDefine.EnvironmentStyleChangeStatus.Complete);
                        }
                    }
                    else
                    {
                        // Any other boss status keeps the plain side-view lead.
                        x = player.CacheTransform.position.x + _2dDistanceX;
                    }
                }
                else
                {
                    if (TSingleton<EnvironmentManager>.Instance.CurrentEnvironmentStyleChangeStatus == EnvironmentDefine.EnvironmentStyleChangeStatus.Changing)
                    {
                        // During a style change, the camera outruns the player by _2dDistanceX per
                        // second until the clamp below ends the change.
                        x = cacheTransform.position.x + (player.GetPlayerVelocityMagnitude() + _2dDistanceX) * Time.smoothDeltaTime;
                    }
                    else if(TSingleton<EnvironmentManager>.Instance.CurrentEnvironmentStyle == EnvironmentDefine.EnvironmentStyle.WeightControl || GameController.Instance.Tutorial)
                    {
                        if (player.PlayerMoveToNextWeightPosition)
                        {
                            // Moving to the next weight slot adds extra speed. Once the camera
                            // reaches player + slot distance + lead, and the weight type is not
                            // dead, it stops there and clears the move flag.
                            x = cacheTransform.position.x + (player.GetPlayerVelocityMagnitude() + player.GetMoveToNextWeightPositionIncreaseVelocity()) * Time.smoothDeltaTime;
                            if (x >= player.Position.x + player.GetDistanceWithPlayerWeightType() + _2dDistanceX && !player.IsDeadWeightType())
                            {
                                player.PlayerMoveToNextWeightPosition = false;
                                x = player.Position.x + player.GetDistanceWithPlayerWeightType() + _2dDistanceX;
                            }
                        }
                        else if (!player.IsDeadWeightType())
                        {
                            x = player.Position.x + player.GetDistanceWithPlayerWeightType() + _2dDistanceX;
                        }
                    }
                    else
                    {
                        x = player.CacheTransform.position.x + _2dDistanceX;
                    }
                    
                    // Anything past the plain lead is pulled back, except in WeightControl, where
                    // the slot offset may exceed it. Either way the style change is marked
                    // Complete.
                    if(x > player.CacheTransform.position.x + _2dDistanceX)
                    {
                        if (TSingleton<EnvironmentManager>.Instance.CurrentEnvironmentStyle == EnvironmentDefine.EnvironmentStyle.WeightControl)
                        {
                        }
                        else
                        {
                            x = player.CacheTransform.position.x + _2dDistanceX;
                        }
                        TSingleton<EnvironmentManager>.Instance.SetESCSStatus(EnvironmentDefine.EnvironmentStyleChangeStatus.Complete);
                    }
                }
            }

            // A stuck player, or a dead weight type in WeightControl, is killed once a point 3
            // units above them leaves the camera view.
            if (player.IsStucking || (player.IsDeadWeightType() && TSingleton<EnvironmentManager>.Instance.CurrentEnvironmentStyle == EnvironmentDefine.EnvironmentStyle.WeightControl))
            {
                if (!CoreUtility.IsPointInCamera(this.camera, player.Position + Vector3.up * 3))
                {
                    player.Kill(GamePlayer.DeathType.Stuck, true);
                }
            }

            if (GamePlayer.Instance.isActing)
            {
                if (GamePlayer.Instance.IsFly || GamePlayer.Instance.IsSprint)
                {
                    // Flying or sprinting puts the camera 1.5 below the scaled player height. With
                    // moveDirection zero this gives y = -1.5 and z = -25.
                    float _z =  -_2dDistanceZ;

                    float _y = player.CacheTransform.position.y * moveDirection.y - 1.5f;

                    Vector3 newPosition = new Vector3(x, _y, _z + player.CacheTransform.position.z * moveDirection.z);
                    cacheTransform.position = newPosition;
                }
                else
                {
                    // Other acting keeps the camera deltaHigh above the scaled player height and
                    // flags the ease-back.
                    resetPosition = true;

                    float _z = -_2dDistanceZ;

                    Vector3 newPosition = new Vector3(x, player.CacheTransform.position.y * moveDirection.y + deltaHigh, _z + player.CacheTransform.position.z * moveDirection.z)  ;
                    cacheTransform.position = newPosition;
                }
            }
            else
            {
                if (resetPosition)
                {
                    // After acting, if the vertical gap exceeds 4.6, y eases toward 12.26 at rate
                    // 10·dt. The early return skips the yaw write below for that frame.
                    if (Mathf.Abs(cacheTransform.position.y - player.CacheTransform.position.y) > deltaHigh)
                    {
                        float _y = Mathf.Lerp(cacheTransform.position.y, playerPosition + deltaHigh, Time.deltaTime * 10f);
                        cacheTransform.position = new Vector3(x, _y, z);
                        return;
                    }
                }
                resetPosition = false;
                cacheTransform.position = new Vector3(x, cacheTransform.position.y, z);
            }

            // Only yaw comes from the branches above; the x and z angles are kept.
            this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, yRot, cacheTransform.localEulerAngles.z);
        }
    }

    public void CameraViewChange(CameraStatus status)
    {

    }

    /// <summary>
    /// atan2 of the cross product along n and the dot product gives a signed angle in degrees.
    /// Example: v1 (1,0,0), v2 (0,0,1), n up gives a cross of (0,-1,0), so atan2(-1, 0) = -90.
    /// </summary>
    public static float SignedAngle( Vector3 v1,  Vector3 v2,  Vector3 n)
    {
        return Mathf.Atan2(
            Vector3.Dot(n, Vector3.Cross(v1, v2)),
            Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Full-screen jitter picks a new viewport offset at most every 1/30 s, within ±0.01 of the
    /// screen.
    /// </summary>
    private float fps = 30;
    private float shakeDelta = 0.01f;
    /// <summary>
    /// Restarts the shake on every call, replacing any magnitude and time already running.
    /// </summary>
    public void SetCameraShake(float magnitude = 0.5f, float time = 0.5f)
    {
        isCameraShake = true;
        shakeMagnitude = magnitude;
        shakeTime = time;
    }

    /// <summary>
    /// The offset is added to the current position without being undone, so offsets accumulate
    /// until positioning overwrites x. With isX false, the random offset falls on x only.
    /// </summary>
    public void ShakeCamera()
    {
        if (currentCameraStatus == CameraStatus.CameraSwitching)
        {
            return;
        }

        bool isX = false;

        float x = isX ? 0 : UnityEngine.Random.Range(-shakeMagnitude, shakeMagnitude);
        float y = UnityEngine.Random.Range(-shakeMagnitude, shakeMagnitude);
        float z = isX ? UnityEngine.Random.Range(-shakeMagnitude, shakeMagnitude)  : 0;
        
        Vector3 offset = new Vector3(x, 0, z);

        cacheTransform.position += offset;

        // Counts by fixedDeltaTime × 1.5 per call, whatever the frame rate. Example: 0.5 s at 0.02
        // loses 0.03 per call, so it ends after 17 calls.
        shakeTime -= Time.fixedDeltaTime * 1.5f;

        // The end of the shake also starts death handling. In player login mode it picks the
        // result, relive or PvP-relive path by mission type.
        if (shakeTime <= 0.0f)
        {
            shakeTime = 0;
            isCameraShake = false;
            
            if (SceneManager.GetManager.currentLoginMode == LoginMode.Player)
            {
                if(GameController.Instance.IsInGameMode(MissionType.TRADITIONAL_TYPE))
                {
                    GamePlayer.Instance.Status = GamePlayer.PlayerStatus.Dead;
                    InGameNoticePanel.Instance.ShowResultUI(true);
                    TSingleton<LevelManager>.Instance.SendTollGateResultNotifyRequest(0);
                }
                else if(GameController.Instance.Tutorial)
                {
                    GamePlayer.Instance.PVPRelive();
                }
                else if(GameController.Instance.IsInGameMode(MissionType.ENDLESS_TYPE))
                {
                    InGameNoticePanel.Instance.ShowReliveUI(true);
                }
                else if (GameController.Instance.IsInGameMode(MissionType.NS_TYPE))
                {
                    GamePlayer.Instance.PVPRelive();
                }
            }
            else
            {
                // In other login modes, dieMoveCamera is set once the two-second wait coroutine
                // has been started, which hands the slide to CameraUpdate.
                var waitResult = BackgroundWorker.Instance.StartCoroutine(BackgroundWorker.Instance.WaitForSeconds(2));
                if (waitResult != null)
                {
                    dieMoveCamera = true;
                }
            }
        }
    }

    /// <summary>
    /// A decelerating slide: speed drops 10 per second. From 15 it reaches 0 after 1.5 s, covering
    /// 22.5 - 11.25 = 11.25 units, under the 15 limit, so the speed check ends it. It then sets
    /// isBackToMainMenu for CameraUpdate.
    /// </summary>
    public void DieMoveCamera()
    {
        if (dieMoveCamera && currentCameraStatus == CameraStatus.CameraStatus2D)
        {
            float x = 0;
            dieMoveCameraSpeed -= Time.smoothDeltaTime * 10f;
            x = cacheTransform.position.x + (dieMoveCameraSpeed) * Time.smoothDeltaTime;
            tempDieMoveDistance += (dieMoveCameraSpeed) * Time.smoothDeltaTime;
            if (dieMoveCameraSpeed > (0.01f) && tempDieMoveDistance <= dieMoveCameraDistance)
            {
                // Holds z at the side-view depth while only x moves.
                cacheTransform.position = new Vector3(x, cacheTransform.position.y, -_2dDistanceZ);
            }
            else
            {
                dieMoveCamera = false;
                isBackToMainMenu = true;
            }
        }
    }

    /// <summary>
    /// isfullScrrenShake gates both the start request and the per-frame driver; Reset clears it.
    /// </summary>
    public bool isfullScrrenShake = false;
    float fullScreenShakeTime = 0f;
    bool isLoopShake = false;
    float frameTime = 0;
    /// <summary>
    /// Ignored while a shake is running, so the first caller's duration and loop setting stand.
    /// </summary>
    public void PlayFullScreenShake(bool isLoop, float duration = 1f)
    {
        if (isfullScrrenShake)
        {
            return;
        }
        
        isfullScrrenShake = true;

        fullScreenShakeTime = duration;
        
        isLoopShake = isLoop;
    }

    /// <summary>
    /// Puts all four cameras back to full-screen viewports and clears the timers so the next shake
    /// starts fresh.
    /// </summary>
    public void StopFullScreenShake()
    {
        isfullScrrenShake = false;
        fullScreenShakeTime = 0f;
        frameTime = 0;
        isLoopShake = false;
        cameraMain.rect = new Rect(0, 0, 1, 1);
        cameraForeground.rect = new Rect(0, 0, 1, 1);
        cameraBackground.rect = new Rect(0, 0, 1, 1);

        UICamera.currentCamera.rect = new Rect(0, 0, 1, 1);
    }

    /// <summary>
    /// Per-frame driver called from CameraUpdate. A looping shake ignores the countdown and runs
    /// until StopFullScreenShake.
    /// </summary>
    void PlayFullScreenShake()
    {
        if (isfullScrrenShake)
        {
            fullScreenShakeTime -= Time.deltaTime;
            if (isLoopShake || fullScreenShakeTime > 0)
            {
                frameTime += Time.deltaTime;
                if (frameTime > 1 / fps)
                {
                    frameTime = 0;
                    float shakeValueX = UnityEngine.Random.value;
                    float shakeValueY = UnityEngine.Random.value;

                    // -1 + 2r maps the random value to [-1, 1], then scales it by 0.01. All four
                    // cameras share one offset, so their layers stay aligned.
                    cameraMain.rect = new Rect(shakeDelta * (-1 + 2 * shakeValueX), shakeDelta * (-1 + 2 * shakeValueY), 1, 1);
                    cameraForeground.rect = new Rect(shakeDelta * (-1 + 2 * shakeValueX), shakeDelta * (-1 + 2 * shakeValueY), 1, 1);
                    cameraBackground.rect = new Rect(shakeDelta * (-1 + 2 * shakeValueX), shakeDelta * (-1 + 2 * shakeValueY), 1, 1);

                    UICamera.currentCamera.rect = new Rect(shakeDelta * (-1 + 2 * shakeValueX), shakeDelta * (-1 + 2 * shakeValueY), 1, 1);
                }
            }
            else
            {
                StopFullScreenShake();
            }
        }
    }

    public void openMask(int mask)
    {
        // Masking with 31 keeps the layer in 0..31. Example: mask 8 sets bit 256, and 33 acts as
        // layer 1.
        camera.cullingMask |= 1 << (mask & 31);
    }

    public void closeMask(int mask)
    {
        // Clears the same bit that openMask sets.
        camera.cullingMask &= ~(1 << (mask & 31));
    }

    public void EnableFullScreenEffect(bool visible = true)
    {
        if (FullScreenEffectContent != null)
        {
            // SetActive is only called when the requested state differs from the current one.
            if (visible != FullScreenEffectContent.gameObject.activeSelf)
            {
                FullScreenEffectContent.SetActive(visible);
            }
        }
    }
}
