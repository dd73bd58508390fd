using UnityEngine;
	
/// <summary>
/// Shows or hides its own GameObject. The buttons call OpenButton and CloseButton.
/// </summary>
public class ShieldPlayButton : MonoBehaviour
{
	public ShieldPlayButton()
	{

	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

    public void OpenButton()
    {
        gameObject.SetActive(true);
    }

    public void CloseButton ()
    {
        gameObject.SetActive(false);
    }
}
