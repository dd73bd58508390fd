/// <summary>
/// The "ret" of an HTTP answer.
/// </summary>
public enum ReturnStatus
{
	SUCC = 0,
	BUSY = 1,
	TOKEN_CANT_USE = 2,
	COOKIE_ILLEGAL = 3,
	COOKIE_TIMEOUT = 4
}
