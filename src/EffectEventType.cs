/// <summary>
/// Event ids of EffectEventManager, named by their number (see the list in EffectEventManager):
/// 1 invincible meter, 2 invincible duration, 3 fly meter, 4 fly duration, 5 sprint meter,
/// 6 sprint duration, 7 speed up, 8 speed down, 9 once protect, 10 coin promote, 11/12 auto
/// collect all meter/duration, 13/14 auto collect target meter/duration, 15/16 mask not target
/// meter/duration, 17 fixed miss, 18 reset speed, 19 giant, 20 floating plate meter, 21 dead after
/// prop, 22/23 clear obstacle meter/duration, 24 floating plate duration, 25 relive by pet,
/// 26 time protect, 27 and 28 have no handler.
/// </summary>
public static class EffectEventType
{
    public const int One = 1;
    public const int Two = 2;
    public const int Four = 4;
    public const int Nine = 9;
    public const int Ten = 10;
    public const int Twelve = 12;
    public const int Thirteen = 13;
    public const int TwentySix = 26;
    public const int TwentyEight = 28;
}
