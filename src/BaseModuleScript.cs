/*
 * Base for screen modules. On Awake each module finds the MainSceneScript under
 * UIRoot/Camera/Panel, resets Time.timeScale to 1 and applies the panel scale. OpenModule forwards
 * requests to that script, and Open, Close and Refresh are empty hooks for subclasses.
 */
using UnityEngine;

public class BaseModuleScript : MonoBehaviour {

	protected MainSceneScript mainSceneScript;

	// Use this for initialization
	public virtual void Awake () {

		mainSceneScript = GameObject.Find("UIRoot/Camera/Panel").GetComponent<MainSceneScript>();
		Time.timeScale = 1f;


		// iPhoneX adapter
		transform.localScale = PanelAdaptionScript.GetLocalScale();


	}
	
	void Start () {

	}

	public virtual void Open()
	{
	}

	public virtual void Close()
	{
	}

	public void OpenModule(Module module, object param = null){
		mainSceneScript.OpenModule(module, param);
	}

    void OnEnable()
    {
    }

    public virtual void Refresh()
    {
    }
}
