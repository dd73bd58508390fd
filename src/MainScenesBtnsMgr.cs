using UnityEngine;

/// <summary>
/// Main menu gift buttons: each shows only while its gift is still to be had.
/// </summary>
public class MainScenesBtnsMgr : SingletonDestroyable<MainScenesBtnsMgr>
{
	public GameObject newbeeGiftButton;
	public GameObject firstPayButton;

	public static MainScenesBtnsMgr Instance
	{
		get { return (MainScenesBtnsMgr)mInstance; }
	}

	void Start()
	{
		RefreshButtons();
	}

	public void RefreshButtons()
	{
		Player player = Player.Instance;
		newbeeGiftButton.SetActive(!player.HasReceivedNewbeeGift && !player.IsGetNewbeeGift_Free);
		firstPayButton.SetActive(!player.IsBuyFirstPayGift);
	}
}
