using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Star rewards: the rows of the star table come in order, each claimable once the player's stars
/// reach its amount. The last claimed row is kept in PlayerPrefs.
/// </summary>
public class StarsBonusMgr : BaseDialog
{
	private static List<Star> stars;
	public UILabel starLabel;

	/// <summary>
	/// Shows the stars against the next reward and tells the main menu whether it can be claimed.
	/// </summary>
	public void SetUp()
	{
		Star next = NextReward();
		int total = Player.Instance.GetTotalStar();
		DynamicButtonMgr.Instance.IsStarsEnough = next != null && total >= next.Amount;
		starLabel.text = next == null ? total.ToString() : total + "/" + next.Amount;
	}

	private Star NextReward()
	{
		if (stars == null)
		{
			stars = XmlUtil.LoadStarList();
		}
		string claimed = PlayerPrefs.GetString("StarsBonus");
		int lastId = claimed == string.Empty ? 0 : int.Parse(claimed);
		return stars.Find(star => star.Id > lastId);
	}
}
