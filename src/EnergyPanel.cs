/*
 * Displays the energy count and a regeneration countdown; the value label is rewritten by SetValue
 * or OnEnergyChange, and UpdateTime, when called, derives the countdown from EnergyManager's
 * leftTime and needTime.
 */
using Assets.Scripts.PlayerComponent._Util;
using UnityEngine;

public class EnergyPanel : PanelBase
{	
	[HideInInspector]
	public static EnergyPanel Instance=null;

	private GameObject timeLabel;
	private GameObject AddButtom;

    public bool isUpdateTime = false;

    // Initialization
	void Awake() {
		base.Awake();
		Instance=this;
		timeLabel = transform.FindChild("Energy/TimeLabel").gameObject;
		AddButtom = transform.FindChild("Energy/AddEnergy").gameObject;
		
	}
	
    void FixedUpdate()
    {

    }
	
	public void UpdateTime(){
        if (isUpdateTime)
        {
            float currTime = Time.time;
            // Elapsed seconds since leftTime, taken as a fraction of needTime; reaching 1 clears
            // isUpdateTime so the next call hides the label.
            float deltaTime = currTime - TSingleton<Assets.Scripts.EnergyManager.EnergyManager>.Instance.leftTime;
            float percent = deltaTime / TSingleton<Assets.Scripts.EnergyManager.EnergyManager>.Instance.needTime;

            if (percent >= 1)
            {
                isUpdateTime = false;
            }

            // 计算剩余多少秒
            int delta = TSingleton<Assets.Scripts.EnergyManager.EnergyManager>.Instance.needTime - (int)deltaTime ;
            // Remaining seconds are split into minutes and seconds without zero padding, e.g.
            // needTime 300 with 235 elapsed gives delta 65, shown as "1 : 5".
            int min = delta / 60;
            int sec = delta % 60;
            timeLabel.GetComponent<UILabel>().text = string.Format("{0} : {1}", min, sec);
        }
        else
        {
            timeLabel.SetActive(false);
        }
        
	}
	
	public void SetValue(int count){
		transform.FindChild("Energy/Value").gameObject.GetComponent<UILabel>().text = count.ToString() + string.Empty;
	}
	
	void OnBuyEnergy() {
		// Opens the shop by activating a sibling object named EnergyShopPanel rather than going
		// through PanelManager.
		transform.parent.Find("EnergyShopPanel").gameObject.SetActive(true);
	}

    public void OnEnergyChange(int newValue)
    {
        int newVal = (int)newValue;
        transform.FindChild("Energy/Value").gameObject.GetComponent<UILabel>().text = newVal.ToString() + string.Empty;
    }
}
