/*
 * Plain mutable records for a player's items, cannons, stages, boss stages, tasks, mails and
 * friends, with public fields and no checks or behaviour. Unlike the protobuf messages, task and
 * mail times here are DateTime values.
 */
using System;

public class PlayerItem
{
	public int ItemId;
	public int Amount;
}

public class PlayerCannon
{
	public int CannonId;
	public int Level;
}

public class PlayerStage
{
	public int StageId;
	public int Star;
	public int Score;
	// 金币关卡已收集的金币
	public int Gold;
}

public class PlayerBossStage
{
	public int StageId;
	public int Star;
	public int Score;
}

public class PlayerTask
{
	public int TaskId;
	public int Progress;
	public bool IsComplete;
	public DateTime Time;
}

public class PlayerMail
{
	public long Id;
	public int ItemId;
	public int Amount;
	public DateTime Time;
	public int Type;
	public string FromPlayerId;
	public string Name;
}

public class PlayerFriend
{
	public string PlayerId;
	public string Name;
	public int CannonId;
	public int Score;
	public int Rank;
	public int Star;
	public int Stage;
}
