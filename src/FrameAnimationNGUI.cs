/*
 * Plays a frame animation by swapping the spriteName of an NGUI UISprite on the cached GameObject,
 * with timing, loop counting and callbacks kept in fields inherited from FrameAnimationBase. Start
 * caches the sprite, and Init applies the data's atlas when both the atlas and the sprite exist,
 * so Init called before Start leaves the atlas unset. Each Update asks GetNextFrame whether a
 * frame is due; ChangeNextFrame then shows the frame name at currentFrameIndex. Play, Pause, Stop,
 * Reset and OnDestroy defer to the base.
 */
using System;
using UnityEngine;

class FrameAnimationNGUI : FrameAnimationBase {

    private UISprite animSprite = null;

    public FrameAnimationNGUI()
        : base()
    {

    }

    public override void Start()
    {
        base.Start();

        // The sprite is looked up only once and kept afterwards.
        if (CacheGameObj != null && animSprite == null)
        {
            animSprite = CacheGameObj.GetComponent<UISprite>();
        }
    }

    public override void Update()
    {
        base.Update();

        // The conditions short-circuit, so the index advances only when a frame is due and a
        // non-empty name was applied; a missing name keeps the index and is tried again next
        // Update.
        if (animSprite != null && animStatus == AnimationStatus.Playing && GetNextFrame() && 
            ChangeNextFrame(animData.frameName[currentFrameIndex]))
        {
            currentFrameIndex++;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override bool Init(FrameAnimationData data)
    {
        if (base.Init(data))
        {
            if (animData.atlas != null && animSprite!=null)
            {
                animSprite.atlas = animData.atlas;
            }

            return true;
        }

        return false;
    }

    public override bool Play()
    {
        return base.Play();
    }

    public override bool Pause()
    {
        return base.Pause();
    }

    public override bool Stop()
    {
        return base.Stop();
    }

    public override void Reset()
    {
        base.Reset();
    }

    public override bool ChangeNextFrame(System.Object data)
    {
        // data must be a string, and any other type throws InvalidCastException.
        String nextFrameName = (String)data;
        if (!String.IsNullOrEmpty(nextFrameName))
        {
            animSprite.spriteName = nextFrameName;
            return true;
        }
        else
        {
            Log.Error("Frame Missing frameIndex = " + currentFrameIndex);
        }
        return false;
    }

    public override bool GetNextFrame()
    {
        bool val = false;
        if (animStatus == AnimationStatus.Playing)
        {
            //pause time process
            if (lastPauseTime > Single.Epsilon)
            {
                // After a pause, the time from the last shown frame to the pause decides whether a
                // frame is due; otherwise the remaining gap is carried over and the pause mark is cleared.
                float theoryIntervalTime = Mathf.Abs(lastPauseTime - lastFrameShowTime);
                if (framGap - theoryIntervalTime <= Single.Epsilon)
                {
                    val = true;
                    lastPauseTime = 0.0f;
                }
                else
                {
                    // With framGap 0.1 and 0.06 shown before the pause, the last show time is
                    // moved to 0.06 before now, so the next frame comes 0.04 after resuming.
                    lastFrameShowTime = Time.time - theoryIntervalTime;
                    lastPauseTime = 0.0f;
                }
            }
            else if (Time.time - lastFrameShowTime > framGap)
            {
               val = true;                
            }
        }

        if (val)
        {
            // An index past the last frame means a whole pass has been shown, and the once-end
            // callback fires a single time for that pass.
            if(currentFrameIndex != 0 && currentFrameIndex > animData.frameName.Length - 1) // once loop finished
            {
                if(!isOnceFinshCallbackCalled && animData.animationOnceEndCallback != null)
                {
                    animData.animationOnceEndCallback.Invoke(null);
                    isOnceFinshCallbackCalled = true;
                }

                // Playback stops when looping is off or loopTime is nonzero and reached, so
                // loopTime 2 stops once loopCount reaches 2 and loopTime 0 loops without end.
                if (!animData.isLoop || ( animData.loopTime!=0 && animData.loopTime <= loopCount))
		        {
			        Stop();
                    if (animData.animationFinishCallback != null)
                    {
                        animData.animationFinishCallback(null);  
                    }
			        return false;
		        }
                else if(animData.isLoop && Time.time - lastAnimOverTime < animData.gapTime)
		        {
			        return false;
		        }

              
            }
            
            // The index wraps around, so with 12 frames index 12 becomes 0.
            currentFrameIndex = currentFrameIndex % animData.frameName.Length;
            lastFrameShowTime = Time.time;

            // Showing the last frame counts one loop and records the time that gapTime is measured
            // from.
            if(currentFrameIndex == animData.frameName.Length-1)
            {
                lastAnimOverTime = Time.time; 
                loopCount++;
            }

            //callback trigger
            if (currentFrameIndex == 0 && animData.animationOnceStartCallback != null)
            {
                animData.animationOnceStartCallback(null);
            }

            // Clearing the flag lets the once-end callback fire again at the end of the next pass.
            isOnceFinshCallbackCalled = false;
        }

        return val;
    }
}
