/// <summary>
/// An enum with a single member, B_L, fixed at 1034.
/// </summary>
public enum Eu_DebrisBox
{
    B_L = 1034
}
