/// <summary>
/// Fixed game numbers; at one life per liveCdTime of 300 seconds, refilling from 0 up to
/// maxLiveAmount of 30 takes 9000 seconds.
/// </summary>
public static class Constants
{
	// 每章关卡数
	public const int chapterStageNum = 15;
	// 恢复1点体力的秒数
	public const int liveCdTime = 300;
	// 体力上限
	public const int maxLiveAmount = 30;
	// 无限体力的秒数
	public const int unlimitCdTime = 1800;
}

public static class MessageDefine
{
	public const string BUY_AUTO_OPEN_GIFT_SUCCEED = "BUY_AUTO_OPEN_GIFT_SUCCEED";
	public const string BUY_FIRST_PAY_SUCCEED = "BUY_FIRST_PAY_SUCCEED";
	public const string BUY_GIFT_IN_SHOP_SUCCEED = "BUY_GIFT_IN_SHOP_SUCCEED";
	public const string BUY_NEW_BEE_GIFT_SUCCEED = "BUY_NEW_BEE_GIFT_SUCCEED";
}
