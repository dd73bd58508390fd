using UnityEngine;

/// <summary>
/// The tutorial's mask over the screen (/UIRoot/GuidePanel/MaskCamera) with a hole (its child Hole)
/// where the player is to tap.
/// </summary>
public static class MaskCamera
{
	private static bool active;

	public static bool IsActive()
	{
		return active;
	}

	public static void ShowMaskAt(Vector3 localPosition)
	{
		Show(true).transform.Find("Hole").localPosition = localPosition;
	}

	public static void DisMask()
	{
		Show(false);
	}

	private static GameObject Show(bool on)
	{
		active = on;
		GameObject mask = GameObject.Find("/UIRoot/GuidePanel/MaskCamera");
		mask.SetActive(on);
		return mask;
	}
}
