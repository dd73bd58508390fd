using UnityEngine;

/// <summary>
/// The chosen cannon's name, picture and level in the old role shop.
/// </summary>
public class ShopRoleInfo : MonoBehaviour
{
	public UILabel nameLabel;
	public UISprite cannonSprite;
	public UILabel levelLabel;

	public void Refresh(Cannon cannon)
	{
		nameLabel.text = cannon.Name;
		cannonSprite.spriteName = cannon.Img;
		PlayerCannon playerCannon = Player.Instance.GetPlayerCannon(cannon.Id);
		levelLabel.text = playerCannon == null ? "未拥有" : "Lv." + playerCannon.Level + "/" + cannon.MaxLevel;
	}
}
