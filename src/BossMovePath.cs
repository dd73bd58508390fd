using UnityEngine;

/// <summary>
/// The boss walks its path on the main map once the scene starts; callbacks added with
/// AddOnFinished run when it arrives (at once if it already has).
/// </summary>
public class BossMovePath : MonoBehaviour
{
	public Vector3 endPosition;
	public float moveTime = 2f;

	private bool finished;
	private EventDelegate.Callback onFinished;

	void Start()
	{
		TweenUtil.AddTweenPosition(gameObject, transform.localPosition, endPosition, moveTime, Finish);
	}

	private void Finish()
	{
		finished = true;
		EventDelegate.Callback callbacks = onFinished;
		onFinished = null;
		if (callbacks != null)
		{
			callbacks();
		}
	}

	public void AddOnFinished(EventDelegate.Callback callback)
	{
		if (finished)
		{
			callback();
		}
		else
		{
			onFinished += callback;
		}
	}
}
