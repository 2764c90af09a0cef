/*
 * Starts frame-by-frame animations on a GameObject, either on an NGUI sprite or through a
 * renderer's material texture, by reusing or attaching the matching animation component,
 * initializing it with the given data and playing it. It also slices a sprite-sheet texture into
 * equal frame textures that can fill the 3D path's frame array.
 */
using UnityEngine;

class AnimationHelper
{
	/////////////////////UIAtlas的序列帧动画播放/////////////////////
	public static bool PlayFrameAnimationNGUI(GameObject animObject, FrameAnimationData data)
	{
		if (animObject == null || animObject.GetComponent<UISprite>() == null)
		{
			return false;
		}

		FrameAnimationNGUI anim = animObject.GetComponent<FrameAnimationNGUI>();
		if (anim == null)
		{
			anim = animObject.AddComponent<FrameAnimationNGUI>();
		}
		anim.Init(data);
		
		return anim.Play();							
	}
	
	/////////////////////3D贴图的序列帧动画播放
	public static bool PlayeFrameAniamtion3D(GameObject animObject, FrameAnimationData data)
	{
		if (animObject == null)
		{
			return false;
		}
		FrameAnimation3D anim = animObject.GetComponent<FrameAnimation3D>();
		if (anim == null)
		{
			anim = animObject.AddComponent<FrameAnimation3D>();
		}
		// Init resets playback state, so calling this again on the same object restarts the
		// animation from frame 0.
		anim.Init(data);
		return anim.Play();
	}
	
	public static Texture2D[] UnPackTexture(Texture2D sourceTexture, int row, int column)
	{
		if (sourceTexture == null || row == 0 || column == 0)
		{
			return null;
		}
		
		// Integer division drops leftover pixels; e.g. a 256x128 sheet with row 2 and column 4
		// gives eight 64x64 frames.
		int width = sourceTexture.width / column;
		int height = sourceTexture.height / row;
		
		Texture2D[] returnTexture = new Texture2D[row*column];
		int num = 0;
		for (int j = 0; j < row; j++)
		{
			for (int i = 0; i < column; i++)
			{
				//从图片坐下角方向开始切割每一帧
				int left = i * width;
				int top = j * height;

				Texture2D texture = new Texture2D(width, height, TextureFormat.RGBA32, false);
				for (int m = top; m < top + height; m++)
				{
					for (int n = left; n < left + width; n++)
					{
						// Source rows are read from the top of the image downward, so frames are
						// stored left to right, top row first (index j*column+i), and each frame
						// keeps its upright orientation.
						texture.SetPixel(n - left, height - 1 - m + top, sourceTexture.GetPixel(n, sourceTexture.height - 1 - m));
					}
				}
				
				//应用改变
				texture.Apply();

				returnTexture[num] = texture;
				num++;
			}
		}
		
		return returnTexture ;
	}
}
