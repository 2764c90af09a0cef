/// <summary>
/// Min at 0 and Max at 7 enclose the six animals, valued 1 to 6.
/// </summary>
public enum AnimalType
{
	Min,
	Monkey,
	Ribbit,
	Duck,
	Mouse,
	Pig,
	Palmcivet,
	Max
}
