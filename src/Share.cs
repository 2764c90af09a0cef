/*
 * Runs a screen-capture share as a coroutine. It tells the callback the share began, captures the
 * full screen, waits half a second, and then either hands the PNG bytes to the callback or reports
 * a failure.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

class Share
{
    /// <summary>
    /// Must be started with StartCoroutine. When shareCallBack is null, only the capture and the
    /// file save happen.
    /// </summary>
    public static IEnumerator ShareTo(IShare shareCallBack)
    {
        yield return new WaitForEndOfFrame();
        if (shareCallBack != null)
        {
            shareCallBack.OnShareStart();
        }

        byte[] screenShotByteArray = ScreenShot.CaptureScreen(new Rect(0, 0, Screen.width, Screen.height));
        yield return new WaitForSeconds(0.5f);
        if (shareCallBack != null)
        {
            if (screenShotByteArray != null)
            {
                shareCallBack.OnShareDataReady(screenShotByteArray);
            }
            else
            {
                shareCallBack.OnShareFailed("CaptureScreen Failed!");
            }
        }

        yield break;
    }
}
