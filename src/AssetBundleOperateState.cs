//该类标示加载的状态信息，包括：当前加载进度，当前加载任务
public class AssetBundleOperateState
{
    /// <summary>
    /// The tracker is read on every property access, so each read reflects its current state, and
    /// RateOfProgress subclasses answer through their own overrides.
    /// </summary>
    private RateOfProgress solehProgress = null;

    public AssetBundleOperateState(RateOfProgress progress)
    {
        solehProgress = progress;
    }

    //当前加载进度
    public float _progress
    {
        get
        {
            // A null tracker reads as 0 progress here.
            if (solehProgress == null)
            {
                return 0;
            }
            return solehProgress.GetProgress();
        }
    }

    //进度是否加载完成
    public bool _isEndPosition
    {
        get
        {
            return solehProgress._isEndPosition;
        }
    }

    //当前加载任务
    public string _task
    {
        get
        {
            return  solehProgress._progressName;
        }
    }
}
