/*
 * Two NGUI cell components for a shop bag view. ShopBagCell shows one PlayerItem's sprite, name
 * and amount, and ShopBagCellInfo shows an item's description at a given position. Both find their
 * child widgets by name on first use, so Refresh or Clean may be called before Unity runs Start.
 */
using UnityEngine;

public class ShopBagCell : MonoBehaviour
{

    UISprite itemSprite;
    UILabel nameLabel;
    UILabel countLabel;

    private bool isInited = false;

    private Item item;

    public ShopBagCell()
    {

    }

    void Start()
    {
        if (!isInited)
        {
            itemSprite = transform.Find("ItemSprite").GetComponent<UISprite>();
            nameLabel = transform.Find("NameLabel").GetComponent<UILabel>();
            countLabel = transform.Find("Label").GetComponent<UILabel>();
            isInited = true;
        }

    }
    void Update()
    {

    }

    /// <summary>
    /// Looks the item up in ResourcesMgr by ItemId and sets the texts first. If the atlas has no
    /// sprite named item.Img, it returns before resizing and before reactivating the widgets, so a
    /// cell hidden by Clean stays hidden.
    /// </summary>
    public void Refresh(PlayerItem playerItem)
    {
        if (!isInited)
        {
            Start();
        }
        Item item = ResourcesMgr.Instance.GetItem(playerItem.ItemId);
        this.item = item;
        itemSprite.spriteName = item.Img;
        nameLabel.text = item.Name;
        countLabel.text = playerItem.Amount.ToString();

        UISpriteData sprite = itemSprite.atlas.GetSprite(item.Img);
        if (sprite == null)
        {
            return;
        }
        itemSprite.width = sprite.width;
        itemSprite.height = sprite.height;

        itemSprite.gameObject.SetActive(true);
        nameLabel.gameObject.SetActive(true);
        countLabel.gameObject.SetActive(true);
    }

    public void Click()
    {
    }

    /// <summary>
    /// Hides the three widgets but keeps the stored item, so GetItem still returns the last
    /// refreshed item.
    /// </summary>
    public void Clean()
    {
        if (!isInited)
        {
            Start();
        }
        itemSprite.gameObject.SetActive(false);
        nameLabel.gameObject.SetActive(false);
        countLabel.gameObject.SetActive(false);
    }

    public Item GetItem()
    {
        return item;
    }
}


public class ShopBagCellInfo : MonoBehaviour
{

    UILabel descriptionLabel;

    private bool isInited = false;

    public ShopBagCellInfo()
    {

    }

    void Start()
    {
        if (!isInited)
        {
            descriptionLabel = transform.Find("InfoLabel").GetComponent<UILabel>();
            isInited = true;
        }

    }
    void Update()
    {

    }

    public void Refresh(Item item, Vector3 position)
    {
        if (!isInited)
        {
            Start();
        }
        gameObject.SetActive(true);
        descriptionLabel.text = item.Description;
        // localPosition places the panel relative to its parent, not in world space.
        this.transform.localPosition = position;
    }

    public void Click()
    {
        gameObject.SetActive(false);
    }

}
