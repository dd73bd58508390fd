/*
 * Shows one reward item at Start: the icon and name for ItemId, and "x " plus Amount. Items 40, 41
 * and 42 get a fixed 100×72 icon; others keep the sprite's current size. Set the properties before
 * Start runs.
 */
using UnityEngine;

public class StarBonus : MonoBehaviour
{
    private int itemId;
    private int amount;
    public UISprite sprite;
    public UILabel numberLabel;
    public UILabel nameLabel;

    // Use this for initialization
    void Start()
    {
        Item item = ResourcesMgr.Instance.GetItem(itemId);
        if (item != null)
        {
            Debugger.Log("itemId: " + item.Id + ", itemName: " + item.Name);
            sprite.spriteName = item.Img;
            nameLabel.text = item.Name;
            // 部分道具需要调整图片的大小
            if (item.Id == 40 || item.Id == 41 || item.Id == 42)
            {
                sprite.width = 100;
                sprite.height = 72;
            }
        }
        numberLabel.text = "x " + amount.ToString();
    }

    public int ItemId
    {
        get { return itemId; }
        set { itemId = value; }
    }

    public int Amount
    {
        get { return amount; }
        set { amount = value; }
    }
}
