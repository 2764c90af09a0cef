/*
 * Starts looping NGUI frame animations on the intro screen's sprites when the component starts.
 * Every sprite field is optional: only a sprite that is assigned and enabled gets animated, each
 * with its own frame list and speed. Both vapor clips play without looping and pass a 6-second
 * gapTime. VaporAnimStartTime records when the first vapor clip began.
 */
using UnityEngine;

internal class Beginning : MonoBehaviour 
{
	public UISprite waitingAnimSprite;
	public UISprite cabbageAnimSprite;
	/// <summary>
	/// Set to Time.time only when VaporAnim01Sprite plays, and otherwise left at 0.
	/// </summary>
	public float VaporAnimStartTime = 0;
    public UISprite PantsAnimSprite;
    public UISprite RadishAnimSprite;
    public UISprite RippleAnimSprite;
    public UISprite VaporAnim01Sprite;
    public UISprite VaporAnim02Sprite;

	/// <summary>
	/// Passed as gapTime to both vapor animations.
	/// </summary>
	private float VaporAnimGapTime = 6;
 
    /// <summary>
    /// The sprite names are played in array order, ten frames per loop.
    /// </summary>
    private string[] CabbageAnimFrame = new string[]
	{ 
		"cabbage_000",
		"cabbage_001",
		"cabbage_002",
		"cabbage_003",
		"cabbage_004",
		"cabbage_005",
		"cabbage_006",
		"cabbage_007",
		"cabbage_008",
		"cabbage_009"
	};
    
    private string[] PantsAnimFrame = new string[]
	{ 
		"kuzi_0000",
		"kuzi_0001",
		"kuzi_0002",
		"kuzi_0003",
		"kuzi_0004",
		"kuzi_0005",
		"kuzi_0006",
		"kuzi_0007",
		"kuzi_0008",
		"kuzi_0009"
    };

    private string[] RadishAnimFrame = new string[]
	{ 
		"luobo_0000",
		"luobo_0001",
		"luobo_0002",
		"luobo_0003",
		"luobo_0004",
		"luobo_0005",
		"luobo_0006",
		"luobo_0007",
		"luobo_0008",
		"luobo_0009"
    };

    private string[] RippleAnimFrame = new string[]
	{
		"bowen_00000",
		"bowen_00001",
		"bowen_00002",
		"bowen_00003",
		"bowen_00004",
		"bowen_00005",
		"bowen_00006",
		"bowen_00007",
		"bowen_00008",
		"bowen_00009"
    };

    private string[] VaporAnim01Frame = new string[]
	{
		"yanwu01_0000",
		"yanwu01_0001",
		"yanwu01_0002",
		"yanwu01_0003",
		"yanwu01_0004",
		"yanwu01_0005",
		"yanwu01_0006",
		"yanwu01_0007",
		"yanwu01_0008",
		"yanwu01_0009",
		"yanwu01_0010",
		"yanwu01_0011",
		"yanwu01_0012",
		"yanwu01_0013",
		"yanwu01_0014",
		"yanwu01_0015",
		"yanwu01_0016",
		"yanwu01_0017",
		"yanwu01_0018",
		"yanwu01_0019"
    };

    private string[] VaporAnim02Frame = new string[]
	{
		"yanwu02_0000",
		"yanwu02_0001",
		"yanwu02_0002",
		"yanwu02_0003",
		"yanwu02_0004",
		"yanwu02_0005",
		"yanwu02_0006",
		"yanwu02_0007",
		"yanwu02_0008",
		"yanwu02_0009",
		"yanwu02_0010",
		"yanwu02_0011",
		"yanwu02_0012"
	};

    void Start()
	{
		PlayBeginningAnim();
	}

    private void PlayBeginningAnim()
    {
        // Each later block creates a new FrameAnimationData instead of changing the one already
        // given to the helper.
        FrameAnimationData faData = new FrameAnimationData();

        if (waitingAnimSprite != null && waitingAnimSprite.enabled)
        {
            faData.isLoop = true;
            // The waiting animation takes its frame list from FrameAnimatonFramesData rather than
            // from this class.
            faData.frameName = FrameAnimatonFramesData.waitingAnimFrame;
            faData.framesPerSeconds = 5;
            AnimationHelper.PlayFrameAnimationNGUI(waitingAnimSprite.gameObject, faData);
        }

		if (cabbageAnimSprite != null && cabbageAnimSprite.enabled)
		{
			faData = new FrameAnimationData();

			faData.isLoop = true;
			faData.frameName = CabbageAnimFrame;
			// At 4 frames per second, the ten cabbage frames take 2.5 seconds per loop. The pants
			// clip at 25 frames per second loops 2.5 times a second.
			faData.framesPerSeconds = 4;
			AnimationHelper.PlayFrameAnimationNGUI(cabbageAnimSprite.gameObject, faData);
		}
        
        if (PantsAnimSprite != null && PantsAnimSprite.enabled)
        {
            faData = new FrameAnimationData();

            faData.isLoop = true;
            faData.frameName = PantsAnimFrame;
            faData.framesPerSeconds = 25;
            AnimationHelper.PlayFrameAnimationNGUI(PantsAnimSprite.gameObject, faData);
        }
        
        if (RadishAnimSprite != null && RadishAnimSprite.enabled)
        {
            faData = new FrameAnimationData();

            faData.isLoop = true;
            faData.frameName = RadishAnimFrame;
            faData.framesPerSeconds = 5;
            AnimationHelper.PlayFrameAnimationNGUI(RadishAnimSprite.gameObject, faData);
        }

        if (RippleAnimSprite != null && RippleAnimSprite.enabled)
        {
            faData = new FrameAnimationData();

            faData.isLoop = true;
            faData.frameName = RippleAnimFrame;
            faData.framesPerSeconds = 8;
            AnimationHelper.PlayFrameAnimationNGUI(RippleAnimSprite.gameObject, faData);
        }

        if (VaporAnim01Sprite != null && VaporAnim01Sprite.enabled)
        {
            faData = new FrameAnimationData();

            faData.isLoop = false;
            faData.frameName = VaporAnim01Frame;
            faData.framesPerSeconds = 5;
            faData.gapTime = VaporAnimGapTime; 
            // Only the first vapor clip records a start time.
            VaporAnimStartTime = Time.time;

            AnimationHelper.PlayFrameAnimationNGUI(VaporAnim01Sprite.gameObject, faData);
        } 
        
        if (VaporAnim02Sprite != null && VaporAnim02Sprite.enabled)
        {
            faData = new FrameAnimationData();

            faData.isLoop = false;
            faData.frameName = VaporAnim02Frame;
            faData.framesPerSeconds = 5;
            faData.gapTime = VaporAnimGapTime;

            AnimationHelper.PlayFrameAnimationNGUI(VaporAnim02Sprite.gameObject, faData);
        }
    }

	void OnGUI()
	{
	}
}
