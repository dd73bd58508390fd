/*
 * Displays one gift item tile: the item's sprite, an "x"-prefixed amount such as "x3", and a
 * display name.
 */
using UnityEngine;

public class NewbeeItem : MonoBehaviour {

	public UISprite itemSprite;
	public UILabel amountLabel;
	public UILabel nameLabel;

	public void SetUp(Item item,int amount,string name)
	{
	    itemSprite.spriteName = item.Img;
		amountLabel.text = "x" + amount.ToString();
		nameLabel.text = name;
	}
}
