/*
 * Ten-second countdown panel. CountDown arms it, and Update subtracts frame time, redraws the
 * label every eleventh frame, and at zero hides the panel and sets the PVP manager's stop-camera
 * and finished flags.
 */
using UnityEngine;

public class CountDownPanel :  PanelBase 
{
    public static CountDownPanel Instance = null;
	
	protected float value = 10;
	protected bool begin = false;
	
	public GameObject label;
	//初始化变量
	public override void Awake() 
	{
		base.Awake();
		Instance = this;
	}
	
	void Update() 
    {

        // The label is redrawn only on frames whose count is divisible by 11, so the zero check
        // also runs only on those frames.
        if(begin && Time.frameCount % 11 == 0)
		{
			// Truncates the remaining time, so 9.7 seconds displays as 9. The panel closes on the
			// first checked frame after the value drops below 1.
			int i = (int)value;
			if(i <= 0)//倒计时结束，隐藏倒计时面板
			{
				ShowPanel(false,false,0);
				begin = false;
                TSingleton<PVPManager>.Instance.isStopMoveCamera = true;
                TSingleton<PVPManager>.Instance.isPvPFinish = true;
                return;
			}
			label.GetComponent<UILabel>().text = i + string.Empty;
		}
		
		// The value keeps falling even while the countdown is not running, and CountDown resets it
		// to 10 before starting.
		value -= Time.deltaTime;
	}
	
	public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0) 
	{
		return base.ShowPanel(canVisible,isPlayTween,tweengroup);
	}
	

	
	public override void OnDestroy() 
	{
		base.OnDestroy();
		Instance = null;
	}

	/// <summary>
	/// 开始进行倒计时
	/// </summary>
	public void CountDown()
	{
		begin = true;
		value = 10.0f;
	}	
}	
