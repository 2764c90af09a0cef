/*
 * Draws one level on the level map: its number, localized name, stars and passed or unpassed look.
 * Layout is set by SetPerformce. SetGridData and UpdateGridInfo push a Level into the visuals, and
 * UpdateGridInfo also sets PropRecord's first-time flags from the level number. A click makes this
 * level current in LevelManager and opens the level target UI.
 */
using UnityEngine;

class LevelGrid : BaseGrid
{
    public const float MAX_WAVE_ANGLE = 15f;
    public const float MIN_WAVE_ANGLE = -15f;
    private Level level;
    private float waveTargetAngle = 0;
    private bool waving = false;
    public float speed = 0.5f;
    public const float damp = 0.5f;
    private const int normalRopeLength = 65;
    private const int RopeGap = 40;
    private const float normalLevelBoardYPosition = -212.0f;
    private const float normalLevelLightYosition = 151.0f;
    public UISprite mBackground;
    public UISprite mForground;
    public UILabel mLevel;
    public UILabel mLevelName;
    public UISprite mRope;
    public UISprite mLight;
    public GameObject mStarContent;
    public UISprite mStar1;
    public UISprite mStar2;
    public UISprite mStar3;
    public GameObject mLevelGridContent;
    public const string STAR_ENABLE_SPRITE_NAME = "mainmenu_star_enable";
    public const string STAR_DISABLE_SPRITE_NAME = "mainmenu_star_disable";
    public const string LEVEL_BG_ENABLE_SPRITE_NAME = "mainmenu_level_bg_enable";
    public const string LEVEL_BG_DISABLE_SPRITE_NAME = "mainmenu_level_bg_disable";
    public const string LEVEL_TITLE_COLOR_ENABLE = "[720808]";
    public const string LEVEL_TITLE_COLOR_DISABLE = "[7A411B]";
    /// <summary>
    /// The setter only assigns when the reference differs. SetGridData and UpdateGridInfo write the
    /// field directly and skip this property.
    /// </summary>
    public Level Level
    {
        get
        {
            return level;
        }
        set
        {
            if (value != level)
            {
                level = value;
            }
        }
    }
	// Update is called once per frame
	void Update () {
        if (waving)
        {
        }
	}

    public bool IsLevelCanKnockDown()
    {
        return true;
    }

    public void DoWaveAnim(float waveAngelPercentage)
    {
    }

    public void ResetWaveData()
    {
        waveTargetAngle = 0;
        waving = false;
        speed = 0;
    }

    /// <summary>
    /// The non-normal layout lengthens the rope and lowers the board by RopeGap, and raises the
    /// light by 18 with the other sprite. For example, the rope goes from 65 to 105, board y from
    /// -212 to -252, and light y from 151 to 169.
    /// </summary>
    public void SetPerformce(bool normal = true)
    {
        int ropeLength = normal ? normalRopeLength : (normalRopeLength + RopeGap);
        float boardYPosition = normal ? normalLevelBoardYPosition : (normalLevelBoardYPosition - RopeGap);
        if (mRope != null)
        {
            mRope.height = ropeLength;
        }
        float ligthYPosition = normal ? normalLevelLightYosition : (normalLevelLightYosition + 18);
        string ligthSprite = normal ? "mainmenu_light2" : "mainmenu_light1";
        if (mLight != null)
        {
            mLight.spriteName = ligthSprite;
            // Resizes the light to its new sprite's native size before it is moved.
            mLight.MakePixelPerfect();
            // Going through a Vector2 drops z, so the light's local z becomes 0 when the position
            // is written back.
            Vector2 tempPos = mLight.gameObject.transform.localPosition;
            tempPos.y = ligthYPosition;
            mLight.gameObject.transform.localPosition = tempPos;
        }
        if (mLevelGridContent != null)
        {
            Vector3 tempGridContentPos = mLevelGridContent.transform.localPosition;
            tempGridContentPos.y = boardYPosition;
            mLevelGridContent.transform.localPosition = tempGridContentPos;
        }
    }

    /// <summary>
    /// Star n gets the enabled sprite when level &gt;= n, so 2 lights stars 1 and 2 and dims star
    /// 3. Zero or a negative value hides the whole star container instead.
    /// </summary>
    public void SetStarLevel(int level = 0)
    {
        if (mStarContent != null)
        {
            if (level > 0)
            {
                if (!mStarContent.activeSelf)
                {
                    mStarContent.SetActive(true);
                }
                if(mStar1 != null)
                {
                    mStar1.spriteName = level >= 1 ? STAR_ENABLE_SPRITE_NAME : STAR_DISABLE_SPRITE_NAME;
                    mStar1.MakePixelPerfect();
                }
                if (mStar2 != null)
                {
                    mStar2.spriteName = level >= 2 ? STAR_ENABLE_SPRITE_NAME : STAR_DISABLE_SPRITE_NAME;
                    mStar2.MakePixelPerfect();
                }
                if (mStar3 != null)
                {
                    mStar3.spriteName = level >= 3 ? STAR_ENABLE_SPRITE_NAME : STAR_DISABLE_SPRITE_NAME;
                    mStar3.MakePixelPerfect();
                }
            }else{
                if(mStarContent.activeSelf)
                {
                    mStarContent.gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Reads level.LocalData, so a Level must already be set. A passed level gets the enabled
    /// background and its name behind an NGUI color tag (activeLevel picks the other tag). An
    /// unpassed level shows an empty name. The number's gradient is warm only when passed and not
    /// active, and brown otherwise.
    /// </summary>
    public void SetPassLevel(bool pass,bool activeLevel = false)
    {
        if (mBackground != null)
        {
            mBackground.spriteName = pass ? LEVEL_BG_ENABLE_SPRITE_NAME : LEVEL_BG_DISABLE_SPRITE_NAME;
        }
        if (mLevelName != null)
        {
            mLevelName.text = pass ? ((activeLevel ? LEVEL_TITLE_COLOR_DISABLE : LEVEL_TITLE_COLOR_ENABLE) + LocalTextController.GetLocalString(level.LocalData.levelName)) : string.Empty;
        }
        if (mLevel != null)
        {
            mLevel.text = string.Empty + (level.LocalData.level);
            mLevel.applyGradient = true;
            if(pass == true && activeLevel == false)
            {
                mLevel.gradientTop = new Color(241f / 255, 173f / 255, 19f / 255);
                mLevel.gradientBottom = new Color(237f / 255, 154f / 255, 15f / 255);
            }else{
                mLevel.gradientTop = new Color(134f / 255, 91f / 255, 60f / 255);
                mLevel.gradientBottom = new Color(123f / 255, 82f / 255, 52f / 255);
            }
        }
    }

    /// <summary>
    /// A null Level leaves every visual as it was; an object of another type makes the cast throw.
    /// </summary>
    public override void SetGridData(object gridData)
    {
        level = (Level)gridData;
        if (level != null)
        {
            SetStarLevel(level.StarLevel);
            SetPassLevel(level.Pass);
            ResetWaveData();
        }
    }

    /// <summary>
    /// Refuses a Level whose id differs from the one already shown: it logs and keeps the old data.
    /// It dereferences this.level, so SetGridData must have run first.
    /// </summary>
    public void UpdateGridInfo(Level level)
    {
        if(this.level.LocalData.id != level.LocalData.id)
        {
            Log.Error("LevelGrid-> UpdateGridInfo Failed,levelId:" + level.LocalData.id);
            return;
        }
        this.level = level;
        SetStarLevel(level.StarLevel);
        SetPassLevel(level.Pass);
        // For a passed level, numbers 6 and up clear the fight flag and set the endless flag, and
        // 4 or 5 set only the endless flag. So level 7 sets both, level 5 sets one, and level 3
        // sets neither.
        if(level.Pass){
            if(level.LocalData.level >= 6)
            {
                Assets.Scripts.Record.PropRecord.SetFightFirst(false);
                Assets.Scripts.Record.PropRecord.SetEndlessFirst(true);
            }else if(level.LocalData.level >= 4)
            {
                Assets.Scripts.Record.PropRecord.SetEndlessFirst(true);
            }
        }

    }

    public override void SetHighLight(bool isHighLight)
    {
        base.SetHighLight(isHighLight);
    }

    public override void ClearGridData()
    {
        base.ClearGridData();
    }

    public override void OnClick()
    {
        base.OnClick();
        if (LevelPanel.Instance != null)
        {
            // Takes the level number back from the label, which SetPassLevel filled from
            // LocalData.level.
            TSingleton<LevelManager>.Instance.Level = int.Parse(mLevel.text);
            LevelPanel.Instance.ShowLevelTargetUI(true);
        }
    }


    public override void OnDrag(Vector2 delta)
    {
        base.OnDrag(delta);
    }
}
