/*
 * Captures a region of the screen as PNG bytes, saves them to a fixed file in persistent storage,
 * and can read that file back.
 */
using UnityEngine;
using System.IO;

class ScreenShot
{
    public const string SCREEN_SHOT_NAME = "ScreenShot.png";
    public static string SCREEN_SHOT_PATH = Application.persistentDataPath + "/" + SCREEN_SHOT_NAME;

    /// <summary>
    /// 截图并且保存到本地
    /// </summary>
    /// <param name="rect"></param>
    public static byte[] CaptureScreen(Rect rect)
    {
        Texture2D tx = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        // ReadPixels copies from the currently active render target, so the caller must run after
        // rendering, as Share does by waiting for the end of the frame.
        tx.ReadPixels(rect, 0, 0);
        byte[] bytes = tx.EncodeToPNG();
        tx.Apply();
        tx.Compress(false);
        if (null != bytes && bytes.Length > 0)
        {
            // Each capture overwrites the previous file at the same path.
            File.WriteAllBytes(SCREEN_SHOT_PATH, bytes);
        }
        return bytes;
    }

    public static byte[] LoadScreenShotTexture()
    {
        // A missing file is logged and gives null rather than an exception.
        if (!File.Exists(SCREEN_SHOT_PATH))
        {
            Debug.LogError("LoadScreenShot Failed,SCREEN_SHOT_PATH = " + SCREEN_SHOT_PATH + " is not exist!");
            return null;
        }
        return File.ReadAllBytes(SCREEN_SHOT_PATH);
    }
}
