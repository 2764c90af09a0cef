/*
 * Player base component that seeds a fixed set of named properties in Awake and connects change
 * callbacks to most of them. Setting EntityID to a nonzero value writes it into "UserID" and
 * registers this GameObject as the single account in EntityManager. The Coin, Diamond and Energy
 * callbacks also push the new value to the top bar when one exists. Initial values are read from
 * PropRecord and TaskManager when Awake runs.
 */
using Assets.Scripts.PlayerComponent._Util;
using Assets.Scripts.Record;

public class EntityBaseComponent : EntityComponent
{
    /// <summary>
    /// 玩家ID
    /// </summary>
    private uint entityID = 0;

    /// <summary>
    /// 玩家ID
    /// </summary>
    public uint EntityID
    {
        set
        {
            // The field is always stored, but a value of 0 skips both the property write and the
            // registration, so assigning 0 does not remove the player from EntityManager.
            entityID = value;
            //当值不等于0时,赋值到指定的属性，作为玩家是否登录
            if (entityID != 0)
            {
                // This write goes through the property container that the base Awake resolved, so
                // it needs that container to be in place already.
                this.SetValueT<uint>("UserID", entityID);
                EntityManager.Instance.CreatePlayer_SingeAccount(entityID, this.gameObject);
            }
        }
        get
        {
            return entityID;
        }
    }

    public override void Awake()
    {
        base.Awake();
        // Properties are added first so that each ConnectProperty below has an existing property
        // to attach to.
        AddPlayerBaseProperty(); //加载属性
        //连接属性
        ConnectProperty("UserID", OnUserIDChange);
        ConnectProperty("NickName", OnUserNameChange);
        ConnectProperty("Level", OnLevelChange);
        ConnectProperty("CurrentExp", OnCurrentExpChange);
        ConnectProperty("Avatar", OnAvatarChange);
        ConnectProperty("LastLoginTime", OnLastLoginTimeChange);
        ConnectProperty("Coin", OnCoinChange);
        ConnectProperty("Diamond", OnDiamondChange);
        ConnectProperty("Energy", OnEnergyChange);
    }

    void Update() { }

    /// <summary>
    ///加载玩家属性
    /// </summary>
    private void AddPlayerBaseProperty()
    {
        SetAddProperty("UserID", 0);
        SetAddProperty("NickName", PropRecord.GetString("NickName", string.Empty));
        SetAddProperty("Level", 0);
        SetAddProperty("CurrentExp", 0);
        SetAddProperty("Avatar", PropRecord.getPropCount("Avatar"));
        SetAddProperty("TaskID", TaskManager.Instance.GetTaskId());
        SetAddProperty("LastLoginTime", 0);
        SetAddProperty("Pet", PropRecord.getPropCount("Pet"));
        SetAddProperty("Coin", PropRecord.getPropCount("Coin"));
        SetAddProperty("Diamond", PropRecord.getPropCount("Diamond"));
        SetAddProperty("Energy", PropRecord.getPropCount("Energy"));
    }

    #region 连接属性
    private void OnUserIDChange(string property, object oldValue, object newValue)
    {
        // Each handler unboxes newValue with a direct cast, so the stored value must be boxed as
        // exactly that type; for example, a boxed int where uint is expected throws
        // InvalidCastException.
        uint userId = (uint)newValue;
        this.SetValueT<uint>("UserID", userId);
    }

    private void OnUserNameChange(string property, object oldValue, object newValue)
    {
        string userName = (string)newValue;
        this.SetValueT<string>("NickName", userName);
    }

    private void OnLevelChange(string property, object oldValue, object newValue)
    {
        int level = (int)newValue;
        this.SetValueT<int>("Level", level);
    }

    private void OnCurrentExpChange(string property, object oldValue, object newValue)
    {
        int exp = (int)newValue;
        this.SetValueT<int>("CurrentExp", exp);
    }

    private void OnAvatarChange(string property, object oldValue, object newValue)
    {
        int avatar = (int)newValue;
        this.SetValueT<int>(property, avatar);
    }

    private void OnTaskIDChange(string property, object oldValue, object newValue)
    {
        int taskId = (int)newValue;
        this.SetValueT<int>(property, taskId);
    }

    private void OnLastLoginTimeChange(string property, object oldValue, object newValue)
    {
        uint time = (uint)newValue;
        this.SetValueT<uint>(property, time);
    }

    private void OnCoinChange(string property, object oldValue, object newValue)
    {
        int time = (int)newValue;
        this.SetValueT<int>(property, time);
        // The top bar update is skipped when no TopBarPanel instance exists, while the property
        // itself still changes.
        if (TopBarPanel.Instance != null)
            TopBarPanel.Instance.UpdateCoin(time);
    }

    private void OnDiamondChange(string property, object oldValue, object newValue)
    {
        int time = (int)newValue;
        this.SetValueT<int>(property, time);
        if (TopBarPanel.Instance != null)
            TopBarPanel.Instance.UpdateDiamond(time);
    }

    private void OnEnergyChange(string property, object oldValue, object newValue)
    {
        int time = (int)newValue;
        this.SetValueT<int>(property, time);
        if (TopBarPanel.Instance != null)
            TopBarPanel.Instance.UpdateEnergy(time);
    }
    #endregion
}
