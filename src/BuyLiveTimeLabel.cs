/*
 * Counts down on a label the time until lives are full, and grants lives that have regenerated
 * since player.LiveUpdateTime. Refresh restarts the coroutine, which on each pass adds whole
 * cooldown periods' worth of lives, saves, and refreshes the BuyLiveDialog. It then waits one
 * second and starts itself again, until lives reach the maximum.
 */
using UnityEngine;
using System.Collections;

public class BuyLiveTimeLabel : MonoBehaviour {
	private UILabel timeLabel;
	private BuyLiveDialog buyLiveDialog;
	private bool isInit;

	// Use this for initialization
	void Start () {
		if(!isInit){
			timeLabel = this.gameObject.GetComponent<UILabel>();
			buyLiveDialog = GameObject.Find ("/UIRoot/Camera/Panel/CenterAnchor/Shop/BuyLiveDialog").GetComponent<BuyLiveDialog>();
			isInit = true;
		} 
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Refresh(){
		if(!isInit){
			this.Start();
		}

		if(Player.Instance.Live < Constants.maxLiveAmount) {
			// Stopping first keeps only one countdown running when Refresh is called repeatedly;
			// stopping by name matches the coroutines started by name.
			StopCoroutine("RefreshBuyLiveTimeLabel");
			StartCoroutine("RefreshBuyLiveTimeLabel");
		}
	}

	private IEnumerator RefreshBuyLiveTimeLabel() {
		var player = Player.Instance;
		if(player.Live < Constants.maxLiveAmount) {
			var span = System.DateTime.Now - player.LiveUpdateTime;
			int totalMinutes = (int)span.TotalMinutes;
			// liveCdTime is in seconds and is converted to whole minutes; for example, 1800 gives
			// 30, so 95 elapsed minutes add 3 lives.
			int addLive = totalMinutes / (Constants.liveCdTime/60);
			if(addLive > 0) {
				if(player.Live + addLive > Constants.maxLiveAmount) {
					player.AddLive(Constants.maxLiveAmount - player.Live);
				} else {
					player.AddLive(addLive);
				}
				// Advancing the clock by the periods used, rather than setting it to now, keeps
				// the leftover time; in the example it moves 90 minutes and 5 still count toward
				// the next life.
				player.LiveUpdateTime = player.LiveUpdateTime.AddMinutes(addLive*(Constants.liveCdTime/60));
				player.GetPlayerDao().SaveData(player);
				buyLiveDialog.Refresh();
			}

			if(player.Live < Constants.maxLiveAmount){
				span = System.DateTime.Now - player.LiveUpdateTime;
				int totalSeconds = (int)span.TotalSeconds;
				int liveDetal = Constants.maxLiveAmount - player.Live;
				// Time to full is the missing lives times the cooldown, minus the time already
				// elapsed; for example, 2 missing at 1800s with 300s elapsed gives 3300s, shown as
				// "00:55:00".
				int timeDetal = liveDetal * Constants.liveCdTime - totalSeconds;
				int hours = timeDetal / 3600;
	            int minutes = (timeDetal - hours * 3600) / 60;
	            int seconds = timeDetal - hours * 3600 - minutes * 60;
				timeLabel.text = string.Format("{0:00}",hours)+":"+string.Format("{0:00}",minutes)+":"+string.Format("{0:00}",seconds);
			} else {
				buyLiveDialog.Refresh();
			}

			yield return new WaitForSeconds(1.0f);
			StartCoroutine("RefreshBuyLiveTimeLabel");
		} else {
			buyLiveDialog.Refresh();
			// At full lives the clock restarts from now, so a later count starts from this moment.
			player.LiveUpdateTime = System.DateTime.Now;
			StopCoroutine("RefreshBuyLiveTimeLabel");
		}
	}
}
