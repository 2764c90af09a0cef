/*
 * Holds the shared playback state for frame animations and moves it between statuses through Init,
 * Play, Pause and Stop. Derived classes override GetNextFrame and ChangeNextFrame to decide timing
 * and display frames. FrameAnimationData carries the frames, the rate, the looping settings and
 * the callbacks, and it reports whether it has enough data to play.
 */
using UnityEngine;

class FrameAnimationBase : MonoBehaviour
{
	public GameObject CacheGameObj;
	protected FrameAnimationData animData;

	protected AnimationStatus animStatus;
	protected int currentFrameIndex;
	protected float lastFrameShowTime;
	protected float lastPauseTime;
	protected float lastAnimOverTime;
	protected float framGap;
	protected int   loopCount;
	protected bool  isOnceFinshCallbackCalled;

	virtual public void Awake ()
	{
		if (CacheGameObj == null)
		{
			CacheGameObj = this.gameObject;
		}
	}
	
	virtual public void Start ()
	{
		
	}
	
	virtual public void Update ()
	{
		
	}
	
	virtual public void OnDestroy()
	{
		
	}

	virtual public bool Init(FrameAnimationData data)
	{
		if (data != null)
		{
			// Reset also clears animData, so it must run before the new data is stored.
			Reset();
			animData = data;
			// Seconds between frames; 30 frames per second gives about 0.033.
			framGap = 1.0f/data.framesPerSeconds;
			return true;
		}
		return false;
	}

	virtual public void Reset()
	{
		animData = null;
		animStatus = AnimationStatus.Hold;
		currentFrameIndex = 0;
		lastFrameShowTime = 0;
		lastAnimOverTime = 0;
		lastPauseTime = 0;
		lastAnimOverTime = 0;
		framGap = 0;
		loopCount = 0;
		isOnceFinshCallbackCalled = false;
	}

	virtual public bool Play()
	{
		// Also resumes from Pause or Stop without moving the frame index; calling it while already
		// playing returns false.
		if ( (animStatus != AnimationStatus.Playing) && (animData != null ) && animData.IsDataReady())
		{
			animStatus = AnimationStatus.Playing;
			return true;
		}
		return false;
	}

	virtual public bool Pause()
	{
		if (animStatus == AnimationStatus.Playing)
		{
			animStatus = AnimationStatus.Pause;
			// Recorded so that the derived GetNextFrame can carry over the time already waited for
			// the current frame.
			lastPauseTime = Time.time;
			return true;
		}
		return false;
	}
	
	virtual public bool Stop()
	{
		if (animStatus == AnimationStatus.Playing || animStatus == AnimationStatus.Pause)
		{
			animStatus = AnimationStatus.Stop;
			return true;
		}
		return false;
	}
	
	virtual public bool GetNextFrame()
	{
		return true;
	}
	
	virtual public bool ChangeNextFrame(object data = null)
	{
		return true;
	}

	public bool IsPlaying()
	{
		return (animStatus == AnimationStatus.Playing) ? true : false;
	}

	public AnimationStatus GetAnimationStatus()
	{
		return animStatus;
	}

};

/////////////////////////////////////////////////////////////////

class FrameAnimationData
{
	public bool isNGUIFrameAnimation = true;
	
	//普通序列帧
	public Texture2D[] frameTexture;
	
	//NGUI序列帧
	public UIAtlas atlas;
	public string[] frameName;
	
	public int framesPerSeconds = 30;
	
	public bool isLoop;
	
	//无限循环为 0
	public int loopTime;
	
	//下一次动画的等待时间
	public float gapTime;

	public delegate void OnFrameAnimationFinish(object data = null);

	//序列帧的回调
	public OnFrameAnimationFinish animationFinishCallback;
	public OnFrameAnimationFinish animationOnceEndCallback;
	public OnFrameAnimationFinish animationOnceStartCallback;
	
	public bool IsDataReady()
	{
		//NGUI序列帧数据是否可用
		if (isNGUIFrameAnimation)
		{
			if ( (frameName != null && frameName.Length > 0) &&
				 (framesPerSeconds != 0))
			{
				return true;
			}
		}
		else
		{
			// A zero rate would make Init's frame gap infinite, so Play refuses such data.
			if ( (frameTexture != null && frameTexture.Length > 0) &&
				 (framesPerSeconds != 0) )
			{
				return true;
			}	
		}
		return false;
	}
};
