using System;

/// <summary>
/// A failed request: negative codes come from the socket layer, others are the server's "ret".
/// </summary>
public class ResponseException : Exception
{
	private int errorCode;

	public ResponseException(int errorCode, string message) : base(message)
	{
		this.errorCode = errorCode;
	}

	public int ErrorCode
	{
		get { return errorCode; }
	}
}
