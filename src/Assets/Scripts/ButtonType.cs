/// <summary>
/// An enum with one member, None, whose value is zero.
/// </summary>
public enum ButtonType
{
    None
}
