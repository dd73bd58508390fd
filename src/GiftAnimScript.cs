/*
 * Wobbles a gift icon while Player.Instance.taskCount is non-zero. Update acts on its first frame
 * and whenever needRefreshReward is set, and it clears that flag. A zero count stops the loop and
 * resets the scale; otherwise Change1 starts it. The three Change steps chain through iTween
 * oncomplete callbacks at 0.35 s each. Only Change3 checks isLooping, so a stop takes effect when
 * the chain reaches it.
 */
using UnityEngine;
using System.Collections;

public class GiftAnimScript : MonoBehaviour {
	private bool isInited = false;
	private bool isLooping = true;

	// Use this for initialization
	void  Start () {
	}

	void Change1() {
		Hashtable hashtable = new Hashtable();
		hashtable.Add("scale", new Vector3(1.05f, 0.95f, 0));
		hashtable.Add("easetype", "linear");
		hashtable.Add("time", 0.35f);
		hashtable.Add("oncomplete", "Change2");
		
		iTween.ScaleTo(gameObject, hashtable);
	}

	void Change2() {
		Hashtable hashtable = new Hashtable();
		hashtable.Add("scale", new Vector3(1f, 1f, 0));
		hashtable.Add("easetype", "linear");
		hashtable.Add("time", 0.35f);
		hashtable.Add("oncomplete", "Change3");
		
		iTween.ScaleTo(gameObject, hashtable);
	}

	void Change3() {
		if(!isLooping) return;
		Hashtable hashtable = new Hashtable();
		hashtable.Add("scale", new Vector3(0.95f, 1.05f, 0));
		hashtable.Add("easetype", "linear");
		hashtable.Add("time", 0.35f);
		hashtable.Add("oncomplete", "Change1");
		
		iTween.ScaleTo(gameObject, hashtable);
	}

	private void Stop() {
		isLooping = false;
	}

	// Update is called once per frame
	void  Update () {
		if(isInited == false || Player.Instance.needRefreshReward){
			Player.Instance.needRefreshReward = false;
			if(Player.Instance.taskCount == 0) {
				Stop();
				gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			}else{
				isLooping = true;
				Change1();
			}

			isInited = true;
		}
	}

}
