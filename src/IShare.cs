/// <summary>
/// 分享过程的回调:开始、截图数据准备好、失败
/// </summary>
public interface IShare
{
    void OnShareStart();
    /// <summary>
    /// Receives the screenshot bytes once they are ready to share.
    /// </summary>
    void OnShareDataReady(byte[] data);
    void OnShareFailed(string errorMsg);
}
