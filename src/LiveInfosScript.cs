/*
 * Shows the player's lives and the time until the next one, or an unlimited-lives countdown. Start
 * caches the life sprites, ends an expired unlimited period and starts Countdown, which reruns
 * itself every second. Each pass draws the unlimited timer, or calls UpdateLives when the count
 * changed or is below the maximum. UpdateLives credits lives earned since LiveUpdateTime, saves
 * them and draws the regeneration timer.
 */
using UnityEngine;
using System.Collections;
using System;

public class LiveInfosScript : MonoBehaviour {
	public UILabel amountLabel;
	public GameObject liveMgr;
	private UISprite[] lives;
	public UILabel timeLabel;
	public ParticleSystem liveParticle;

	private string time;
	float offsetX;
	float offsetY;

	int liveAmount;

	// Use this for initialization
	void  Start () {
		lives = liveMgr.GetComponentsInChildren<UISprite>();
		offsetX = liveParticle.transform.localPosition.x - lives[0].transform.localPosition.x;
		offsetY = liveParticle.transform.localPosition.y - lives[0].transform.localPosition.y;
		StartCoroutine("Countdown");
		// Unlimited lives whose period has ended are switched off and saved when this screen starts.
		if ((DateTime.Now - Player.Instance.RegisterTime).TotalSeconds >= Constants.unlimitCdTime) {
			Player.Instance.IsUnlimitLive = false;
			Player.Instance.SaveData();
		}
		Refresh();
	}

	//倒计时
	IEnumerator Countdown () {
		if(Player.Instance.IsUnlimitLive == true){
			TimeSpan span = DateTime.Now - Player.Instance.RegisterTime;
			int currentUnlimitSeconds = (int)span.TotalSeconds;
			if(currentUnlimitSeconds < Constants.unlimitCdTime) {
				amountLabel.text = "无限";
				timeLabel.gameObject.SetActive(true);
				// This shows the remaining time as m:ss, rounded down. For example, if
				// unlimitCdTime were 3600 with 125 s elapsed, seconds = 59 - 5 = 54, and 3475 s
				// left is not a whole minute, so minutes = 57, giving 57:54.
				int seconds = 59 - currentUnlimitSeconds % 60;
				int mintues = (Constants.unlimitCdTime - currentUnlimitSeconds) % 60  != 0 ?  (Constants.unlimitCdTime - currentUnlimitSeconds) / 60 :  (Constants.unlimitCdTime - currentUnlimitSeconds) / 60 -1;
				timeLabel.text = mintues +":"+ (seconds >= 10 ?  seconds + string.Empty  : "0" + seconds);
			}else{
				Player.Instance.IsUnlimitLive = false;
				// Redraws the count once unlimited lives end.
				Refresh();
			}
		}else{
			// While lives are below the maximum this runs every second, which keeps the
			// regeneration timer moving.
			if(liveAmount != Player.Instance.Live || liveAmount < Constants.maxLiveAmount){
				Refresh();
				liveAmount = Player.Instance.Live;
			}
		}
		// The particle restarts only when it is stopped or paused and the last recorded count is
		// above zero.
		if((liveParticle.isPaused || liveParticle.isStopped) ){
			if(liveAmount > 0){
				liveParticle.Play();
			}
		}
		yield return new WaitForSeconds(1);
		StartCoroutine("Countdown");
	}

	public void Refresh() {
			UpdateLives();
	}

	public UISprite GetLiveSprite() {
		return lives[0];
	}

	public void StartCountdown() {
			StartCoroutine("Countdown");
	}

	private void UpdateLives() {
		Player player = Player.Instance;
		int playerLive = Player.Instance.Live;
		amountLabel.text = playerLive + string.Empty;
		if(playerLive < Constants.maxLiveAmount){
			timeLabel.gameObject.SetActive(true);
			TimeSpan span = (DateTime.Now - player.LiveUpdateTime);
			int totalSeconds = (int)span.TotalSeconds;
			// This counts whole regeneration periods elapsed. For example, with liveCdTime 600 and
			// 1500 s elapsed, 2 lives are added, or only the shortfall if that would pass the
			// maximum. LiveUpdateTime then restarts from now.
			int cdAdd = totalSeconds / Constants.liveCdTime;
			if(cdAdd > 0){
				int curLive = playerLive;
				curLive += cdAdd;
				if(curLive >= Constants.maxLiveAmount){
					amountLabel.text = Constants.maxLiveAmount + string.Empty;
					player.AddLive(Constants.maxLiveAmount - playerLive);
					timeLabel.gameObject.SetActive(false);
				}else{
					player.AddLive(cdAdd);
				}
				player.LiveUpdateTime = DateTime.Now;
				player.GetPlayerDao().SaveData(player);
			}
			if(player.Live < Constants.maxLiveAmount){
				// This still uses the elapsed time from before any reset above. With the same
				// numbers, 300 s into a period gives 10 - 5 - 1 = 4 minutes and 59 seconds, so
				// "4:59  +1" is shown. The label is rewritten only when that text changes.
				int liveSecond = totalSeconds % Constants.liveCdTime;
				int _seconds = 59 - liveSecond % 60;
					
				string newTime = (Constants.liveCdTime / 60 - liveSecond / 60 - 1) +":"+ (_seconds >= 10 ?  _seconds + string.Empty  : "0" + _seconds);
				if(!newTime.Equals(time)) {
					timeLabel.text = newTime + "  +1";
					time = newTime;
				}
				timeLabel.gameObject.SetActive(true);
			}
		}else{
			timeLabel.gameObject.SetActive(false);
		}
	}
}
