/// <summary>
/// Item ids the settlement looks for among the props used in a run. RUYI doubles the silver paid.
/// </summary>
public enum GameCenterItemType
{
    RUYI = 2002
}
