/*
 * Gathers the enums and constants shared by the environment code: environment styles, sky fade
 * phases, environment change phases, the scenes a sky is used in, where particle effects attach,
 * and prop attack types. Alongside them sit distance and count constants and the sky texture path
 * formats.
 */
using UnityEngine;

class EnvironmentDefine
{
    public enum EnvironmentStyle
    {
        None,
        Normal,
        Reward,
        Boss,
        Traversing,
        Common,
        Newbie,
        WeightControl,
        Level,
        PVP
    }

    public enum SkyChangeStatus {
        None,
        FadeOut,
        StayBlack,
        FadeIn
    }

    /// <summary>
    /// These members carry explicit values 0 to 2, so casting a stored int maps straight onto them.
    /// </summary>
    public enum ItemEnvironmentStyle
    {
        Common = 0,
        Normal = 1,
        Underground = 2
    }

    public enum EnvironmentStyleChangeStatus
    {
        None,
        Changing,//变化中
        SquintView,//眯眼
        BossApear,//boss出现
        PerspectiveView,
        Complete//全部完成
    };

    public enum SkyUseSceneType
    {
        None,
        MainMenu,
        Ingame,
        All
    }

    public enum ParticleEffectsType
    {
        None,
        FullScreen,
        CharacterMount,
        ItemMount
    }

    public enum AttackPropType
    {
        None,
        Attack,
        Defend
    }

    /// <summary>
    /// Format strings whose {0} is filled with a texture name, as in
    /// string.Format(TEXTURE_SKY_PATH, name), for the background and foreground folders.
    /// </summary>
    public const string TEXTURE_SKY_PATH = "Texture/Sky/Background/{0}";
    public const string TEXTURE_SKYFOREGROUND_PATH = "Texture/Sky/Foreground/{0}";

    public const int SWITCHSCREEN_DISTANCE = 300;
    public const int COIN_NUM_TO_SWITCH_REWARD = 800;

    public const float CHANGE_ENVIRONMENT_REFRESH_FLAT_DISTANCE = 50;//切换环境距离
    public const float CHANGE_ENVIRONMENT_BEGIN_REFRESH_FLAT_DISTANCE = 30; 
    public const float CHANGE_ENVIRONMENT_REFRESH_TRANSFERGATE = 16;

    public const float REWARD_REFRESH_FLAT_DISTANCE = 28;

    public const float NORMAL_REFRESH_FLAT_DISTANCE = 40;
    public const float WEIGHT_CONTROL_ROADBOARD_DISTANCE200 = 200;
    public const float WEIGHT_CONTROL_ROADBOARD_DISTANCE100 = 100;
    public const float WEIGHT_CONTROL_ROADBOARD_DISTANCE50 = 50;
}
