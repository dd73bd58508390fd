/// <summary>
/// The week tasks' dialog (its own scripts are not part of this code): Open and Close.
/// </summary>
public class WeekTasksMgr : BaseDialog
{
}
