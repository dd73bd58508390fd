using UnityEngine;

/// <summary>
/// Scale for the panels on screens taller than 2:1 (notched phones), so they fit the width.
/// </summary>
public static class PanelAdaptionScript
{
	public static Vector3 GetLocalScale()
	{
		float ratio = (float)Screen.height / Screen.width;
		float scale = ratio > 2f ? 2f / ratio : 1f;
		return new Vector3(scale, scale, 1f);
	}
}
