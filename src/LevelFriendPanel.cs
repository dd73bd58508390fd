using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelFriendPanel : MonoBehaviour {
	public CellMgr cellMgr;
	private List<object> objList = new List<object>();

	// Use this for initialization
	void  Start () {
	}

	// Whether the player is on the page the server sent.
	private bool CheckHaveMe(IList friends){
		foreach(object obj in friends) {
			if(((Dictionary<string, object>)obj)["playerId"].ToString() == Player.Instance.PlayerId){
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Asks for the first page of ten friends for the level open in PreparePanel, then fills
	/// objList in server order.
	/// </summary>
	public void RequestFriends() {
		Map<string, object> _params = new Map<string, object>();
		_params.Add("stageId", PreparePanel.CurOpenLevel);
		_params.Add("page", 1);
		_params.Add("pageSize", 10);
			objList.Clear();
			gameObject.SetActive(true);
			CommandExecutor.Execute(CommandConstants.QUERYLEVELFRIENDS, _params
						, (int cmdOrder) =>
				{
					cellMgr.scrollView.SetDragAmount(0, 0, false);
					Dictionary<string, object> data = CommandExecutor.GetExecuteSuccData(CommandConstants.QUERYLEVELFRIENDS, cmdOrder);
					IList friends = (IList)data["friends"];
					// Rank is the position in the returned list, starting at 1, not a value sent
					// by the server.
					int rank = 1;
					foreach(object obj in friends){
						Dictionary<string, object> f = (Dictionary<string, object>)obj;

						PlayerFriend playerFriend = new PlayerFriend();

						playerFriend.Name = f["name"].ToString();
						playerFriend.PlayerId = f["playerId"].ToString();
						playerFriend.CannonId = int.Parse(f["curCannonId"].ToString());
						playerFriend.Score = int.Parse(f["score"].ToString());
						playerFriend.Rank = rank;
						rank ++;

						// Once rank reaches 10 (the ninth entry) and the player is not on the page,
						// that entry is overwritten with the player's own data and score.
						if(rank == 10 && CheckHaveMe(friends) == false) {
							playerFriend.Name = Player.Instance.Name;
							playerFriend.PlayerId = Player.Instance.Id;
							playerFriend.CannonId = Player.Instance.CurCannonId;
							int score = 0;
							// Ids above 10000 are looked up as boss stages, the rest as normal
							// stages; a level the player has not played has no record (score 0).
							if(PreparePanel.CurOpenLevel >10000) {
								PlayerBossStage bossStage = Player.Instance.GetPlayerBossStage(PreparePanel.CurOpenLevel);
								score = bossStage == null ? 0 : bossStage.Score;
							}else{
								PlayerStage stage = Player.Instance.GetPlayerStage(PreparePanel.CurOpenLevel);
								score = stage == null ? 0 : stage.Score;
							}

							playerFriend.Score = score;
						}
						
						objList.Add(playerFriend);
					}

					RefreshList();
				}
				, (int cmdOrder) =>
				{
				}
				, (int cmdOrder) =>
				{
				}
			);
			// Refreshes with the cleared list at once, so the board is empty until the reply
			// arrives.
			RefreshList();
	}

	public void OnFirst() {
		cellMgr.scrollView.SetDragAmount(0, 0, false);
	}

	public void OnMe() {
		float x = 0.5f;
		foreach(object obj in objList) {
			PlayerFriend f = (PlayerFriend)obj;
			if(f.PlayerId == Player.Instance.PlayerId){
				// Scroll fraction from rank; for rank 5 of 10 rows, x = 4 / 10 = 0.4. Without the
				// player it stays 0.5.
				x = (float)(f.Rank - 1) / (float)objList.Count;
			}
		}
		cellMgr.scrollView.SetDragAmount(x, 0, false);
	}

	public void RefreshList() {
		cellMgr.Refresh(objList);
	}

	// Update is called once per frame
	void Update () {
	}

}
