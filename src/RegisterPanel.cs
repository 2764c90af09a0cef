/*
 * Holds a registration form with a terms switch. OnAcceptTerms flips acceptTerms and moves the
 * Terms slider to 1 or 0 to match. OnRegister stops when the terms are not accepted and otherwise
 * only logs. OnGoBack deactivates this object and reactivates the login panel.
 */
using UnityEngine;

public class RegisterPanel : PanelBase
{
    #region 类静态标识

    /// <summary>
    /// 本类的静态实体
    /// </summary>
    public static RegisterPanel Instance = null;
    
    #endregion
    
    #region 脚本预设体引用
    protected GameObject accountOBJ;
    protected GameObject passwordOBJ;
    protected GameObject passwordOBJ1;
    #endregion

    #region 脚本工作数据
    protected GameObject acceptOBJ;
    /// <summary>
    /// Starts as true, so the first OnAcceptTerms call turns it off and sets the slider to 0.
    /// </summary>
    protected bool acceptTerms = true;
    #endregion

    public override void Awake()
    {
        base.Awake();
        
        Instance = this;
    }
	
    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false ,int tweengroup = 0)
    {
        bool hasShowPanel = base.ShowPanel(canVisible,isPlayTween,tweengroup);
        return hasShowPanel;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        
        Instance = null;
    }

    #region Methods
    public void OnAcceptTerms()
    {
        acceptTerms = !acceptTerms;
        // The starting -1 is always overwritten by the branch below, so the slider only ever
        // receives 1 or 0.
        float value = -1;
        if (acceptTerms)
        {
            value = 1;
        }
        else
        {
            value = 0;
        }
        transform.Find("Terms").GetComponent<UISlider>().value = value;
    }

    public void OnRegister()
    {
        if (!acceptTerms)
        {
            Debug.Log("you not accept terms !");
            return;
        }

        Debug.Log("..........OnRegister........");
    }

    public void OnGoBack()
    {
        gameObject.SetActive(false);
        LoginPanel.Instance.gameObject.SetActive(true);
    }
    #endregion
    public static void CreateRegisterPanel()
    {
    }
}
