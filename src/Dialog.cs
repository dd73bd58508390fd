using UnityEngine;

/// <summary>
/// Message dialog: Body/Label holds the text; Open shows the OK and Cancel buttons, OpenSingle the
/// OK button alone. A tap on a button (OnOk, OnCancel) closes the dialog and runs its callback.
/// </summary>
public class Dialog : BaseDialog
{
	public delegate void DialogCallback();

	private DialogCallback okCallback;
	private DialogCallback cancelCallback;

	public void Open(string msg, DialogCallback ok)
	{
		Show(msg, ok, null, true);
	}

	public void Open(string msg, DialogCallback ok, DialogCallback cancel)
	{
		Show(msg, ok, cancel, true);
	}

	public void Open(ResponseException e, DialogCallback ok, DialogCallback cancel)
	{
		Show(e.Message, ok, cancel, true);
	}

	public void OpenSingle(string msg, DialogCallback ok)
	{
		Show(msg, ok, null, false);
	}

	public void OpenSingle(ResponseException e)
	{
		Show(e.Message, null, null, false);
	}

	private void Show(string msg, DialogCallback ok, DialogCallback cancel, bool withCancel)
	{
		okCallback = ok;
		cancelCallback = cancel;
		transform.Find("Body/Label").GetComponent<UILabel>().text = msg;
		transform.Find("Body/CancelButton").gameObject.SetActive(withCancel);
		base.Open();
		Debug.Log("[dialog] " + msg);
	}

	public void OnOk()
	{
		Answer(okCallback);
	}

	public void OnCancel()
	{
		Answer(cancelCallback);
	}

	private void Answer(DialogCallback callback)
	{
		Close();
		okCallback = null;
		cancelCallback = null;
		if (callback != null)
		{
			callback();
		}
	}
}
