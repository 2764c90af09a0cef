/// <summary>
/// Pet table valueType: 1 a whole number >= 1, 2 a fraction in (0,1), 3 a fraction in [0,1].
/// </summary>
public enum PetValueType
{
    Fixed = 1
}
