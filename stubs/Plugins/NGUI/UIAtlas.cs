// Stand-in for NGUI's UIAtlas (the NGUI plug-in is not available here): the sprite sheet a
// UISprite draws from. Art is blank, so it only has a name.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
