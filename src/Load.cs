using UnityEngine;

/// <summary>
/// Loading indicator: Open shows Body after the given delay (so quick work shows nothing), Close
/// hides it. The object itself stays active so the delayed call can run.
/// </summary>
public class Load : MonoBehaviour
{
	void Awake()
	{
		Close();
	}

	public void Open(int delaySeconds)
	{
		CancelInvoke("Show");
		if (delaySeconds > 0)
		{
			Invoke("Show", delaySeconds);
		}
		else
		{
			Show();
		}
	}

	private void Show()
	{
		transform.Find("Body").gameObject.SetActive(true);
	}

	public void Close()
	{
		CancelInvoke("Show");
		transform.Find("Body").gameObject.SetActive(false);
	}
}
