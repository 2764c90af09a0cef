/// <summary>
/// Lists four appearance kinds, numbered 0 to 3 in declaration order.
/// </summary>
public enum AnimalAppearType
{
	Brick,
	Tree,
	Watting,
	Balloon
}
