// Stands in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture), UIAtlas, UIInput, UIProgressBar/UISlider, UIButton and EventDelegate.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width = 100;
	public int height = 100;
	public Color color = new Color(1f, 1f, 1f, 1f);

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;
}

// No art is shipped: every sprite name has blank sprite data.
public class UIAtlas
{
	public UISpriteData GetSprite(string name)
	{
		return string.IsNullOrEmpty(name) ? null : new UISpriteData { name = name };
	}
}

public class UISpriteData
{
	public string name;
	public int width;
	public int height;
}

public class UISprite : UIWidget
{
	public string spriteName;
	public UIAtlas atlas = new UIAtlas();
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIInput : MonoBehaviour
{
	public UILabel label;

	public string value
	{
		get { return label.text; }
		set { label.text = value; }
	}
}

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		// Clamps to 0..1 as NGUI does, but a set here notifies no onChange listeners, since this
		// stub keeps none.
		set { mValue = Math.Max(0f, Math.Min(1f, value)); }
	}
}

public class UISlider : UIProgressBar
{
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// NGUI's click message (a tap on the button's collider).
	void OnClick()
	{
		if (enabled) EventDelegate.Execute(onClick);
	}
}

public class EventDelegate
{
	public delegate void Callback();

	MonoBehaviour target;
	string methodName;
	Callback callback;

	public EventDelegate(Callback call)
	{
		callback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		if (callback != null) callback();
		else if (target != null)
			target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(target, null);
	}

	public static void Execute(List<EventDelegate> list)
	{
		// NGUI also drops one-shot delegates from the list after calling them; this stub has no
		// one-shot flag, so every entry stays.
		if (list != null) foreach (EventDelegate d in list.ToArray()) d.Execute();
	}
}
