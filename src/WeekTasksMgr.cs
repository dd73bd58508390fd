/// <summary>
/// The week tasks' dialog (its own scripts are not part of this code): Open and Close.
/// </summary>
public class WeekTasksMgr : BaseDialog
{
	// Closed during the tutorial's step 5, the guide goes on to step 6 (the week-task tip).
	public void Close()
	{
		base.Close();
		if (Player.Instance.GuideStep == 5)
		{
			Player.Instance.GuideStep = 6;
			Messenger.Broadcast("CheckGuideStep");
		}
	}
}
