using UnityEngine;

/// <summary>
/// The shop screen's tap handling; GiftConfirmDialog turns it off while it is open.
/// </summary>
public class ShopManager : MonoBehaviour
{
	public Behaviour GetTapReconizer
	{
		get { return this; }
	}
}
