/*
 * Sets the attached UISprite's width and height to the screen's pixel size once, when the object
 * wakes.
 */
using UnityEngine;

/// <summary>
/// Unity3D 自适应分辨率
/// </summary>
[RequireComponent(typeof(UISprite))]
class FitScreenResolution : MonoBehaviour
{
    void Awake()
    {
        UISprite sprite = gameObject.GetComponent<UISprite>();
        if (sprite != null)
        {
            sprite.width = Screen.width;
            sprite.height = Screen.height;
        }
    }
}
