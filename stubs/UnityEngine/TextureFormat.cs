// Stand-in for Unity's UnityEngine.TextureFormat (engine not available here): pixel formats of a Texture2D.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        RGB565 = 7,
        DXT1 = 10
    }
}
