/// <summary>
/// Finds a cannon row by id in ResourcesMgr; returns null when none matches.
/// </summary>
public static class PlayerTool
{
	public static Cannon GetCannonById(int cannonId)
	{
		return ResourcesMgr.Instance.GetCannon(cannonId);
	}
}
