/*
 * Shows one cannon's details in the role shop and lets the player buy it, upgrade it, pay to raise
 * it straight to max level, or open the turntable for a cannon that must be unlocked there.
 * OnRefresh is the central step. It makes an owned cannon current, sets the action label buyLabel,
 * fills in the price, description and skill texts, and broadcasts the selection. The text of
 * buyLabel then serves as the mode that RefreshPriceObj, DisplaySkill and OnButton branch on. A
 * max-level purchase is paid through PlatformPay, and FullLevel runs when the FullLevel message
 * arrives. Shops and the turntable are reached through fixed paths under /UIRoot/Camera.
 */
using System;
using UnityEngine;

public class RoleShopNew : BaseDialog
{
    // 界面：
    // 1.炮台图片
    // 2.名称
    // 3.技能描述
    // 4.炮台描述
    // 5.技能升级
    // 6.进度条
    // 7.价格
    // 8.升级按钮

    UILabel buyLabel;
    UISprite cannonSprite;
    UILabel nameLabel;
    UILabel skillDescriptionLabelTitle;
    UILabel skillDescriptionLabel;
    UILabel skillUpgradeLabel;
    UILabel skillUpgradeNLabel;
    UILabel cannonDescriptionLabel1;
    UILabel cannonDescriptionLabel2;
    UILabel scrollbarValueLabel;
    GameObject priceObj;
    UISprite skillSprite;
    UILabel priceLabel;
    UISprite goldSprite;
    bool isInited;
    GoldShop goldShop;
    MoneyShop moneyShop;
    Cannon cannon;
    Goods goods;
    UISprite levelSpirte;
    UILabel levelLabel;
    UIButton fullLevelButton;
    TurntableMgr turntabelMgr;
    /// <summary>
    /// 升级特效
    /// </summary>
    ParticleSystem levelUpPar;
    CannonGiftDialog cannonGift;

    /// <summary>
    /// All lookups use fixed child paths. The cannon starts as the player's current cannon, and the
    /// FullLevel listener added here is removed in OnDestroy.
    /// </summary>
    void Awake()
    {
        if (!isInited)
        {
            Body = transform.Find("In").gameObject;
            cannonSprite = transform.Find("In/CannonSprite").GetComponent<UISprite>();
            nameLabel = transform.Find("In/NameLabel").GetComponent<UILabel>();
            skillDescriptionLabelTitle = transform.Find("In/Skill/Label").GetComponent<UILabel>();
            skillDescriptionLabel = transform.Find("In/Skill/Label2").GetComponent<UILabel>();
            skillUpgradeLabel = transform.Find("In/Text/LabelSkill").GetComponent<UILabel>();
            skillUpgradeNLabel = transform.Find("In/Text/LabelSkillN").GetComponent<UILabel>();
            skillSprite = transform.Find("In/Skill/Sprite").GetComponent<UISprite>();
            cannonDescriptionLabel1 = transform.Find("In/DescriptionLabel1").GetComponent<UILabel>();
            cannonDescriptionLabel2 = transform.Find("In/DescriptionLabel2").GetComponent<UILabel>();
            levelSpirte = transform.Find("In/ScrollBar/Scroll").GetComponent<UISprite>();
            levelLabel = transform.Find("In/ScrollBar/levelLabel").GetComponent<UILabel>();
            fullLevelButton = transform.Find("In/FullLevelButton").GetComponent<UIButton>();
            fullLevelButton.gameObject.SetActive(false);
            levelUpPar = transform.Find("In/VFX_shengji").GetComponent<ParticleSystem>();
            scrollbarValueLabel = transform.Find("In/Text/LabelScoreN").GetComponent<UILabel>();
            priceObj = transform.Find("In/BuyButton").gameObject;
            goldSprite = priceObj.transform.Find("GoldSprite").GetComponent<UISprite>();
            priceLabel = priceObj.transform.Find("PriceLabelN").GetComponent<UILabel>();
            buyLabel = priceObj.transform.Find("PriceLabel").GetComponent<UILabel>();
            goldShop = GameObject.Find("/UIRoot/Camera").transform.Find("Panel/CenterAnchor/Shop/GoldShop").GetComponent<GoldShop>();
            moneyShop = GameObject.Find("/UIRoot/Camera").transform.Find("Panel/CenterAnchor/Shop/MoneyShop").GetComponent<MoneyShop>();
            turntabelMgr = GameObject.Find("/UIRoot/Camera").transform.Find("Panel/CenterAnchor/Turntable").GetComponent<TurntableMgr>();
            cannonGift = GameObject.Find("/UIRoot/Camera").transform.Find("Panel/CenterAnchor/Shop/CannonGiftDialog").GetComponent<CannonGiftDialog>();
            Messenger.AddListener("FullLevel", FullLevel);
            cannon = PlayerTool.GetCannonById(Player.Instance.CurCannonId);
            isInited = true;
        }
    }

    void Start()
    {
        if (!isInited)
        {
        }
    }
    private void OnDestroy()
    {
        Messenger.RemoveListener("FullLevel", FullLevel);
    }
    /// <summary>
    /// In buy mode this finds the first cannon-type goods whose item maps to the cannon and stores
    /// it for OnButton. If nothing matches, goods keeps its previous value. In upgrade mode it
    /// shows the gold cost from the current cannon's level info; OnRefresh has just made this
    /// cannon current. In any other mode nothing changes.
    /// </summary>
    void RefreshPriceObj(Cannon cannon)
    {
        if (buyLabel.text == "购买")
        {
            foreach (var goods in ResourcesMgr.Instance.GoodsList)
            {
                if (goods.ItemType == ItemType.Cannon && ResourcesMgr.Instance.GetItem(goods.ItemId).CannonId == cannon.Id)
                {
                    this.goods = goods;
                    priceLabel.text = goods.Price.ToString();
                    break;
                }
            }
            fullLevelButton.gameObject.SetActive(false);
        }
        else if (buyLabel.text == "升级")
        {
            priceLabel.text = Player.Instance.GetCurCannonLevelInfo().Gold.ToString();
            fullLevelButton.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// The branch is chosen by the label OnRefresh wrote. A cash purchase goes through PlatformPay,
    /// while any other purchase is paid at once through the player DAO and equips the cannon. A
    /// ResponseException, thrown when the player cannot pay, opens the matching shop.
    /// </summary>
    public void OnButton()
    {
        if (buyLabel.text == "购买")
        {
            try
            {
                var player = Player.Instance;
                var dao = player.GetPlayerDao();
                if (goods.PaymentType == PaymentType.Cash)
                {
                    PlatformPay.INSTANCE.Pay(goods);
                }
                else
                {
                    dao.BuyGoods(player, goods);
                    player.CurCannonId = cannon.Id;
                    OnRefresh(cannon);
                }
            }
            catch (ResponseException)
            {
                goldShop.Open();
            }
        }
        else if (buyLabel.text == "升级")
        {
            try
            {
                Player.Instance.GetPlayerDao().UpgradeCannon(Player.Instance, Player.Instance.GetCurPlayerCannon());
                levelUpPar.Play();
            }
            catch (ResponseException)
            {
                moneyShop.Open();
            }
            // The panel is refreshed whether or not the upgrade succeeded.
            OnRefresh(cannon);
        }
        else if (buyLabel.text == "抽奖解锁")
        {
            turntabelMgr.Open();
        }
    }
    /// <summary>
    /// This picks the goods for raising the current cannon to max level. It is the cannon's own
    /// goods ID plus 32, or goods 83 when no cannon goods is found. The choice is kept in _goods so
    /// that FullLevel can tell that a purchase was started.
    /// </summary>
    public void FullLevelButton()
    {
        Goods cannonGoods = null;
        foreach (var goods in ResourcesMgr.Instance.GoodsList)
        {
            if (goods.ItemType == ItemType.Cannon && ResourcesMgr.Instance.GetItem(goods.ItemId).CannonId == Player.Instance.CurCannonId)
            {
                cannonGoods = goods;
                break;
            }
        }
        if (cannonGoods != null)
        {
            _goods = ResourcesMgr.Instance.GetGoods(cannonGoods.Id + 32);
        }
        else
        {
            _goods = ResourcesMgr.Instance.GetGoods(83);
        }
        if (_goods != null)
        {
            PlatformPay.INSTANCE.Pay(_goods);
        }
    }

    Goods _goods;
    /// <summary>
    /// Runs when the FullLevel message arrives. The current cannon's level is set to the displayed
    /// cannon's MaxLevel and the player data is saved; OnRefresh keeps the current and displayed
    /// cannons the same when the cannon is owned. _goods is not cleared, so each later message
    /// repeats this.
    /// </summary>
    private void FullLevel()
    {
        if (_goods != null)
        {
            var playerCannon = Player.Instance.GetCurPlayerCannon();
            playerCannon.Level = cannon.MaxLevel;
            Player.Instance.GetPlayerDao().SaveData(Player.Instance);
            LogFactory.LogBuyGoods(_goods.Id, 1);
            levelUpPar.Play();
        }
        OnRefresh(cannon);
    }

    /// <summary>
    /// The level defaults to 1 for a cannon the player does not own, and it is used directly as the
    /// index into GetCannonLevels.
    /// </summary>
    void DisplaySkill()
    {
        int level = 1;
        if (Player.Instance.GetPlayerCannon(cannon.Id) != null)
        {
            level = Player.Instance.GetPlayerCannon(cannon.Id).Level;
        }

        string skillStr = string.Empty;
        string skillWeak = string.Empty;

        var dic = cannon.GetCannonLevels()[level].GetSkillValueDic();
        // Only the first entry of the skill dictionary is read, because the loop always breaks. If
        // that entry is WEAK, skillStr stays empty. Values are formatted by type. A CRITICAL value
        // of 0.15 gives "15%". A CHAINED value of 3 gives "6个". Any other type keeps its raw value
        // as text.
        foreach (var pair in dic)
        {
            if (pair.Key != (int)BulletFunction.WEAK)
            {
                skillSprite.spriteName = "skill" + pair.Key;
                skillStr += pair.Value.ToString();
                if (pair.Key == (int)BulletFunction.CRITICAL)
                {
                    skillStr = pair.Value * 100 + "%";
                }
                else if (pair.Key == (int)BulletFunction.CHAINED)
                {
                    skillStr = pair.Value * 2 + "个";
                }
                else if (pair.Key == (int)BulletFunction.GOLDTIME)
                {
                    skillStr = pair.Value + "秒";
                }
                else if (pair.Key == (int)BulletFunction.FEE)
                {
                    skillStr = pair.Value + "倍";
                }
            }
            break;
        }
        // The WEAK entry must exist, or the dictionary indexer throws. Its value is shown as a
        // percentage; for example 0.2 gives "20%".
        float weak = dic[(int)BulletFunction.WEAK];
        skillWeak = weak * 100 + "%";

        // Only in upgrade mode below max level, the next level's values are appended after an
        // arrow inside an NGUI colour tag, for example "15%[00ff00]→20%".
        if (level < cannon.MaxLevel && buyLabel.text == "升级")
        {
            var vdic = cannon.GetCannonLevels()[level + 1].GetSkillValueDic();
            foreach (var pair in vdic)
            {
                if (pair.Key != (int)BulletFunction.WEAK)
                {
                    skillSprite.spriteName = "skill" + pair.Key;
                    Debugger.Log(pair.Key + "~" + pair.Value);
                    if (pair.Key == (int)BulletFunction.CRITICAL)
                    {
                        skillStr += "[00ff00]→" + pair.Value * 100 + "%";
                    }
                    else if (pair.Key == (int)BulletFunction.CHAINED)
                    {
                        skillStr += "[00ff00]→" + pair.Value * 2 + "个";
                    }
                    else if (pair.Key == (int)BulletFunction.GOLDTIME)
                    {
                        skillStr += "[00ff00]→" + pair.Value + "秒";
                    }
                    else if (pair.Key == (int)BulletFunction.FEE)
                    {
                        skillStr += "[00ff00]→" + pair.Value + "倍";
                    }
                }
                break;
            }

            skillWeak += "[00ff00]→" + vdic[(int)BulletFunction.WEAK] * 100 + "%";
        }

        skillUpgradeNLabel.text = skillStr;
        scrollbarValueLabel.text = skillWeak;
    }

    /// <summary>
    /// The order matters here. The label and mode are set first, then RefreshPriceObj and
    /// DisplaySkill read them.
    /// </summary>
    public void OnRefresh(Cannon cannon)
    {
        if (!isInited)
        {
            Awake();
        }
        this.cannon = cannon;
        // Any exception from these broadcasts is logged and ignored, so the panel still refreshes.
        try
        {
            Messenger<int>.Broadcast("CannonSelected", cannon.Id);
            Messenger.Broadcast("OnCannonUnlocked");
        }
        catch
        {
            Debugger.Log("CannonSelected<<failed!!!");
        }
        if (Player.Instance.GetPlayerCannon(cannon.Id) != null)
        {
            Player.Instance.CurCannonId = cannon.Id;
            GameObject.Find("/UIRoot/Camera/Panel/BRAnchor/RoleShopButton/Background").GetComponent<UISprite>().spriteName = "btn_cannon_" + Player.Instance.CurCannonId;
            GameObject.Find("UIRoot/LevelChooseMap/LevelChooseController/Buttons/UI/HeadSprite/headSprite").GetComponent<UISprite>().spriteName = "btn_cannon_" + Player.Instance.CurCannonId;
            var playerCannon = Player.Instance.GetCurPlayerCannon();
            // The fill is (Level - 1) / 24. Level 1 gives 0 and level 13 gives 0.5.
            levelSpirte.fillAmount = (playerCannon.Level - 1) / 24f;
            levelLabel.text = playerCannon.Level.ToString();
            if (playerCannon.Level >= cannon.MaxLevel)
            {
                priceObj.SetActive(false);

                fullLevelButton.gameObject.SetActive(false);
                buyLabel.text = "MAX";
                goldSprite.gameObject.SetActive(false);

            }
            else
            {
                priceObj.SetActive(true);
                fullLevelButton.gameObject.SetActive(false);
                buyLabel.text = "升级";
                goldSprite.gameObject.SetActive(true);
                goldSprite.spriteName = "gold";
            }
        }
        else
        {
            levelSpirte.fillAmount = 0;
            levelLabel.text = "1";
            priceObj.SetActive(true);

            fullLevelButton.gameObject.SetActive(false);
            buyLabel.text = "购买";
            goldSprite.gameObject.SetActive(true);
            goldSprite.spriteName = "diamond";
            //花钱购买炮台
            //抽奖解锁的炮台
            if (cannon.Id == 1)
            {
                buyLabel.SetDimensions(126, 40);
                priceLabel.SetDimensions(126, 40);
                priceLabel.text = "非卖品   ";
                buyLabel.text = "抽奖解锁";
                goldSprite.gameObject.SetActive(false);
            }
        }
        RefreshPriceObj(cannon);

        cannonSprite.spriteName = cannon.Img;
        nameLabel.text = cannon.Name;
        // The description is split on the full-width colon and must have at least five parts, or
        // the indexing below throws.
        var descriptionStrs = cannon.Description.Split('：');
        skillDescriptionLabelTitle.text = descriptionStrs[0];
        skillDescriptionLabel.text = descriptionStrs[1];
        cannonDescriptionLabel1.text = descriptionStrs[2];
        cannonDescriptionLabel2.text = descriptionStrs[3];
        skillUpgradeLabel.text = descriptionStrs[4];

        DisplaySkill();

        if (Player.Instance.GetPlayerCannon(cannon.Id) != null)
        {
        }
    }

    void Update()
    {
    }

    public void OpenRolePanel()
    {
        if (!isInited)
        {
            Awake();
        }
        Open();
        PutToBaseDialogMgr();
        LevelChooseController.PutForbitDic(this.ToString(), 1);
        // The refresh runs 0.1 seconds after opening. It uses the cannon field, which holds the
        // player's current cannon from Awake or the last cannon refreshed.
        Invoke("DelayRefresh", 0.1f);
    }

    void DelayRefresh()
    {
        OnRefresh(cannon);
    }

    /// <summary>
    /// Closing undoes the three registrations made in OpenRolePanel.
    /// </summary>
    public void CloseRolePanel()
    {
        Close();
        RemoveFromBaseDialogMgr();
        LevelChooseController.RemoveForbitDic(this.ToString());
    }
}
