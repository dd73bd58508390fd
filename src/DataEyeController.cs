/*
 * Turns purchases and events into single log lines through Debugger.Log, each tagged with
 * DCAgent's user id.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Purchases and events for the DataEye analytics, written to the log with the SDK's user id.
/// </summary>
public class DataEyeController
{
	public static readonly DataEyeController Instance = new DataEyeController();

	public void BuyItem(Goods goods, int amount, int price, DataEyePayType payType, string levelName)
	{
		// The Goods overload passes the goods' Id as text and its Name, and keeps the other
		// arguments unchanged.
		BuyItem(goods.Id.ToString(), goods.Name, amount, price, payType, levelName);
	}

	public void BuyItem(string itemId, string itemName, int amount, int price, DataEyePayType payType, string levelName)
	{
		Debugger.Log("DataEye " + DCAgent.getUID() + " buy " + itemId + " " + itemName + " x" + amount + " for " + price + " " + payType + " " + levelName);
	}

	public void OnEvent(DataEyeEvent dataEyeEvent, Dictionary<string, string> data)
	{
		string text = string.Empty;
		// Pairs come out in the dictionary's order, so {a: 1, b: 2} gives " a=1 b=2", and an empty
		// dictionary adds nothing.
		foreach (KeyValuePair<string, string> pair in data)
		{
			text += " " + pair.Key + "=" + pair.Value;
		}
		Debugger.Log("DataEye event " + dataEyeEvent + text);
	}
}
