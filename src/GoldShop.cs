/*
 * Drives a two-tab shop dialog that shows diamond goods and gold goods as two pages of one scroll
 * view. Start finds the child widgets, subscribes Open and Close to the "GoldShopOpen" and
 * "GoldShopCloseAll" messages, fills the item slots from the goods list and leaves the dialog
 * hidden. Open runs that setup itself if it has not happened yet. ChoiceDiamond and ChoiceGold set
 * the title and balance display, scroll to their page and restyle the tabs through ChoiceType. A
 * center-on-child callback keeps the tabs in step with whichever page a drag settles on.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoldShop : BaseDialog {

    UILabel diamondBtnLabel, goldBtnLabel;

    GameObject diamondChoiceObj, goldChoiceObj;

    UILabel diamondNumLabel, diamondDispLabel;

    UISprite diamondSpr;

    /// <summary>
    /// Guards the one-time setup in Start, which Open can trigger before Unity calls Start.
    /// </summary>
    bool isInited = false;

    UIScrollView scrollView;

    UICenterOnChild uiCenter;

    UISprite titleSpr;

    List<GoldShopItem> diamondItemLIst = new List<GoldShopItem>();
    List<GoldShopItem> goldItemList = new List<GoldShopItem>();

    // Use this for initialization
    void Start () {
        if (!isInited)
        {
            scrollView = transform.Find("Contents").GetComponent<UIScrollView>();

            uiCenter = transform.Find("Contents/Grid").GetComponent<UICenterOnChild>();

            Messenger.AddListener("GoldShopCloseAll", Close);

            Messenger.AddListener("GoldShopOpen", Open);

            titleSpr = transform.Find("TitleSpr").GetComponent<UISprite>();

            diamondBtnLabel = transform.Find("Tabs/DiamondButton/Label").GetComponent<UILabel>();
            goldBtnLabel = transform.Find("Tabs/GoldButton/Label").GetComponent<UILabel>();
            diamondChoiceObj = transform.Find("Tabs/DiamondChoice").gameObject;
            goldChoiceObj = transform.Find("Tabs/GoldChoice").gameObject;

            diamondNumLabel = transform.Find("Background/Button/DiamondNum").GetComponent<UILabel>();
            diamondDispLabel = transform.Find("Background/Button/Label").GetComponent<UILabel>();
            diamondSpr = transform.Find("Background/Button/Sprite").GetComponent<UISprite>();
            // GetComponentsInChildren skips inactive objects by default, so the dialog is switched
            // on while the item slots are collected and switched off again at the end of Start.
            gameObject.SetActive(true);

            diamondItemLIst = new List<GoldShopItem>(uiCenter.transform.Find("Diamond").GetComponentsInChildren<GoldShopItem>());
            goldItemList = new List<GoldShopItem>(uiCenter.transform.Find("Gold").GetComponentsInChildren<GoldShopItem>());

            Debug.Log(uiCenter.transform.Find("Diamond").GetComponentsInChildren<Transform>().GetLength(0));


            RefreshContent();

            ChoiceDiamond();

            // After a drag settles, a centered child named "Diamond" selects tab 0 and any other
            // name selects tab 1; only the tab styling changes, not the title or balance.
            uiCenter.onFinished = () =>
            {
                //判断当前位于那一个ScrollView
                if ("Diamond".Equals(uiCenter.centeredObject.name))
                {
                    ChoiceType(0);
                }
                else
                {
                    ChoiceType(1);
                }
            };

            gameObject.SetActive(false);
            isInited = true;
        }
    
    }

    void OnDestroy()
    {
        try {
            Messenger.RemoveListener("GoldShopCloseAll", Close);
            Messenger.RemoveListener("GoldShopOpen", Open);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Walks the goods list in order, taking only goods with ShowInShop set; each matching good
    /// fills the next slot of its own type's list.
    /// </summary>
    void RefreshContent()
    {
        var goodList = ResourcesMgr.Instance.GoodsList;

        ItemType itemType = ItemType.Diamond;

        int count = 0;
        foreach (var item in goodList)
        {
            if (!item.ShowInShop || item.ItemType != itemType) continue;
            diamondItemLIst[count].Refresh(item);
            count++;
            // Diamond goods stop after the third slot, so a fourth visible diamond good is not
            // shown; the gold loop has no such cap.
            if (count == 3) break;
        }

        count = 0;

        itemType = ItemType.Gold;

        foreach (var item in goodList)
        {
            if (!item.ShowInShop || item.ItemType != itemType) continue;
            goldItemList[count].Refresh(item);
            count++;
        }

    }


	// Update is called once per frame
	void Update () {


    }

    public void Open()
    {
        if (!isInited)
        {
            Start();
        }

        gameObject.SetActive(true);
        gameObject.transform.localPosition = Vector3.zero;

        // Registers this dialog under its ToString key while it is open; Close removes the same
        // key.
        LevelChooseController.PutForbitDic(this.ToString(), 1);

        ChoiceDiamond();

    }

    public void Close()
    {
        // Close always resets the time scale to 1.
        Time.timeScale = 1;

        try
        {
            LevelChooseController.RemoveForbitDic(this.ToString());
        }
        catch
        {
        }

        gameObject.SetActive(false);
    }

    public void OpenGold()
    {
        Open();
        ChoiceGold();
    }

    public void ChoiceDiamond()
    {
        titleSpr.spriteName = "购买钻石";
        diamondDispLabel.text = "我的钻石";
        diamondSpr.spriteName = "diamond";
        diamondNumLabel.text = Player.Instance.Diamond.ToString();

        ChoiceType(0);

        // The diamond page sits at x offset 0 and the gold page at -620; SpringPanel animates the
        // scroll view to the chosen offset with strength 13.
        SpringPanel.Begin(scrollView.gameObject, new Vector3(0, 0, 0), 13);
    }

    public void ChoiceGold()
    {
        titleSpr.spriteName = "购买金币";
        diamondDispLabel.text = "我的金币";
        diamondSpr.spriteName = "gold";
        diamondNumLabel.text = Player.Instance.Gold.ToString();

        SpringPanel.Begin(scrollView.gameObject, new Vector3(-620, 0, 0), 13);

        ChoiceType(1);
    }

    /// <summary>
    /// 0 selects the diamond tab and 1 the gold tab; any other value falls back to diamond. The
    /// chosen tab label gets size 39 and color (230, 21, 168)/255, so red is about 0.902. The other
    /// label gets size 30 and color (0, 255, 251)/255.
    /// </summary>
    void ChoiceType(int choiceType)
    {
        UILabel chooseLabel = diamondBtnLabel;
        UILabel loseLabel = goldBtnLabel;
        GameObject chooseGO = diamondChoiceObj;
        GameObject loseGO = goldChoiceObj;

        if (choiceType == 1)
        {
            chooseLabel = goldBtnLabel;
            loseLabel = diamondBtnLabel;
            chooseGO = goldChoiceObj;
            loseGO = diamondChoiceObj;
        }

        chooseGO.SetActive(true);
        loseGO.SetActive(false);

        chooseLabel.fontSize = 39;
        chooseLabel.color = new Color((float)230 / 255, (float)21 / 255, (float)168 / 255, 1);

        loseLabel.fontSize = 30;
        loseLabel.color = new Color((float)0 / 255, (float)255 / 255, (float)251 / 255, 1);
    }


    /// <summary>
    /// Gives other code access to the balance label shown in the header.
    /// </summary>
    public UILabel DiamondNumLabel
    {
        get { return diamondNumLabel; }
    }

    void OnTap(TapGesture gesture)
    {

    }

}
