/*
 * Fills one selection card from a UIPrefabInfoShow and the matching PVEItem in
 * UIPVESelect.instance.PVEItemList, then draws its state, combat power, stars, icon and price.
 * Show must run before any click, because it stores mySelf, myItem, id and the tutorial flag that
 * ReFalshUI, SetPrice and OnUnlockClick all read. The price comes from a pay config, found through
 * RoleConfig for heroes or PetManager for pets, and GetPayType takes coins first, then diamonds,
 * then money. In tutorial mode, clicks reach UIPVESelect only from the guided card.
 */
using UnityEngine;
public class PVEUIPrefabInfo :MonoBehaviour {
    public PVEItem myItem;
    public UIPrefabInfoShow mySelf;

    public UISprite icon;
    public UILabel labelState;
    public GameObject starContains;
    public UILabel fight;
    public UISprite priceIcon;
    public UILabel labelPrice;
    public int id;
    public GameObject teachFinger;
    /// <summary>
    /// Pet id treated as the guided card in tutorial mode, alongside
    /// UIPVESelect.instance.TeachHeroId.
    /// </summary>
    private int teachHeroPetIndex=32;
    private bool isNeedShowFinger = false;
    // Use this for initialization  
    void Start () {
       
    }
	
	// Update is called once per frame  
	void Update () {
		
	}
    /// <summary>
    /// Hands this card's icon sprite to info, so later changes through mySelf.icon draw on this
    /// card. While the tutorial runs, dragging the scroll view from the card is turned off.
    /// </summary>
    public void Show(UIPrefabInfoShow info,bool isTeach ) {
        mySelf = info;
        myItem = UIPVESelect.instance.PVEItemList[mySelf.Id];
        id = mySelf.Id;
        mySelf.icon = icon;
        isNeedShowFinger = isTeach;
        if (isNeedShowFinger)
        {
            GetComponent<UIDragScrollView>().enabled = false;
        }
        else
        {
            GetComponent<UIDragScrollView>().enabled =true;
        }
        // The "免费" set here survives only when the state hides the price label. In the 助战 state
        // SetPrice rewrites the label itself.
        if (isNeedShowFinger && (id == UIPVESelect.instance.TeachHeroId || id == teachHeroPetIndex))
        {
            teachFinger.SetActive(isNeedShowFinger);
            labelPrice.text = "免费";
        }
        else
        {
            teachFinger.SetActive(false);
        }
        ReFalshUI();
    }
    private void ReFalshUI() {
        // Only 助战 shows a price, while 出战 and 已出战 hide both price widgets. Any other state leaves
        // them as they were.
        switch (mySelf.curState) {
            case PveUISelectState.出战:
                 priceIcon.gameObject.SetActive(false);
                 labelPrice.gameObject.SetActive(false);
                break;
            case PveUISelectState.助战:
                labelPrice.gameObject.SetActive(true);
                SetPrice();
                break;
            case PveUISelectState.已出战:
                 priceIcon.gameObject.SetActive(false);
                 labelPrice.gameObject.SetActive(false);
                 break;
        }
        labelState.text = mySelf.curState.ToString();
        if (mySelf.fight > 0)
        {
            fight.text = "战斗力:" + mySelf.fight;
        }
        else
        {
            fight.text = "战斗力:未解锁";
        }
        
        // starNum goes through int.Parse, so a non-numeric value throws before the icon sprite is
        // set.
        SetStarGroup(int.Parse(myItem.starNum));
       mySelf.icon.spriteName=myItem.spriteName;
    }
    public void OnUnlockClick() {
        // In tutorial mode, a card whose id matches neither the guided hero nor the guided pet
        // returns without doing anything.
        if(isNeedShowFinger)
        {
            if (mySelf.type == PveUIPrefabType.HERO)
            {
                if (id != UIPVESelect.instance.TeachHeroId)
                    return;
                UIPVESelect.instance.OnClickTeachHero(mySelf.Id);
            }
            else if (mySelf.type == PveUIPrefabType.PET)
            {
                if (id != teachHeroPetIndex)
                    return;
                UIPVESelect.instance.OnClickTeachPet(mySelf.Id);
            }
             
        }
        else
        {
            if (mySelf.type == PveUIPrefabType.HERO)
            {
                UIPVESelect.instance.OnClickUnlockHero((ItemID)mySelf.Id);
            }
            else if (mySelf.type == PveUIPrefabType.PET)
            {
                UIPVESelect.instance.OnClickUnlockPet((ItemID)mySelf.Id);
            }
        }
       
    }
    /// <summary>
    /// Shows the first num star children and hides the rest. With 3 children and num 5 all three
    /// show, and num 0 or less hides them all.
    /// </summary>
    private void SetStarGroup(int num) {
        for (int i = 0; i < starContains.transform.childCount; i++)
        {
            if (i < num)
            {
                starContains.transform.GetChild(i).gameObject.SetActive(true);   
            }
            else {
                starContains.transform.GetChild(i).gameObject.SetActive(false);   
            
            }
        }
    }
    private void SetPrice() {
        string price = "";
        // ItemID_GOD stays when neither a coin price nor a diamond price is found, and that hides
        // the price icon below.
        ItemID item = ItemID.ItemID_GOD;
        if (mySelf.type == PveUIPrefabType.HERO)
        {
            RoleLevelProperty curHeroState = RoleConfig.getRoleLevelInfo(mySelf.Id, 1);
           PayConfigItem payItmem= PayManager.getConfig(curHeroState.payConfigId);
           GetPayType(payItmem, ref item, ref price);
        }
        else if (mySelf.type == PveUIPrefabType.PET)
        {
            Pet curHeroState = PetManager.SharedPetManager().getPet((ItemID)mySelf.Id);
            int id = curHeroState.unlockPayConfigId;
            PayConfigItem payItem = PayConfigManager.getPayConfig(id);
            GetPayType(payItem, ref item,ref price);
        }

        if (item == ItemID.ItemID_Recover)
        {
            priceIcon.gameObject.SetActive(true);
            priceIcon.spriteName = "coin";
        }
        else if (item == ItemID.ItemID_Diamond)
        {
            priceIcon.gameObject.SetActive(true);
            priceIcon.spriteName = "demon";
        }
        else 
        {
            priceIcon.gameObject.SetActive(false);
        }
        labelPrice.gameObject.SetActive(false);
        labelPrice.text = price;
        labelPrice.gameObject.SetActive(true);
        // During the tutorial the icon is always hidden. The guided card reads "免费" and every
        // other card's price text is cleared.
        if (isNeedShowFinger)
        {
            priceIcon.gameObject.SetActive(false);
            if (id == UIPVESelect.instance.TeachHeroId || id == teachHeroPetIndex)
            {
                labelPrice.gameObject.SetActive(false);
                labelPrice.text = "免费";
                labelPrice.gameObject.SetActive(true);
            }
            else
            {
                labelPrice.text = "";
            }
        }
    }
    /// <summary>
    /// Checks coin, diamond and money prices in that order and keeps the first one above zero, so
    /// 50 coins and 10 diamonds give the coin item and "50". A money price adds "元" but leaves item
    /// unchanged, so no icon shows. If all three are zero, item and price keep the caller's values.
    /// </summary>
    private void GetPayType(PayConfigItem payConfig, ref ItemID item,ref string price)
    {
        if (payConfig.priceInCoin > 0)
        {
            item = ItemID.ItemID_Recover;
            price = payConfig.priceInCoin.ToString();
        }
        else if (payConfig.priceInDiamond > 0)
        {
            item = ItemID.ItemID_Diamond;
            price = payConfig.priceInDiamond.ToString();
        }
        else if (payConfig.priceInMoney > 0)
        {
            price = payConfig.priceInMoney + "元";
        }
    }
}
