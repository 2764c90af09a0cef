/*
 * Progress trackers for loading and downloading. The base class reports a stored size against a
 * maximum, the single-item subclasses read a WWW's progress, and the group subclasses add up their
 * items' sizes and divide by their own maximum. Whenever the end flag is set, progress is reported
 * as 1.
 */
using UnityEngine;

//该类标示一个加载任务的进度类
public class RateOfProgress
{
    //进度，当前进度
    float curSize = 0;
    //最大进度
    long maxSize = 0;
    //任务是否加载完成
    bool isEndPosition = false;
    //任务或者进度的名字
    public string _progressName = string.Empty;

    //获取当前进度，当进度增加时（小文件覆盖大文件，解压缩文件等）
    public virtual float GetProgress()
    {
        if (_isEndPosition)
        {
            return 1;
        }

        if (_maxSize == 0)
        {
            return 0;
        }
        // Float division: curSize 250 with _maxSize 1000 gives 0.25. A zero maximum is caught
        // above, so there is no division by zero.
        return curSize/_maxSize;
    }

    //获取当前下载进度尺寸
    public virtual float GetProgressSize()
    {
        return curSize;
    }

    //设置当前下载进度尺寸,当下载的进度尺寸减少的时候使用，此时会重新计算下载量，和修改比率，例如对解压后的文件尺寸进行修正
    public virtual void SetProgressSize(float size)
    {
        curSize = size;
    }

    public virtual bool _isEndPosition
    {
        get 
        {
            return isEndPosition;
        }
        set 
        {
            isEndPosition = value;
        }
    }

    public virtual long _maxSize
    {
        set
        {
            maxSize = value;
        }
        get
        {
            return maxSize;
        }
    }
}

//加载队列的进度类，表示一个队列的加载任务（典型的是一次无法加载完资源的加载）
public class LoadingArryRateOfProgress : RateOfProgress
{
    /// <summary>
    /// Items may be null and are then skipped. The group's _maxSize is set separately and is not
    /// derived from the items.
    /// </summary>
    public LoadingOneRateOfProgress[] _progressArry;

    public override float GetProgress()
    {
        if (_isEndPosition)
        {
            return 1;
        }

        if (_maxSize == 0)
        {
            return 0;
        }
        // Example: items of 100 and 300 at WWW progress 0.5 and 0.1 sum to 80, and with _maxSize
        // 400 that gives 0.2.
        return GetProgressSize() / _maxSize;
    }

    public override float GetProgressSize()
    {
        if (_isEndPosition)
        {
            // Once the group is finished, it counts as full whatever its items report.
            return _maxSize;
        }

        float ret = 0;

        for (int i = 0; i < _progressArry.Length; i++)
        {
            if (_progressArry[i] == null)
            {
                continue;
            }
            ret = ret + _progressArry[i].GetProgressSize();
        }

        return ret;

    }

    public override void SetProgressSize(float size)
    {

    }
}

//加载单个队列的进度类，用于表示一个资源的加载
public class LoadingOneRateOfProgress : RateOfProgress
{
    WWW www = null;

    public WWW _www
    {
        get 
        {
            return www;
        }
        set
        {
            www=value;
        }
    }

    public override float GetProgress()
    {
        if (_isEndPosition)
        {
            return 1;
        }

        if (_www == null)
        {
            return 0;
        }

        return _www.progress;
    }

    public override float GetProgressSize()
    {
        // With no WWW attached, the item's whole _maxSize counts toward a group total.
        if (_www == null)
        {
            return _maxSize;
        }

        if (_www.progress == 0.0f)
        {
            return 0;
        }

        return _www.progress * _maxSize;
    }

    public override void SetProgressSize(float size)
    {

    }
}

/// <summary>
/// 用来记录和检查资源更新过程中所下载的文件的进度
/// </summary>
public class DownloadFileByWWW : RateOfProgress
{
    /// <summary>
    /// While this is null, GetProgress reports 0 and GetProgressSize reports the full _maxSize.
    /// </summary>
    WWW www = null;

    public WWW _www
    {
        get
        {
            return www;
        }
        set
        {
            www = value;
        }
    }

    public override float GetProgress()
    {
        if (_isEndPosition)
        {
            return 1;
        }

        if (_www == null)
        {
            return 0;
        }

        return _www.progress;
    }

    public override float GetProgressSize()
    {
        if (_www == null)
        {
            return _maxSize;
        }

        if (_www.progress == 0.0f)
        {
            return 0;
        }

        return _www.progress * _maxSize;
    }

    public override void SetProgressSize(float size)
    {

    }

}

/// <summary>
/// 将下载一个文件的Progress声称一个进度组 
/// </summary>
public class DownloadGroupRateOfProgressByWWW : RateOfProgress
{
    /// <summary>
    /// The group's total is the sum of the items' sizes, with null items skipped, measured against
    /// a _maxSize set separately.
    /// </summary>
    public DownloadFileByWWW[] _progressArry;

    public override float GetProgress()
    {
        if (_isEndPosition)
        {
            return 1;
        }

        if (_maxSize == 0)
        {
            return 0;
        }
        return GetProgressSize() / _maxSize;
    }

    public override float GetProgressSize()
    {
        // A finished group reports exactly its maximum size.
        if (_isEndPosition)
        {
            return _maxSize;
        }

        float ret = 0;

        for (int i = 0; i < _progressArry.Length; i++)
        {
            if (_progressArry[i] == null)
            {
                continue;
            }
            ret = ret + _progressArry[i].GetProgressSize();
        }

        return ret;

    }

    public override void SetProgressSize(float size)
    {

    }
}
