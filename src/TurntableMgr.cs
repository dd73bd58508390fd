using UnityEngine;

/// <summary>
/// The lucky turntable's dialog (its own scripts are not part of this code).
/// </summary>
public class TurntableMgr : BaseDialog
{
	/// <summary>
	/// Whether the player has a free draw; told to the main menu's red point too.
	/// </summary>
	public bool IsFree()
	{
		bool free = Player.Instance.IsFreeLottery;
		DynamicButtonMgr.Instance.IsTurntableFree = free;
		return free;
	}
}
