/*
 * Plays a timed poster sequence with a localized caption per frame, then fades both out and hands
 * over to the tutorial or the main menu. Update advances frames using the gap times and sprite
 * names in FrameAnimatonFramesData, and OnClick shortens the current wait. After the last frame,
 * Update switches to the fade, which on completion records the Posters flag in PlayerPrefs and
 * hides the panel.
 */
using UnityEngine;

class PostersPanel : PanelBase 
{
    public const string CLASS_NAME = "PostersPanel";
    [HideInInspector]
    public PostersPanel Instance;

    public UISprite postersSprite;

    public UILabel postersNotice;

    bool isPlayPosters = false;
    int frameIndex = 0;
    float frameGapTime = 0.0f;
    int frameCount = 0;
    bool isNeedGradient = false;
    float gradientTime = 0;
    bool isExist = false;

    /// <summary>
    /// Captions are indexed by frameIndex alongside PostersFrame, so this list needs at least as
    /// many entries as there are frames.
    /// </summary>
    string[] posterNoticeString = { 
                                      "OpeningScene_text_1", "OpeningScene_text_2", "OpeningScene_text_4",
                                      "OpeningScene_text_5", "OpeningScene_text_7", "OpeningScene_text_8",
                                      "OpeningScene_text_9", "OpeningScene_text_10", "OpeningScene_text_12",
                                      "OpeningScene_text_13"
                                  };

    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public override void Start()
    {
        base.Start();
        //init data
        postersNotice.text = LocalTextController.GetLocalString(posterNoticeString[frameIndex]);
        PlayPoster();

    }

    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {
        bool ret = base.ShowPanel(canVisible, isPlayTween, tweengroup);

        if (canVisible && ret)
        {
            PlayPoster();
        }

        return ret;
    }

    void Update()
    {
        if (isPlayPosters)
        {
            // The test is strict and time is added after it. E.g. OnClick sets frameGapTime to the
            // gap, the next Update only adds deltaTime, and the one after that advances.
            if (frameGapTime > FrameAnimatonFramesData.PostersFrameGapTime[frameIndex])
            {
                ++frameIndex;
                frameGapTime = 0.0f;
                if (frameIndex >= frameCount)
                {
                    // Reset runs before the finish handler because it clears isExist, which the
                    // handler then sets to start the fade.
                    Reset();
                    OnPostersAnimationFinish();
                    return;
                }
                else
                {
                    postersSprite.spriteName =FrameAnimatonFramesData.PostersFrame[frameIndex];
                    postersNotice.text = LocalTextController.GetLocalString(posterNoticeString[frameIndex]);
                }
              
            }
            frameGapTime += Time.deltaTime;
        }

        if (isExist)
        {
            // Alpha falls by 0.5 per second, so a full fade from 1 takes about two seconds.
            postersSprite.alpha -= Time.deltaTime * 0.5f;

            postersNotice.alpha -= Time.deltaTime * 0.5f;
            if (postersSprite.alpha <= 0)
            {
                OnExistComplete();
            }
        }
    }

    void PlayPoster()
    {
        Reset();
        // Playback starts only when there is at least one frame and the frame and gap-time arrays
        // have the same length.
        if ( frameCount > 0 && frameCount == FrameAnimatonFramesData.PostersFrameGapTime.Length   )
        {
            if( postersSprite!= null)
            { 
                postersSprite.spriteName = FrameAnimatonFramesData.PostersFrame[frameIndex];
                isPlayPosters = true;
            }
        
        }
        else
        {
            Log.Error("PostersPanel-> PlayPoster Failed, Frames Data Error!");
        }
    }

    void Reset()
    {

        frameCount = FrameAnimatonFramesData.PostersFrame.Length; 
        frameIndex = 0; 
        frameGapTime = 0.0f;
        isPlayPosters = false;
        isNeedGradient = false;
        gradientTime = 0;
        isExist = false;
        postersSprite.alpha = 1;

        postersNotice.alpha = 1;

    }

    void OnClick()
    {
        if (isPlayPosters)
        {
            frameGapTime = FrameAnimatonFramesData.PostersFrameGapTime[frameIndex];
        }
    }

    void OnPostersAnimationFinish()
    {
        isExist = true;
        
    }
    
    void OnExistComplete()
    {
        isExist = false;


        PlayerPrefs.SetInt("Posters", 1);

        PlayerPrefs.Save();

        ShowPanel(false, false, 0);
        // PlayerPrefs.GetInt returns 0 for a missing key, so the start guide also opens when
        // Tutorial was never set.
        if (PlayerPrefs.GetInt("Tutorial") == 0)
        {
            GuidePanel.Instance.ShowStartGuidePanel();
        }
        else
        {
            //FOR BUG PATCH
            PanelManager.Instance.ShowPanel<MainMenuPanel>(PanelType.MainMenuPanel);
        }
       
    }

    public void OnClose()
    {

    }
}
