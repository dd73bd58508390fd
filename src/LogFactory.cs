using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Appends one line per event to the log file that LogUploader sends:
/// time|playerId|event|id|value.
/// </summary>
public static class LogFactory
{
	private static readonly object locker = new object();

	public static string logPath
	{
		get { return Application.persistentDataPath + "/log.txt"; }
	}

	public static void LogBuyGoods(int goodsId, int amount)
	{
		Write("buyGoods", goodsId, amount);
	}

	public static void LogUpgradeCannon(int cannonId, int level)
	{
		Write("upgradeCannon", cannonId, level);
	}

	private static void Write(string eventName, int id, int value)
	{
		lock (locker)
		{
			File.AppendAllText(logPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "|" + Player.Instance.Id + "|" + eventName + "|" + id + "|" + value + "\n");
		}
	}
}
