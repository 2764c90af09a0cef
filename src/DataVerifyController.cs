/*
 * At startup, checks the saved prop record against its stored check value and clears it on
 * mismatch.
 */
using Assets.Scripts.Record;

/// <summary>
/// 启动时校验本地存档:存档内容与保存时的校验值不一致(被改过)时丢弃它,回到新存档
/// </summary>
public class DataVerifyController
{
    public void Init()
    {
        if (!PropRecord.Verify())
        {
            Log.Error("DataVerifyController: the local record failed verification and was reset");
            PropRecord.Clear();
        }
    }
}
