using UnityEngine;

/// <summary>
/// Head button of one cannon in the old role shop: its picture, a lock while not owned, and a
/// mark while chosen. A tap (OnClick) chooses it.
/// </summary>
public class ShopRoleHeadCell : MonoBehaviour
{
	public UISprite headSprite;
	public GameObject lockObj;
	public GameObject choiceObj;

	private ShopRoleManager roleManager;
	private Cannon cannon;

	public void SetRoleManager(ShopRoleManager roleManager)
	{
		this.roleManager = roleManager;
	}

	public Cannon GetCannon()
	{
		return cannon;
	}

	public void Refresh(Cannon cannon)
	{
		this.cannon = cannon;
		Refresh();
	}

	public void Refresh()
	{
		headSprite.spriteName = "btn_cannon_" + cannon.Id;
		lockObj.SetActive(Player.Instance.GetPlayerCannon(cannon.Id) == null);
	}

	public void Choice()
	{
		choiceObj.SetActive(true);
	}

	public void Reset()
	{
		choiceObj.SetActive(false);
	}

	public void OnClick()
	{
		roleManager.RefreshRoleCell(this);
	}
}
