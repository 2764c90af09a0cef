/*
 * Copies animation clips from one Animation component onto the first Animation found on a target
 * object or its children, creating one on the target when none exists; only clips whose names the
 * target lacks are added.
 */
using UnityEngine;

public class AnimationManager : TSingleton<AnimationManager>
{
	public void AddAnimation(GameObject toObj, Animation animation)
	{
		Animation toObjAni = toObj.GetComponentInChildren<Animation>();
		if (toObjAni == null)
		{
			Debug.LogWarning("AniamtionManager can't find toObjAni");
			toObjAni = toObj.AddComponent<Animation>();
		}
	
		foreach (AnimationState animationState in animation.animation)
		{
			AnimationClip clip = toObjAni.GetClip(animationState.name);
			if (clip == null)
			{
				toObjAni.AddClip(animationState.clip, animationState.name);
			}
			else
			{
				clip = animationState.clip;
			}
		}
	}
	
	public void AddAnimation(GameObject toObj, GameObject fromObj)
	{
		Animation ani = fromObj.GetComponent<Animation>();
		if (ani != null)
		{
			AddAnimation(toObj, ani);
		}
	}	
}
