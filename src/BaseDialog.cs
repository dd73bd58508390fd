using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the game's dialogs: Open shows the dialog with its body at the place it had when Body
/// was set, Close hides it; the open dialogs are kept in one list.
/// </summary>
public class BaseDialog : MonoBehaviour
{
	private static List<BaseDialog> openDialogs = new List<BaseDialog>();

	private GameObject body;
	protected Vector3 initBodyPosition;

	public GameObject CloseButton { get; set; }

	public GameObject Body
	{
		get { return body; }
		set
		{
			body = value;
			if (body != null)
			{
				initBodyPosition = body.transform.localPosition;
			}
		}
	}

	public void Open()
	{
		gameObject.SetActive(true);
		if (Body != null)
		{
			Body.transform.localPosition = initBodyPosition;
		}
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Moves the body from 'from' past 'to' by 'bounce' in time1, then back to 'to' in time2; the
	/// close button shows when the body has landed.
	/// </summary>
	public void BodyShow(Vector3 from, Vector3 to, Vector3 bounce, float time1, float time2)
	{
		Vector3 past = to + bounce * -1f;
		if (CloseButton != null)
		{
			CloseButton.SetActive(false);
		}
		TweenUtil.AddTweenPosition(Body, from, past, time1, delegate() {
			TweenUtil.AddTweenPosition(Body, past, to, time2, delegate() {
				if (CloseButton != null)
				{
					CloseButton.SetActive(true);
				}
			});
		});
	}

	public void PutToBaseDialogMgr()
	{
		if (!openDialogs.Contains(this))
		{
			openDialogs.Add(this);
		}
	}

	public void RemoveFromBaseDialogMgr()
	{
		openDialogs.Remove(this);
	}
}
