/*
 * Shows a panel that turns the score amount in scoresub into a diamond reward, displays it and
 * grants it on confirm. scoresub must be set before ShowPanel(true), which computes the reward,
 * and OnEnable restarts the timer that reveals the confirm button after about one second.
 */
using Assets.Scripts.Record;
using UnityEngine;

public class HighScoreRewardPanel : PanelBase
{
    public UILabel numLabel;

    public GameObject buttonCofirm;

    public static HighScoreRewardPanel Instance;

    private float time = 0;

    private float rewardNum = 0;

    public int scoresub = 0;

    private bool rewardEnd = false;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
        buttonCofirm.SetActive(false);
    }

    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {
        bool visible = base.ShowPanel(canVisible, isPlayTween, tweengroup);
        if (canVisible)
        {
            InitPanel();
        }
        return visible;
    }

    protected void InitPanel()
    {
        // The tiers join up: 2000 gives 20, 4000 gives 60 and 20000 gives 860, while 3000 gives 20
        // + 1000 × 0.02 = 40.
        if (scoresub > 0 && scoresub <= 2000)
        {
            rewardNum = scoresub * 0.01f;
        }
        else if (scoresub > 2000 && scoresub <= 4000)
        {
            rewardNum = 20f + (scoresub - 2000) * 0.02f;
        }
        else if (scoresub > 4000 && scoresub <= 20000)
        {
            rewardNum = 60f + (scoresub - 4000) * 0.05f;
        }
        else if (scoresub > 20000)
        {
            rewardNum = 860 + (scoresub - 20000) * 0.001f;
        }

        // The floor of 2 tests the truncated value, so a reward of 2.5 also becomes 2.
        rewardNum = (int)rewardNum > 2 ? rewardNum : 2;
        numLabel.text = "x" + (int)rewardNum;
    }

    void OnEnable()
    {
        rewardEnd = false;
		GetComponent<UIPanel> ().depth = 4;
        time = 0;
        gameObject.transform.position = new Vector3(0, 0, -1.2f);
    }

    void Update()
    {
        // time stops growing once it passes 1, so the button is switched on only once.
        if (time > 1 && !buttonCofirm.activeSelf)
        {
            buttonCofirm.SetActive(true);
        }
        else if (time < 1f)
        {
            time += Time.deltaTime;
        }
    }

    public void OnClose()
    {
        // Clicks before the button appears are ignored, so no diamonds are granted early.
        if (!buttonCofirm.activeSelf)
            return;

        PropRecord.addPropCount("Diamond", (int)rewardNum);
        ShowPanel(false);
    }
}
