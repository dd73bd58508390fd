/*
 * Forwards a button press to the PlatformLogin component on the root PlatformLogin object, which
 * Start looks up once by path.
 */
using UnityEngine;

public class PlatformButton : MonoBehaviour {
	private GameObject platformLoginObj;
	// Use this for initialization
	void Start () {
		platformLoginObj = GameObject.Find("/PlatformLogin");
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Login(){
		platformLoginObj.GetComponent<PlatformLogin>().Login();
	}
	
}
