/*
 * Shows the loading screen's progress bar, percentage, moving character, highlight and a random
 * tip. ShowPanel resets the bar, starts music, picks a tip and sets IsLoading. Update then polls
 * the scene and panel progress each frame. OnProgressBarValueChanged moves the decorations to
 * match the bar value.
 */
using System.Collections.Generic;
using Assets.Scripts.Config;
using UnityEngine;
/// <summary>
/// 加载Panel
/// </summary>
public class LoadingPanel : PanelBase
{
    // 进度条
    public UIProgressBar mProgressBar;

    // 进度百分比
    public UILabel mPercentageLabel;

    // 角色
    public GameObject mCharacter;

    // 高亮
    public GameObject mHightlight;

    // 提示
    public UILabel mTips;

    /// <summary>
    /// Set by ShowPanel. While true, Update refreshes the bar every frame. Nothing here sets it
    /// back to false.
    /// </summary>
    [HideInInspector]
    public bool IsLoading = false;

    /// <summary>
    /// 角色 START_X
    /// </summary>
    private float C_START_X = -232;
    /// <summary>
    /// 角色 END_X
    /// </summary>
    private float C_END_X = 232;
    /// <summary>
    /// 百分比START_X
    /// </summary>
    private float P_START_X = -220;
    /// <summary>
    /// 百分比END_X
    /// </summary>
    private float P_END_X = 245;
    /// <summary>
    /// 高亮START_X
    /// </summary>
    private float H_START_X = -238;
    /// <summary>
    /// 高亮END_X
    /// </summary>
    private float H_END_X = 226;


    #region MonoBehaviour

    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// The tip list and its total weight are loaded on the first RandomTips call and then reused.
    /// </summary>
    private List<TipsConfig> tipsConfigList = null;
    private int tipWeightTotal = 0;
    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {
        bool result = base.ShowPanel(canVisible, isPlayTween, tweengroup);
        // Showing zeroes the bar and sets IsLoading before the reset and the tip pick.
        if (canVisible)
        {
            mProgressBar.value = 0;
            IsLoading = canVisible ? true : false;

            if (null != AudioController.Instance)
            {
                AudioController.Instance.Play(AudioController.AudioType.MainMenuMusic, false);
            }
            ResetProgressBar();
            RandomTips();
        }
        return result;
    }

    private void RandomTips()
    {
        string tipsInfo = "Tips:";
        if (null != mTips)
        {
            if (null == tipsConfigList)
            {
                // The total skips null entries. A list with zero entries leaves only the "Tips:"
                // prefix.
                tipsConfigList = ConfigManager.GetTipsConfigList();
                tipWeightTotal = 0;
                foreach (TipsConfig config in tipsConfigList)
                {
                    if (config != null)
                    {
                        tipWeightTotal += config.weight;
                    }
                }
            }

            if (null != tipsConfigList && tipsConfigList.Count > 0)
            {
                if (tipsConfigList.Count == 1)
                {
                    tipsInfo += LocalTextController.GetLocalString(tipsConfigList[0].contentId);
                }
                else
                {
                    int randomWeight = 0;
                    int currentWeight = 0;
                    // Picks by weight: the first tip whose running total reaches the random value
                    // wins. For example, with weights 3, 5 and 2 the total is 10, and a draw of 4
                    // passes 3 and stops at 8, the second tip.
                    randomWeight = CoreUtility.Random(0f, tipWeightTotal);

                    for (int count = 0; count < tipsConfigList.Count; count++)
                    {
                        currentWeight += tipsConfigList[count].weight;
                        if (randomWeight <= currentWeight)
                        {
                            tipsInfo += LocalTextController.GetLocalString(tipsConfigList[count].contentId);
                            break;
                        }
                    }
                }
            }

            mTips.text = tipsInfo;
        }
    }

    private void ResetProgressBar()
    {
        mProgressBar.value = 0;
        // The bar foreground stays hidden until the first UpdateProgress call turns it on.
        mProgressBar.foregroundWidget.gameObject.SetActive(false);
        mHightlight.SetActive(false);
        if (mHightlight != null)
        {
            mHightlight.SetActive(true);
        }
    }

    void Update()
    {
        if (IsLoading)
        {
            UpdateProgress();
        }
        //确保时间流逝速度有效 
        if (Time.timeScale < float.Epsilon)
        {
            Time.timeScale = 1;
        }
    }

    public void UpdateProgress()
    {
        if (null != mProgressBar)
        {
            if (!mProgressBar.foregroundWidget.gameObject.activeSelf)
            {
                mProgressBar.foregroundWidget.gameObject.SetActive(true);
            }

            if (!mHightlight.gameObject.activeSelf)
            {
                mHightlight.gameObject.SetActive(true);
            }

            // Averages scene and panel progress with equal weight and rounds to two decimals. For
            // example, 0.6 and 0.3 give 0.45, and 0.456 becomes 0.46.
            mProgressBar.value = float.Parse(string.Format("{0:N2}", SceneManager.GetManager.progress * 0.5f + PanelManager.Instance.Progress * 0.5f));
        }
    }

    public void SetTips(string tips)
    {
        if (null != mTips)
        {
            mTips.text = tips;
        }
    }

    /// <summary>
    /// 根据进度条值移动进度条箭头、百分比和滚动条高亮显示并;成100%时高亮消失.
    /// </summary>
    /// <param name="value">进度条值，0-1之间变化</param>
    public void OnProgressBarValueChanged(float value)
    {
        Vector3 newPos = Vector3.zero;
        if (null != mCharacter)
        {
            newPos = mCharacter.transform.localPosition;
            // Each element moves linearly between its own start and end x. At 0.5 the character
            // sits at 0.
            newPos.x = Mathf.Lerp(C_START_X, C_END_X, value);
            mCharacter.transform.localPosition = newPos;
        }
        if (mPercentageLabel != null)
        {
            newPos = mPercentageLabel.transform.localPosition;
            // The label stops moving at 87%, at about x 184.55, while its text keeps counting. For
            // example, 0.45 shows "45%".
            newPos.x = Mathf.Lerp(P_START_X, P_END_X, Mathf.Clamp(value, 0f, 0.87f));
            mPercentageLabel.transform.localPosition = newPos;
            mPercentageLabel.text = (value * 100) + "%";
        }

        if (null != mHightlight)
        {
            newPos = mHightlight.transform.localPosition;
            newPos.x = Mathf.Lerp(H_START_X, H_END_X, value);
            mHightlight.transform.localPosition = newPos;
            // The highlight hides once the bar is full.
            if (value >= 1)
            {
                mHightlight.SetActive(false);
            }
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
    #endregion
}
