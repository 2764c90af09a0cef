/// <summary>
/// The particle effects an item carries under its "Effect" child, one child per value, found by the
/// value's name; GeneralItem keeps them in a 12-slot array indexed by the value.
/// </summary>
public enum ItemEffectType
{
    Glod = 0,               // 金币
    Sliver = 1,             // 银币
    Copper = 2,             // 铜币
    EatFood = 3,            // 吃食物
    Tread = 4,              // 踩踏
    Collision = 5,          // 碰撞
    Aperture = 6,           // 光圈
    HT_Bomb = 7,            // 爆炸
    AnimalBrickDestory = 8, // 动物砖块破碎
    Prop = 9,               // 道具
    Chest = 10,             // 宝箱
    Missile = 11            // 导弹
}
