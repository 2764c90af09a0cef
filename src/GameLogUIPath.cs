/// <summary>
/// Nine UI paths with hex values 1 to 9, so 0 names none of them.
/// </summary>
public enum GameLogUIPath {
    MainMenu = 0x1,
    Traditional = 0x2,
    Endless = 0x3,
    NS = 0x4,
    Shop = 0x5,
    RolePetBuy = 0x6,
    RolePetUpgrade = 0x7,
    Relive = 0x8,
    Result = 0x9,
}
