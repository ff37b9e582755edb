/// <summary>
/// Three values in declared order: NOUPGRADE is 0, UPGRADE is 1 and MAXGRADE is 2.
/// </summary>
public enum GradeType
{
    NOUPGRADE,
    UPGRADE,
    MAXGRADE
}
