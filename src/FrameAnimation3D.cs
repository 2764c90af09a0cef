/*
 * Plays a frame animation by swapping the main texture of the object's renderer material. Each
 * Update while playing, GetNextFrame decides from the frame gap, loop count and loop delay whether
 * to advance. ChangeNextFrame then shows the texture at currentFrameIndex, and the index is
 * incremented, so the index stays one ahead of the frame on screen.
 */
using UnityEngine;

class FrameAnimation3D : FrameAnimationBase
{
	public Material animMaterial;
	
	override public void Awake()
	{
		base.Awake ();
		if (animMaterial == null)
		{
			// Reading renderer.material gives this object its own material instance, so texture
			// swaps do not affect other objects sharing that material.
			animMaterial = CacheGameObj.renderer.material;
		}
	}
	
	override public void Update()
	{
		base.Update();
		
		if ( (animMaterial != null) && IsPlaying() )
		{
			 if ( GetNextFrame() && ChangeNextFrame() )
			 {
			 	currentFrameIndex++;
			 }
		}
	}
	
	override public void OnDestroy()
	{
		base.OnDestroy();
	}
	
	override public bool Init(FrameAnimationData data)
	{
		if (base.Init(data))
		{
			// Shows frame 0 as soon as the data is set, before Play is called.
			ChangeNextFrame();
			return true;;
		}
		return false;
	}

	override public void Reset()
	{
		base.Reset();
	}

	override public bool GetNextFrame()
	{
		bool result = false;
		if (animStatus == AnimationStatus.Playing)
		{
			// After a pause, the wait already elapsed before pausing is carried over and timing
			// continues from the current time.
			if (lastPauseTime > float.Epsilon)
			{
				float pauseTime = Mathf.Abs (lastPauseTime - lastFrameShowTime);
				lastFrameShowTime = Time.time - pauseTime;
				lastPauseTime = 0;
			}
			if (Time.time - lastFrameShowTime > framGap)
			{
				result = true;
			}
		}

		if (result)
		{
			//Animation is end
			if (currentFrameIndex != 0 && currentFrameIndex > animData.frameTexture.Length - 1)
			{
				//once animation finish Callback
				if (!isOnceFinshCallbackCalled && animData.animationOnceEndCallback != null)
				{
					animData.animationOnceEndCallback();
					isOnceFinshCallbackCalled = true;
				}

				//must animation loop or loopCount < max loopCount
				if (!animData.isLoop || (animData.loopTime != 0 && animData.loopTime <= loopCount))
				{
					Stop();
					//call finish Callback
					if (animData.animationFinishCallback != null)
					{
						animData.animationFinishCallback();
					}
					return false;
				}
				//Control each time delay
				if (animData.isLoop && (Time.time - lastAnimOverTime < animData.gapTime))
				{
					return false;
				}
			}
			currentFrameIndex = currentFrameIndex % animData.frameTexture.Length;
			lastFrameShowTime = Time.time;

			//next loop
			if (currentFrameIndex == animData.frameTexture.Length - 1)
			{
				lastAnimOverTime = Time.time;
				loopCount++;
			}

			//once animation start callback
			if ( currentFrameIndex == 0 && animData.animationOnceStartCallback != null)
			{
				animData.animationOnceStartCallback();
			}
			// Cleared after every shown frame, so the once-end callback fires once per pass even
			// while the gapTime wait above keeps returning false.
			isOnceFinshCallbackCalled = false;
		}

		return result;;
	}
	
	override public bool ChangeNextFrame(object data = null)
	{
		if (animMaterial != null)
		{
			animMaterial.SetTexture("_MainTex", animData.frameTexture[currentFrameIndex]);
			return true;
		}
		return false;
	}

	override public bool Play()
	{
		return base.Play();
	}
	
	override public bool Pause()
	{
		return base.Pause();
	}

	override public bool Stop()
	{
		return base.Stop();
	}

	public void ove(object d)
	{
		Log.Error("start");
	}

	public void ovee(object d)
	{
		Log.Error("end");
	}

	public void f(object d)
	{
		Log.Error("finish");
	}
};
