/*
 * Moves one rival runner avatar. A Context state machine turns run, slide, jump and fly requests
 * into the setters here, while the Excute methods and CheckGround change the avatar's height each
 * frame with separate rising and falling gravity. Horizontal speed lives in currentVelocity;
 * spring jumps and flight save it to beforeActionVelocity, and landing or flight end restore it.
 * resetCurrentTrackBlock locates the avatar's block relative to the local player's, and autoAction
 * inspects each new block once to trigger slides and jumps. SetRate and UpdataRoleData are empty
 * here for subclasses to fill.
 */
using UnityEngine;
using System.Collections.Generic;

class RoleAI : MonoBehaviour
{
    protected Animation anim;
    protected Context context;
    public Transform checkJump;
    public Transform checkGround;

    protected float SpringJumpVelocityY = 28.3f;        //自定义一个跳跃速度,单位时间*速度=位移
    protected float SpringJumpVelocityX = 28.2f;

    protected float FirstJumpVelocity = 23.664f;     //自定义一个一级跳跃速度
    protected float SecondJumpVelocity = 21.128f;       //自定义一个二级跳跃速度
    protected float DownGravity = 100.0f;                        //自定义的一个下降重力值
    protected float UpGravity = 80.0f;              //自定义的一个上升值
    protected float currentVelocity = 12.0f;         //自定义的一个速度，这里的速度就是控制x的位置改变速度x=speed*时间  
    protected float FlyVelocity = 30.0f;
    public Transform mesh;

    /// <summary>
    /// Set in Awake, before Start and any movement code reads it.
    /// </summary>
    protected Transform cacheTransform;
    protected TrackBlock currentTrackBlock;
    /// <summary>
    /// Segment index inside currentTrackBlock from InitSegment; negative results are clamped to 0.
    /// </summary>
    protected int currentSegment;
    public GameObject flyEffect;

    #region check trackBlock
    /// <summary>
    /// Block autoAction last inspected; with isCheckCurrentBlock it makes each block be inspected
    /// once.
    /// </summary>
    protected TrackBlock checkTack;
    protected bool isCheckCurrentBlock = false;
    #endregion

    #region
    /// <summary>
    /// Chosen per frame by JumpTo from the sign of the jump velocity; ExcuteFly sets DownGravity
    /// when flight ends for the fall that follows.
    /// </summary>
    protected float Gravity;               //初始重力                         
    /// <summary>
    /// Horizontal speed saved by SetSpringJummp and SetFly and restored by CheckGround and
    /// ExcuteFly.
    /// </summary>
    protected float beforeActionVelocity;
    protected bool isSlide = false;

    protected bool IsSpringJump = false;

    protected bool IsFirstJump = false;
    protected bool IsSecondJump = false; //可否进行二次跳跃旗标
    protected bool CanSecondJump = false;
    protected float currentJumpVelocity;   //当前的上跳跃速度,上升和下降过程中速度不同 

    protected bool IsFly = false;
    protected bool IsFlyOver = false;
    protected float FlyDistance;
    protected float flyOverYVelocity;

    protected bool IsFinished = false;
    #endregion

    void Awake()
    {
        cacheTransform = transform;
    }

    /// <summary>
    /// anim is looked up before RunHandle because leaving StateIdle calls SetRun, which cross-fades
    /// on it. The run speed is then copied from the local player's x velocity.
    /// </summary>
    public virtual void Start()
    {
        StateBase state = new StateIdle();
        context = new Context(state, this);
        // Needs the child named "GO" that PVPManager.Init attaches under mesh.
        anim = mesh.Find("GO").GetComponent<Animation>();
        context.State.RunHandle(context);
        currentVelocity = GamePlayer.Instance.GetPlayerVelocity().x;
    }

    public void SetRun()
    {
        anim.CrossFade("run");
    }

    public void SetSlide()
    {
        isSlide = true;
        anim.CrossFade("roll");
    }

    /// <summary>
    /// Keeps rolling while the current or next block has itemType 3011; once neither does, it
    /// clears the flag and asks the state for run.
    /// </summary>
    protected void ExcuteSlide()
    {
        if (isSlide)
        {
            if (currentTrackBlock && currentTrackBlock.BlockConfigData.itemType == 3011)
            {
                return;
            }

            if (currentTrackBlock.NextTrackBlock && currentTrackBlock.NextTrackBlock.BlockConfigData.itemType == 3011)
            {
                return;
            }

            isSlide = false;
            context.State.RunHandle(context);
        }
    }

    public void setFirstJump()
    {
        IsFirstJump = true;
        currentJumpVelocity = FirstJumpVelocity;
        anim.CrossFade("jump01");
    }

    /// <summary>
    /// Only flags the request; ExcuteJump starts the second jump at the top of the first.
    /// </summary>
    public void SetSecondJump()
    {
        IsSecondJump = true;
    }

    /// <summary>
    /// Cancels normal jumps and replaces both vertical and horizontal speed; the old horizontal
    /// speed comes back on landing.
    /// </summary>
    public void SetSpringJummp()
    {
        IsFirstJump = false;
        IsSecondJump = false;
        IsSpringJump = true;
        currentJumpVelocity = SpringJumpVelocityY;
        beforeActionVelocity = currentVelocity;
        currentVelocity = SpringJumpVelocityX;
        anim.CrossFade("jump01");
    }

    /// <summary>
    /// The second jump starts once the first one's upward velocity reaches zero. Example: 23.664
    /// falling by UpGravity 80 per second peaks after about 0.3 s, then velocity resets to 21.128,
    /// IsFirstJump clears and CanSecondJump lets the later branch keep integrating. Without a
    /// second-jump request the first jump simply falls.
    /// </summary>
    protected void ExcuteJump()
    {
        if (IsFirstJump)
        {
            if (IsSecondJump && currentJumpVelocity <= float.Epsilon) //当小于0时，即从上升值变为下降值时，进行第二级主跳转
            {
                IsFirstJump = false;
                CanSecondJump = true;
                currentJumpVelocity = SecondJumpVelocity;
                anim.CrossFade("jump02");
                JumpTo();
                return;
            }
            JumpTo();
        }
        if (IsSecondJump && CanSecondJump)
        {
            JumpTo();
        }

        if (IsSpringJump)
        {
            JumpTo();
        }
    }

    /// <summary>
    /// Updates velocity before position each frame, using 80 while rising and 100 once falling, so
    /// descents are quicker than ascents. Example at 60 fps: 23.664 drops to about 22.33 and y
    /// rises about 0.37.
    /// </summary>
    void JumpTo()
    {

        if (currentJumpVelocity < 0)
        {
            Gravity = DownGravity;
        }
        else
        {
            Gravity = UpGravity;
        }

        currentJumpVelocity -= Gravity * Time.deltaTime;             //更改VeclocitY,下降时重力影响
        Vector3 pos = cacheTransform.position;
        pos.y += currentJumpVelocity * Time.deltaTime;
        cacheTransform.position = pos;

    }

    public void SetFly()
    {
        IsFlyOver = false;
        IsFly = true;
        beforeActionVelocity = currentVelocity;
        currentVelocity = FlyVelocity;
        flyOverYVelocity = 0;
        anim.CrossFade("fly");
        flyEffect.SetActive(true);
    }

    public void SetFlyDistance(float distance)
    {
        FlyDistance = distance;
    }

    /// <summary>
    /// While FlyDistance remains, horizontal travel is subtracted from it and y is held 1.5 above
    /// the camera plus a 0-to-1 PingPong bob; e.g. 60 units at FlyVelocity 30 last 2 s. When it
    /// runs out, speed is restored and IsFlyOver makes the avatar fall from zero vertical speed
    /// until CheckGround lands it.
    /// </summary>
    protected virtual void ExcuteFly()
    {
        if (IsFly)
        {
            if (FlyDistance <= float.Epsilon)
            {
                IsFlyOver = true;
                IsFly = false;
                currentVelocity = beforeActionVelocity;
                Gravity = DownGravity;
                flyEffect.SetActive(false);
                return;
            }
            else
            {
                FlyDistance -= currentVelocity * Time.deltaTime;
                float currentY = GameCameraController.Instance.cacheTransform.position.y + 1.5f;
                Vector3 pos = cacheTransform.position;
                pos.y = currentY + Mathf.PingPong(Time.time * 2, 1);
                cacheTransform.position = pos;
            }
        }

        if (IsFlyOver)
        {
            flyOverYVelocity -= Gravity * Time.deltaTime;
            Vector3 pos = cacheTransform.position;
            pos.y += flyOverYVelocity * Time.deltaTime;
            cacheTransform.position = pos;
        }
    }

    public bool IsInAction()
    {
        return IsFly || IsFlyOver || IsFirstJump || IsSecondJump || IsSpringJump;
    }

    /// <summary>
    /// During an action it reads and writes the saved speed, so a new value takes effect on landing
    /// instead of being overwritten by the action speed.
    /// </summary>
    public float AISpeed
    {
        get
        {
            return IsInAction() ? beforeActionVelocity : currentVelocity;
        }
        set
        {
            if (IsInAction())
            {
                beforeActionVelocity = value;
            }
            else
            {
                currentVelocity = value;
            }
        }
    }

    /// <summary>
    /// x measured from the fixed 38.8; e.g. x 138.8 reads as 100.
    /// </summary>
    public float AIDistance
    {
        get
        {
            return cacheTransform.position.x - 38.8f;
        }
    }

    /// <summary>
    /// Only acts while airborne from a jump or after flight. It lands when the avatar is at or
    /// below the block's surface and not rising: y is snapped, all air flags clear, speed is
    /// restored and the state is asked for run. Returns true only on that frame.
    /// </summary>
    protected virtual bool CheckGround()
    {
        if (null == currentTrackBlock)
        {
            return false;
        }

        if (!IsFirstJump && !IsSecondJump && !IsSpringJump && !IsFlyOver)
        {
            return false;
        }

        float y = currentTrackBlock.GetYAxis(cacheTransform.position, currentSegment);
        if (cacheTransform.position.y - y <= float.Epsilon && currentJumpVelocity <= 0)
        {
            Vector3 pos = cacheTransform.position;
            pos.y = y;
            cacheTransform.position = pos;
            IsFirstJump = false;
            IsSecondJump = false;
            IsFlyOver = false;
            IsSpringJump = false;
            currentVelocity = beforeActionVelocity;
            context.State.RunHandle(context);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Casts a line from 20 above to 20 below the position against the TrackBlockBorder layer; no
    /// hit means a gap, so a first jump is requested. Skipped while already jumping, with no block,
    /// or on block id 0.
    /// </summary>
    protected void CheckJump(Vector3 position)
    {
        if (IsFirstJump || IsSecondJump || null == currentTrackBlock
            || currentTrackBlock.blockId == 0)
        {
            return;
        }

        Vector3 up = position;
        up.y += 20;
        Vector3 down = position;
        down.y -= 20;
        RaycastHit hit;
        if (!Physics.Linecast(up, down, out hit, 1 << LayerMask.NameToLayer("TrackBlockBorder")))
        {
            context.State.FirstJumpHandle(context);
        }
    }

    /// <summary>
    /// Inspects each block once: on arriving it looks at the next block first and falls back to the
    /// current one. When currentTrackBlock changes the flag resets, so the new block is inspected
    /// on the following call.
    /// </summary>
    protected void autoAction()
    {

        if (null == currentTrackBlock)
        {
            return;
        }

        if (!isCheckCurrentBlock)
        {
            checkTack = currentTrackBlock;
            isCheckCurrentBlock = true;
            if (!checkNextTrackBlock(currentTrackBlock.NextTrackBlock))
            {
                checkCurrentTrackBlock(currentTrackBlock);
            }
        }
        else
        {
            if (currentTrackBlock != checkTack)
            {
                isCheckCurrentBlock = false;
            }
        }
    }

    /// <summary>
    /// Jump-requiring items are identified by this fixed list of itemIds.
    /// </summary>
    bool isNeedJump(TrackBlock block)
    {
        if (block == null)
        {
            return false;
        }

        int itemId = block.BlockConfigData.itemId;
        return (itemId == 4016 || itemId == 4017 || itemId == 4103 || itemId == 4104 || itemId == 4105 || itemId == 4107 || itemId == 4108);
    }

    /// <summary>
    /// Returns true when it acted: itemType 3011 asks for a slide, and a jump item asks for a first
    /// jump plus a second jump when the block after it needs one too.
    /// </summary>
    bool checkNextTrackBlock(TrackBlock block)
    {
        if (null == block)
        {
            return false;
        }

        if (block.BlockConfigData.itemType == 3011)
        {
            context.State.SlideHandle(context);
            return true;
        }

        if (isNeedJump(block))
        {
            context.State.FirstJumpHandle(context);

            if (block.NextTrackBlock != null && isNeedJump(block.NextTrackBlock))
            {
                context.State.SecondJumpHandle(context);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Blocks with both an item block type and a fit type other than 1038 get a first jump. Items
    /// with itemId 3015 call SetSpringJummp directly, outside the state machine.
    /// </summary>
    bool checkCurrentTrackBlock(TrackBlock block)
    {
        if (null == block)
        {
            return false;
        }

        int itemBlockType = block.BlockConfigData.itemBlockType;
        int fitTrackBlockType = block.BlockConfigData.fitTrackBlockType;

        if (itemBlockType > 0 && fitTrackBlockType > 0 && fitTrackBlockType != 1038)
        {
            context.State.FirstJumpHandle(context);
            // Unity's int Range excludes the maximum, so this draws 1 to 99 and the second jump
            // follows 39 times in 99.
            int doJump = Random.Range(1, 100);
            if (doJump > 60)
            {
                context.State.SecondJumpHandle(context);
            }
            return true;
        }

        int itemId = block.BlockConfigData.itemId;
        int itemNum = block.BlockConfigData.itemNum;
        if (itemId == 3015)
        {
            SetSpringJummp();
            return true;
        }        

        return false;
    }

    /// <summary>
    /// Returns null when no block is found.
    /// </summary>
    protected TrackBlock resetCurrentTrackBlock()
    {
        currentTrackBlock = getCurrentTrackBlock(cacheTransform.position.x);
        if (currentTrackBlock == null)
        {
            return null;
        }
        currentSegment = currentTrackBlock.InitSegment(cacheTransform.position);
        if (currentSegment < 0)
        {
            Log.Error("RoleAI currentSegment < 0, pos = {0}", cacheTransform.position.x);
            currentSegment = 0;
        }
        return currentTrackBlock;
    }

    /// <summary>
    /// Converts the gap to the local player into a block offset using a block width of 4; a
    /// positive gap means the avatar is behind and looks back. Examples: gap 10 gives -2, gap 10.5
    /// gives -3, gap -6 gives 2. When the player is on trackRoot, trackRoot is returned.
    /// </summary>
    TrackBlock getCurrentTrackBlock(float position)
    {
        if (GamePlayer.Instance.CurrentTrackBlock == GameController.Instance.trackRoot)
        {
            return GameController.Instance.trackRoot;
        }


        float distance = GamePlayer.Instance.transform.position.x - position;
        int num = (int)(distance / 4f);
        if (num > 0)
        {
            int floor = (int)distance;
            if (distance - floor > float.Epsilon)
            {
                num = -num - 1;
            }
            else
            {
                num = -num;
            }
        }
        else
        {
            int floor = (int)distance;
            if (distance - floor < float.Epsilon)
            {
                num = Mathf.Abs(num) + 1;
            }
            else
            {
                num = Mathf.Abs(num);
            }
        }
        TrackBlock block = GamePlayer.Instance.CurrentTrackBlock.GetPreOrNextTrackBlock(num);
        return block;
    }

    /// <summary>
    /// Walks forward from the player's block until a block's x reaches pos.x, returning null if the
    /// chain ends first.
    /// </summary>
    TrackBlock getCurrentTrackBlockByPosition(Vector3 pos)
    {
        TrackBlock block = GamePlayer.Instance.CurrentTrackBlock;

        float position = GamePlayer.Instance.transform.position.x;


        while (position < pos.x)
        {
            if (block.NextTrackBlock == null)
            {
                return null;
            }

            block = block.NextTrackBlock;
            position = block.Position.x;
        }
        return block;
    }

    /// <summary>
    /// Empty in the base; subclasses override it.
    /// </summary>
    public virtual void SetRate(int errRate, int propRate)
    {

    }

    public virtual void UpdataRoleData(int finish, int axisX, float mile, List<ActionItem> list, float speed)
    {

    }
}
