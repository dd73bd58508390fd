using UnityEngine;

/// <summary>
/// The main scene's shared panels, found again by Init each time the scene starts.
/// </summary>
public class UIManager
{
	public static readonly UIManager Instance = new UIManager();

	public GoldShop goldShop;
	public LiveInfosScript liveInfosScript;
	public DiamondInfosScript diamondInfosScript;
	public GoldInfosScript goldInfosScript;

	public void Init()
	{
		Transform panel = GameObject.Find("/UIRoot/Camera/Panel").transform;
		goldShop = panel.Find("CenterAnchor/Shop/GoldShop").GetComponent<GoldShop>();
		liveInfosScript = panel.Find("TLAnchor/LiveInfos").GetComponent<LiveInfosScript>();
		diamondInfosScript = panel.Find("TopAnchor/DiamondInfo").GetComponent<DiamondInfosScript>();
		goldInfosScript = panel.Find("TRAnchor/GoldInfos").GetComponent<GoldInfosScript>();
	}
}
