/// <summary>
/// Four values in declared order: None is 0, then Start, Prepared and End up to 3.
/// </summary>
public enum State
{
    None,
    Start,
    Prepared,
    End
}
