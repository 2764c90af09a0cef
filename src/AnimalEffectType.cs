/// <summary>
/// Min at 0 and Max at 3 enclose Sweat at 1 and Catch at 2.
/// </summary>
public enum AnimalEffectType
{
	Min,
	Sweat,
	Catch,
	Max
}
