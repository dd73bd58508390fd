// Item kinds as the data tables give them (goods.xml item-type, items.xml item-type).
public enum ItemType
{
	Gold = 1,
	Diamond = 2,
	Live = 3,
	Cannon = 4,
	CannonLevelUp = 5,
	Skill = 6,
	LiveItem = 7,
	ItemGift = 8,
	SpecialItemGift = 9
}

// How a goods is paid (goods.xml payment-type); Cash goes through the platform's billing.
public enum PaymentType
{
	Cash = 1,
	Diamond = 2,
	Gold = 3
}

public enum DataEyePayType
{
	CNY,
	Diamond,
	Gold
}

public enum DataEyeEvent
{
	BuyDiamondOrGold,
	BuyLives,
	BuyValueBundle
}

namespace UserData
{
	// Cannon skill ids: the keys of a cannon level's skill values (cannons.xml skill-power id).
	public enum Skill
	{
		SCOREPOWER = 1,
		CRITICAL_SCORE = 2,
		MAX_ROCKET = 3,
		FROZEN_TIME = 4,
		SNIPER = 5
	}
}

// The same skill ids as UserData.Skill, by the bullet's effect.
public enum BulletFunction
{
	WEAK = 1,
	CRITICAL = 2,
	CHAINED = 3,
	GOLDTIME = 4,
	FEE = 5
}

public enum FriendMode
{
	SportFriend,
	PlayerFriend
}

public enum Module
{
	Main
}
