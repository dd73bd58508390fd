using UnityEngine;

/// <summary>
/// Warning dialog of the main scene: shows in Body/Label each text sent with "WarnDialogOpen".
/// The object stays on (MainSceneScript turns it on); Body is what shows and hides.
/// </summary>
public class WarnDialog : MonoBehaviour
{
	void Awake()
	{
		Messenger<string>.AddListener("WarnDialogOpen", Open);
		Close();
	}

	void OnDestroy()
	{
		Messenger<string>.RemoveListener("WarnDialogOpen", Open);
	}

	public void Open(string text)
	{
		transform.Find("Body/Label").GetComponent<UILabel>().text = text;
		transform.Find("Body").gameObject.SetActive(true);
		Debug.Log("[warn] " + text);
	}

	public void Close()
	{
		transform.Find("Body").gameObject.SetActive(false);
	}
}
