// Stand-in for NGUI's UISprite (the NGUI plug-in is not available here): a sprite widget that
// names the sprite of its atlas it shows. Art is blank.
using UnityEngine;

public class UISprite : UIBasicSprite
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { if (mAtlas != value) { mAtlas = value; MarkAsChanged(); } }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { if (mSpriteName != value) { mSpriteName = value; MarkAsChanged(); } }
    }
}
