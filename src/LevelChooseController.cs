using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level map. Dialogs register in the forbid table while open; a level can be chosen only while
/// the table is empty.
/// </summary>
public class LevelChooseController : MonoBehaviour
{
	private static Dictionary<string, int> forbitDic = new Dictionary<string, int>();

	public static void PutForbitDic(string key, int value)
	{
		forbitDic[key] = value;
	}

	public static void RemoveForbitDic(string key)
	{
		forbitDic.Remove(key);
	}

	/// <summary>
	/// A tap on a level button (stage id as text): opens the prepare panel for a reached level of the
	/// stage table and lets the tutorial take its next step.
	/// </summary>
	public void ChooseLevel(string stageIdText)
	{
		int stageId = int.Parse(stageIdText);
		if (forbitDic.Count > 0)
		{
			Debug.Log("level choosing is blocked while open: " + string.Join(", ", forbitDic.Keys));
			return;
		}
		if (stageId <= 10000 && stageId > Player.Instance.MaxStageId + 1)
		{
			Debug.Log("level " + stageId + " is not reached yet");
			return;
		}
		if (ResourcesMgr.Instance.GetStage(0, stageId) == null)
		{
			Debug.Log("level " + stageId + " is not in the stage table");
			return;
		}
		GameObject.Find("/UIRoot/Camera/LevelChooseMoudule/PreparePanel").GetComponent<PreparePanel>().SetUp(stageId);
		Messenger.Broadcast("CheckGuideStep");
	}
}
