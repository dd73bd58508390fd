/*
 * Shows one reward item. At Start it looks up ItemId, sets the icon and name, fits the icon into a
 * 100-unit box that keeps its atlas aspect ratio, and shows Amount. Set the properties before
 * Start runs.
 */
using UnityEngine;

public class EverydayBonus : MonoBehaviour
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
            sprite.spriteName = item.Img;
            nameLabel.text = item.Name;

            UISpriteData uiSprData = sprite.atlas.GetSprite(item.Img);
            // A 200×100 atlas sprite gives a ratio of 2, so the widget becomes 100×50. A 50×100
            // sprite gives 0.5, so it becomes 50×100.
            float whRatio = (float)uiSprData.width / (float)uiSprData.height;
            if (whRatio > 1)
            {
                sprite.width = 100;
                sprite.height = (int)(100 / whRatio);
            }
            else
            {
                sprite.width = (int)(100 * whRatio);
                sprite.height = 100;
            }
        }
        numberLabel.text = amount.ToString();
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
