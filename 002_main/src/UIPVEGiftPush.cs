/*
 * Shows the post-battle result screen for story mode and picks one paid offer to push alongside
 * it. Show records the battle outcome, calls ShowPage, then logs the play and submits the fighting
 * score for ranking. ShowPage resets the shared views and routes to either the one-time TeachShow
 * or DefeatShowBuyInfos. Both fill myDate with a condition and an id, load a matching 3D model,
 * Spine animation or weapon, and let ShowDefeatHelpUI write the labels and price. OnClickCallHelp
 * starts the payment for whatever myDate holds, and PayCallBack rewrites the labels and resets
 * myDate so that a later tap becomes a revive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIPVEGiftPush : MonoBehaviour
{
    public const string Name = "UIPVEGiftPush";
    /// <summary>
    /// Role item id offered by TeachShow when the player does not own it yet; once it is owned,
    /// TeachShow offers the other candidates instead.
    /// </summary>
    private static int teachEndCallHelpId = 0x68;
    public static UIPVEGiftPush instance;
    /// <summary>
    /// Both button texts double as state: OnClickAgain compares bt_label_1 against them to choose
    /// where to go next.
    /// </summary>
    public static string btLabText1 = "确定";
    public static string btLabText2 = "再次挑战";
    /// <summary>
    /// True for a win. It selects the success or defeat art, the button text, the close route and
    /// the wording after a payment.
    /// </summary>
    private bool bFightRet;
    private string reward;
    private int mainHeroId;
    /// <summary>
    /// Shared offer state: written by DefeatShowBuyInfos or TeachShow, read by ShowDefeatHelpUI and
    /// OnClickCallHelp, and reset by PayCallBack after a successful payment.
    /// </summary>
    public CallHelpDate myDate;
    public CallHelpMainPanel callHelpMainPanel;
    public CallHelpUIInfos callHelpUIPanel;
    public GameObject spSuccess;
    public GameObject spDefeat;
    public TweenPosition tweenShow;
    /// <summary>
    /// Persisted through PlayerPrefs with both key and value passed through MD5Code. An absent key
    /// falls back to the encoded "true" default, so the first result screen counts as the first
    /// entry.
    /// </summary>
    public bool isFristEnterPVEResult
    {
        get
        {
            return bool.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("is_Frist_Enter_PVE_Result"), MD5Code.Encode("true"))));
        }
        set
        {
            PlayerPrefs.SetString(MD5Code.Encode("is_Frist_Enter_PVE_Result"), MD5Code.Encode(value + string.Empty));
        }
    }

    /// <summary>
    /// Awake assigns instance, so the panel is shown first, before any instance field is written.
    /// </summary>
    public static void Show(bool ret, string reward)
    {
        UIManager.instance.ShowPanel("UIPVEGiftPush", 0);
        instance.mainHeroId = GameDataManager.getCurrentRoleId();
        instance.bFightRet = ret;
        instance.reward = reward;
        instance.ShowPage();
        instance.sendLog();
    }

    /// <summary>
    /// Saves the current rank and score as the previous values before the new score is submitted,
    /// so the ranking refresh can compare old and new. A score string that does not parse leaves
    /// m_preScore unchanged.
    /// </summary>
    private void sendLog()
    {
        int num;
        if ((UIDataSever.s_data != null) && (UIDataSever.s_data.mRankInfo != null))
        {
            UIDataSever.m_preRank = UIDataSever.s_data.mRankInfo.rank;
            if (int.TryParse(UIDataSever.s_data.mRankInfo.score, out num))
            {
                UIDataSever.m_preScore = num;
            }
        }
        AldeniaManager.instance.logSender.sendPlayLog(this.bFightRet);
        Dictionary<string, object> sendData = new Dictionary<string, object>();
        sendData.Add("score", (int) UIPVESelect.s_fighting);
        // The fighting value is cast to int. UIGameOverTwoYears.Refresh_Rank is handed in as the
        // callback for this data request.
        UIDataSever.AddData(new CallBack_Void(UIGameOverTwoYears.Refresh_Rank), sendData);
    }

    /// <summary>
    /// Loops the role Spine: it plays "zhaohuan" for the length of animation 1, then "daiji" for
    /// six times the length of animation 0. The loop condition is checked after each full cycle,
    /// and Unity stops the coroutine when the object is deactivated.
    /// </summary>
    private IEnumerator PlayRoleSpineAnimation()
    {
        while (this.gameObject.activeInHierarchy)
        {
            this.callHelpMainPanel.panel_HelpRoleSpine.AnimationName = "zhaohuan";
            yield return new WaitForSeconds(this.callHelpMainPanel.panel_HelpRoleSpine.skeletonDataAsset.GetAnimationStateData().SkeletonData.Animations[1].Duration);
            this.callHelpMainPanel.panel_HelpRoleSpine.AnimationName = "daiji";
            yield return new WaitForSeconds(this.callHelpMainPanel.panel_HelpRoleSpine.skeletonDataAsset.GetAnimationStateData().SkeletonData.Animations[0].Duration * 6f);
        }
    }

    public void ShowPage()
    {
        // The show tween is rewound before playing, so every Show slides in from the start even if
        // the panel was already open.
        this.tweenShow.ResetToBeginning();
        this.tweenShow.PlayForward();
        if (instance.bFightRet)
        {
            instance.spSuccess.SetActive(true);
            instance.spDefeat.SetActive(false);
        }
        else
        {
            instance.spSuccess.SetActive(false);
            instance.spDefeat.SetActive(true);
        }
        this.callHelpMainPanel.panel_Total.SetActive(true);
        this.callHelpMainPanel.panel_Help3D.SetActive(false);
        this.callHelpMainPanel.panel_HelpWeapon.SetActive(false);
        this.callHelpMainPanel.panel_HelpRoleSpine.gameObject.SetActive(false);
        this.callHelpMainPanel.panel_HelpPetSpine.gameObject.SetActive(false);
        // Random.Range with int bounds excludes the maximum, so the tip shows a percentage from 60
        // to 79.
        this.callHelpUIPanel.label_littleTip.text = "已有" + UnityEngine.Random.Range(60, 80) + "%小伙伴选择召唤雅塔莱斯助战！";
        // Destroy is deferred to the end of the frame, so childCount stays stable and indexing
        // forward still visits every old child.
        for (int i = 0; i < this.callHelpMainPanel.panel_Help3D.transform.childCount; i++)
        {
            UnityEngine.Object.Destroy(this.callHelpMainPanel.panel_Help3D.transform.GetChild(i).gameObject);
        }
        for (int j = 0; j < this.callHelpMainPanel.panel_HelpWeapon.transform.childCount; j++)
        {
            UnityEngine.Object.Destroy(this.callHelpMainPanel.panel_HelpWeapon.transform.GetChild(j).gameObject);
        }
        // On a win, the first visit goes to TeachShow and skips the normal offer. Every other
        // case, win or defeat, falls through to DefeatShowBuyInfos.
        if (instance.bFightRet)
        {
            this.callHelpUIPanel.bt_label_1.text = btLabText1;
            if (this.isFristEnterPVEResult)
            {
                this.TeachShow();
                return;
            }
        }
        else
        {
            this.callHelpUIPanel.bt_label_1.text = btLabText2;
        }
        this.DefeatShowBuyInfos();
    }

    /// <summary>
    /// Returns true when any role item from 100 + 1 to 100 + RoleCount - 1 is owned; id 100 itself
    /// is never checked. Example: with RoleCount 4 it looks at 101, 102 and 103.
    /// </summary>
    private bool isMoreThenOneHero()
    {
        for (int i = 1; i < RoleConfig.RoleCount; i++)
        {
            if (ItemManager.instance.GetItem(100 + i).Count > 0)
            {
                return true;
            }
        }
        return false;
    }

    public UIPVEGiftPush() 
    {
    }


    public void OnClickAgain()
    {
        UIManager.instance.HidePanel("UIPVEGiftPush", false);
        // Routes on the text ShowPage wrote: the defeat text restarts through role selection, and
        // the win text opens the game-over screen. Any other text only hides the panel.
        if (this.callHelpUIPanel.bt_label_1.text == btLabText2)
        {
            UIPVEGameRun.isBackSelectRole = true;
            LoadingInGame.Show(3);
        }
        else if (this.callHelpUIPanel.bt_label_1.text == btLabText1)
        {
            UIGameOverTwoYears.Show();
        }
    }

    /// <summary>
    /// Each payment branch reports back to PayCallBack with the success flag. The id passed is the
    /// one DefeatShowBuyInfos or TeachShow stored for the chosen condition.
    /// </summary>
    public void OnClickCallHelp()
    {
        switch (this.myDate.condition)
        {
            case CallHelpCondition.推送3个中一个:
                NewPayManager.dealUnlockRole(this.myDate.id, false, new CallBack_Void_B(this.PayCallBack));
                break;

            case CallHelpCondition.推送主将觉醒:
                NewPayManager.dealOneKeyWakeUp(this.myDate.id, false, new CallBack_Void_B(this.PayCallBack));
                break;

            case CallHelpCondition.推送主将武器一键满级:
                NewPayManager.dealWeaponPay(270, this.myDate.id, WeaponPayByType.武器一键升级, false, new CallBack_Void_B(this.PayCallBack));
                break;

            case CallHelpCondition.推送随机宠物:
            {
                int unlockPayConfigId = PetManager.SharedPetManager().getPet((ItemID) this.myDate.id).unlockPayConfigId;
                PayConfigItem payConfig = PayConfigManager.getPayConfig(unlockPayConfigId);
                NewPayManager.dealPetPay(payConfig, this.myDate.id, true, false, false, 1, false, new CallBack_Void_B(this.PayCallBack));
                break;
            }
            // With nothing to sell, the second button is a revive. The free text, set by
            // PayCallBack after a successful purchase, revives without charging again. A text
            // containing "立即复活" charges for the revive. The win text "已经胜利" matches neither, so
            // the tap does nothing.
            case CallHelpCondition.推送不显示:
                if (this.callHelpUIPanel.bt_label_2.text == "免费复活")
                {
                    UIManager.instance.HidePanel("UIPVEGiftPush", false);
                    LTUIInterface.instance.getInterface().PVEBuyCallHelpToRelive();
                    UIManager.instance.ShowPanel("UIPVEGameRun", 0);
                }
                else if (this.callHelpUIPanel.bt_label_2.text.Contains("立即复活"))
                {
                    NewPayManager.dealResurrectPay(new CallBack_Void_B(this.PayCallBack));
                }
                break;
        }
    }

    /// <summary>
    /// A failed payment changes nothing, so the offer stays on screen and can be retried.
    /// </summary>
    private void PayCallBack(bool isPaySuccess)
    {
        if (isPaySuccess)
        {
            // The price block is hidden and the label is set to the free-revive text first. The
            // switch below then overwrites it on a win with the purchased state for that offer.
            this.callHelpUIPanel.panel_PriceTotal.SetActive(false);
            this.callHelpUIPanel.bt_label_2.text = "免费复活";
            switch (this.myDate.condition)
            {
                case CallHelpCondition.推送3个中一个:
                    if (!this.bFightRet)
                    {
                        this.callHelpUIPanel.bt_label_2.text = "免费复活";
                    }
                    else
                    {
                        this.callHelpUIPanel.bt_label_2.text = "已购买";
                    }
                    break;

                case CallHelpCondition.推送主将觉醒:
                    if (!this.bFightRet)
                    {
                        this.callHelpUIPanel.bt_label_2.text = "免费复活";
                    }
                    else
                    {
                        this.callHelpUIPanel.bt_label_2.text = "已觉醒";
                    }
                    break;

                case CallHelpCondition.推送主将武器一键满级:
                    if (!this.bFightRet)
                    {
                        this.callHelpUIPanel.bt_label_2.text = "免费复活";
                    }
                    else
                    {
                        this.callHelpUIPanel.bt_label_2.text = "已满级";
                    }
                    break;

                case CallHelpCondition.推送随机宠物:
                    if (!this.bFightRet)
                    {
                        this.callHelpUIPanel.bt_label_2.text = "免费复活";
                    }
                    else
                    {
                        this.callHelpUIPanel.bt_label_2.text = "已拥有";
                    }
                    break;

                // A paid revive goes straight back into the running battle, the same way the free
                // revive does in OnClickCallHelp.
                case CallHelpCondition.推送不显示:
                    UIManager.instance.HidePanel("UIPVEGiftPush", false);
                    LTUIInterface.instance.getInterface().PVEBuyCallHelpToRelive();
                    UIManager.instance.ShowPanel("UIPVEGameRun", 0);
                    break;
            }
            // Resetting to 推送不显示 sends the next tap on the same button through the revive branch.
            // After a defeat it revives for free; after a win the label matches no branch, so the
            // button is inert.
            this.myDate.condition = CallHelpCondition.推送不显示;
            this.myDate.id = 0;
        }
    }

    /// <summary>
    /// On a win it goes to the game-over screen. On a defeat it goes back to role selection through
    /// LoadingInGame.Show(3), like the retry button.
    /// </summary>
    public void OnClose()
    {
        UIManager.instance.HidePanel("UIPVEGiftPush", false);
        if (this.bFightRet)
        {
            UIGameOverTwoYears.Show();
        }
        else
        {
            UIPVEGameRun.isBackSelectRole = true;
            LoadingInGame.Show(3);
        }
    }

    /// <summary>
    /// Price sources are checked in a fixed order: coin, then diamond, then money. The first
    /// positive one wins. If none is positive, type and price keep the caller's values. Example:
    /// priceInCoin 0 and priceInDiamond 30 give 钻石 and 30.
    /// </summary>
    private static void GetTypeAndPrice(ref CallHelpBuyType type, ref float price, PayConfigItem payConfig)
    {
        if (payConfig.priceInCoin > 0)
        {
            type = CallHelpBuyType.金币;
            price = payConfig.priceInCoin;
        }
        else if (payConfig.priceInDiamond > 0)
        {
            type = CallHelpBuyType.钻石;
            price = payConfig.priceInDiamond;
        }
        else if (payConfig.priceInMoney > 0f)
        {
            type = CallHelpBuyType.人民币;
            price = payConfig.priceInMoney;
        }
    }

    private void ShowDefeatCallHelpPetModel(int id)
    {
        PetModelManager manager = PetModelManager.SharedPetModelManager();
        if (manager.HasPetModel((ItemID) id))
        {
            this.callHelpMainPanel.panel_Help3D.gameObject.SetActive(true);
            GameObject model = this.LoadHelp3DModel(this.callHelpMainPanel.panel_Help3D.transform, id);
            PetAnimaCtrl pac = model.GetComponent<PetAnimaCtrl>();
            pac.BindPet(id, -1);
        }
        else
        {
            this.callHelpMainPanel.panel_HelpPetSpine.gameObject.SetActive(true);
            // Spine assets are indexed from zero, so the pet item id is offset by 0x1f. Id 31
            // passes 0.
            bool flag = PetSpineAnimationManager.instance.LoadPetSpineAnimAsset(this.callHelpMainPanel.panel_HelpPetSpine, id - 0x1f);
            if (flag)
            {
                this.callHelpMainPanel.panel_HelpPetSpine.gameObject.SetActive(true);
            }
            else
            {
                Debug.LogError("该宠物没有spine动画：" + id);
            }
        }
    }

    private void ShowDefeatCallHelpRoleModel(int id, CallHelpCondition condition)
    {
        if (RoleModelManager.instance.HasRoleModel(id))
        {
            this.callHelpMainPanel.panel_Help3D.gameObject.SetActive(true);
            this.callHelpMainPanel.panel_HelpRoleSpine.gameObject.SetActive(false);
            GameObject model = this.LoadHelp3DModel(this.callHelpMainPanel.panel_Help3D.transform, id);
            UIRoleController uic = model.GetComponent<UIRoleController>();
            // All three handled conditions bind the role, show its weapon effect and play the
            // wake-up animation. Any other condition gets the model with no binding.
            switch (condition)
            {
                case CallHelpCondition.推送3个中一个:
                    uic.bindRoleId(id);
                    uic.showWeaponForGoodEffect();
                    uic.PlayWakeUp();
                    break;

                case CallHelpCondition.推送主将觉醒:
                    uic.bindRoleId(id);
                    uic.showWeaponForGoodEffect();
                    uic.PlayWakeUp();
                    break;

                case CallHelpCondition.推送不显示:
                    uic.bindRoleId(id);
                    uic.showWeaponForGoodEffect();
                    uic.PlayWakeUp();
                    break;
            }
        }
        else
        {
            this.callHelpMainPanel.panel_Help3D.gameObject.SetActive(false);
            this.callHelpMainPanel.panel_HelpRoleSpine.gameObject.SetActive(true);
            // Role Spine assets are indexed from zero, so 100 is subtracted from the role id. On
            // success the idle/summon loop starts.
            bool flag = PetSpineAnimationManager.instance.LoadRoleSpineAnimAsset(this.callHelpMainPanel.panel_HelpRoleSpine, id - 100);
            if (flag)
            {
                this.callHelpMainPanel.panel_HelpRoleSpine.gameObject.SetActive(true);
                base.StartCoroutine(this.PlayRoleSpineAnimation());
            }
            else
            {
                Debug.LogError("该人物没有spine动画：" + id);
            }
        }
    }

    private void ShowDefeatCallHelpWeaponModel(int id)
    {
        this.callHelpMainPanel.panel_HelpWeapon.SetActive(true);
        WeaponProperty weaponVO = WeaponConfig.getWeaponVO(id);
        UnityEngine.Object @object = Resources.Load("Weapon/" + weaponVO.prefabName, typeof(GameObject));
        // When the Resources path has no prefab, the weapon prefab comes from RoleModelManager by
        // weapon id instead.
        if (null == @object)
        {
            @object = RoleModelManager.instance.LoadWeaponPrefab(weaponVO.weaponId);
        }
        GameObject obj3 = UnityEngine.Object.Instantiate(@object) as GameObject;
        // Assigning transform.parent keeps the world transform, so the prefab's own local position
        // and scale are saved first and restored after reparenting.
        Vector3 localScale = obj3.transform.localScale;
        Vector3 localPosition = obj3.transform.localPosition;
        obj3.transform.parent = this.callHelpMainPanel.panel_HelpWeapon.transform;
        obj3.transform.localPosition = localPosition;
        obj3.transform.localScale = localScale;
        // NGUITools.SetLayer applies the layer to the whole hierarchy, so child meshes and effects
        // move to UI2 too.
        NGUITools.SetLayer(obj3, LayerMask.NameToLayer("UI2"));
        WeaponEnchantController component = obj3.GetComponent<WeaponEnchantController>();
        if (component != null)
        {
            for (int i = 0; i < component.EffectList.Count; i++)
            {
                component.EffectList[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Sets the second button text, the pay config and the tip text for the current condition. It
    /// then prefixes the tip with the cost, so the price appears only inside the tip.
    /// </summary>
    private void ShowDefeatHelpUI()
    {
        this.callHelpMainPanel.panel_Total.SetActive(true);
        CallHelpBuyType buyType = CallHelpBuyType.人民币;
        float price = 0f;
        PayConfigItem payConfig = null;
        // The item is looked up by myDate.id for every condition. Only the non-推送不显示 branches read
        // it, for its name and level.
        Item item = ItemManager.instance.GetItem(this.myDate.id);
        this.callHelpUIPanel.panel_PriceTotal.SetActive(true);
        switch (this.myDate.condition)
        {
            case CallHelpCondition.推送3个中一个:
            {
                if (DataController.instance.IsOppoChannel)
                {
                    this.callHelpUIPanel.bt_label_2.text = "立即购买";
                }
                else
                {
                    this.callHelpUIPanel.bt_label_2.text = "立即召唤";
                }
                // The unlock price comes from the config for the role's current item level.
                RoleLevelProperty roleLevelInfo = RoleConfig.getRoleLevelInfo(this.myDate.id, item.Level);
                payConfig = PayManager.getConfig(roleLevelInfo.payConfigId);
                GetTypeAndPrice(ref buyType, ref price, payConfig);
                if (this.bFightRet)
                {
                    this.callHelpUIPanel.label_littleTip.text = "召唤" + item.name + "助战！";
                }
                else
                {
                    this.callHelpUIPanel.label_littleTip.text = "立即召唤" + item.name + "即可复活继续战斗！";
                }
                break;
            }
            case CallHelpCondition.推送主将觉醒:
            {
                this.callHelpUIPanel.bt_label_2.text = "立即觉醒";
                RoleShownConfig roleShownConfig = RoleConfig.getRoleShownConfig(this.myDate.id);
                payConfig = PayManager.getConfig(roleShownConfig.wakeUpPayConfigId);
                GetTypeAndPrice(ref buyType, ref price, payConfig);
                if (this.bFightRet)
                {
                    this.callHelpUIPanel.label_littleTip.text = "立即觉醒！";
                }
                else
                {
                    this.callHelpUIPanel.label_littleTip.text = "立即觉醒" + item.name + "即可复活继续战斗！";
                }
                break;
            }
            case CallHelpCondition.推送主将武器一键满级:
            {
                this.callHelpUIPanel.bt_label_2.text = "一键满级";
                WeaponProperty property = WeaponConfig.getWeaponVO(this.myDate.id);
                payConfig = PayConfigManager.getPayConfig(property.oneKeyUpgradeConfigId);
                GetTypeAndPrice(ref buyType, ref price, payConfig);
                if (this.bFightRet)
                {
                    this.callHelpUIPanel.label_littleTip.text = "立即满级";
                }
                else
                {
                    this.callHelpUIPanel.label_littleTip.text = "立即满级" + item.name + "即可复活继续战斗！";
                }
                break;
            }
            case CallHelpCondition.推送随机宠物:
            {
                this.callHelpUIPanel.bt_label_2.text = "立即召唤";
                int unlockPayConfigId = PetManager.SharedPetManager().getPet((ItemID) this.myDate.id).unlockPayConfigId;
                payConfig = PayConfigManager.getPayConfig(unlockPayConfigId);
                GetTypeAndPrice(ref buyType, ref price, payConfig);
                if (this.bFightRet)
                {
                    this.callHelpUIPanel.label_littleTip.text = "立即召唤";
                }
                else
                {
                    this.callHelpUIPanel.label_littleTip.text = "立即召唤" + item.name + "即可复活继续战斗！";
                }
                break;
            }
            case CallHelpCondition.推送不显示:
                // A win with nothing to sell returns early, which skips the price prefix below.
                // The price block stays active with empty sprite and text.
                if (this.bFightRet)
                {
                    this.callHelpUIPanel.sprite_Price.spriteName = string.Empty;
                    this.callHelpUIPanel.label_Price.text = string.Empty;
                    this.callHelpUIPanel.bt_label_2.text = "已经胜利";
                    this.callHelpUIPanel.label_littleTip.text = "好棒，继续加油";
                    return;
                }
                this.callHelpUIPanel.bt_label_2.text = "立即复活";
                // A defeat with nothing to sell offers a revive at a fixed 50 diamonds.
                buyType = CallHelpBuyType.钻石;
                price = 50f;
                this.callHelpUIPanel.label_littleTip.text = "立即复活继续战斗！";
                break;
        }
        // The price sprite and label are blanked for every offer, so only the tip carries the
        // cost.
        this.callHelpUIPanel.sprite_Price.spriteName = "人民币不显示";
        this.callHelpUIPanel.label_Price.text = null;
        // Example: a 50-diamond revive turns the tip into "是否花费50钻石立即复活继续战斗！". A float price such
        // as 6.5 prints as "6.5".
        switch (buyType)
        {
            case CallHelpBuyType.人民币:
                this.callHelpUIPanel.label_littleTip.text = "是否花费" + price + "元" + this.callHelpUIPanel.label_littleTip.text;
                break;

            case CallHelpBuyType.金币:
                this.callHelpUIPanel.label_littleTip.text = "是否花费" + price + "金币" + this.callHelpUIPanel.label_littleTip.text;
                break;

            case CallHelpBuyType.钻石:
                this.callHelpUIPanel.label_littleTip.text = "是否花费" + price + "钻石" + this.callHelpUIPanel.label_littleTip.text;
                break;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Runs after wins as well as defeats, and chooses one offer. A single-hero player gets one of
    /// three roles at random. A current role at level 5 or below gets awakening. Above level 5 the
    /// order is a weapon full upgrade, then a random unowned pet, then nothing to sell (推送不显示).
    /// Every branch ends in ShowDefeatHelpUI.
    /// </summary>
    private void DefeatShowBuyInfos()
    {
        if (this.isMoreThenOneHero())
        {
		    int roleId = GameDataManager.getCurrentRoleId();
		    if (ItemManager.instance.GetItem(roleId).Level > 5)
		    {
			    RoleShownConfig roleShownConfig = RoleConfig.getRoleShownConfig(roleId);
			    WeaponID roleWeaponId = RoleConfig.getRoleWeaponId(roleId);
			    bool flag = WeaponConfig.isCanUpgradeWeapon(roleShownConfig.startWeaponId);
			    // The weapon offer needs three things: the role's starting weapon is owned, the
			    // current weapon has a next level, and the starting weapon can still be upgraded.
			    if (ItemManager.instance.GetItem(roleShownConfig.startWeaponId).Count > 0 && WeaponConfig.getWeaponVO((int) roleWeaponId).nextLevelWeaponId != 0 && flag)
			    {
				    this.myDate.condition = CallHelpCondition.推送主将武器一键满级;
				    this.myDate.id = (int)roleWeaponId;
				    this.ShowDefeatCallHelpWeaponModel((int)roleWeaponId);
			    }
			    else if (!PetManager.SharedPetManager().hasOwnedAllPet())
			    {
		            int index = -1;
				    List<int> list = new List<int>();
				    // Pet item ids are taken as 31 through 31 + GetPetTotalCount() - 1. Those with
				    // a count of zero or less are collected.
				    for (int j = 0; j < PetManager.SharedPetManager().GetPetTotalCount(); j++)
				    {
					    if (ItemManager.instance.GetItem(31 + j).Count <= 0)
					    {
						    list.Add(31 + j);
					    }
				    }
				    index = UnityEngine.Random.Range(0, list.Count);
				    if (index != -1)
				    {
					    this.myDate.condition = CallHelpCondition.推送随机宠物;
					    this.myDate.id = list[index];
					    this.ShowDefeatCallHelpPetModel(list[index]);
				    }
				    else
				    {
					    Debug.LogError("逻辑出错，检查逻辑");
				    }
			    }
			    else
			    {
				    // With nothing left to sell, the current role is still shown, and
				    // ShowDefeatHelpUI turns the offer into a revive or a victory message.
				    this.myDate.condition = CallHelpCondition.推送不显示;
				    this.myDate.id = 0;
				    this.ShowDefeatCallHelpRoleModel(roleId, CallHelpCondition.推送不显示);
			    }
		    }
		    else
		    {
			    this.myDate.condition = CallHelpCondition.推送主将觉醒;
			    this.myDate.id = roleId;
			    this.ShowDefeatCallHelpRoleModel(roleId, CallHelpCondition.推送主将觉醒);
		    }
        }
        else
        {
		    // Only one hero is owned, so one of these three role ids is picked with equal chance;
		    // Random.Range excludes the upper bound.
		    List<int> source = new List<int>();
		    source.Add(0x65);
		    source.Add(0x68);
		    source.Add(0x69);
		    int index = UnityEngine.Random.Range(0, source.Count);
		    this.myDate.condition = CallHelpCondition.推送3个中一个;
		    this.myDate.id = source[index];
		    this.ShowDefeatCallHelpRoleModel(source[index], CallHelpCondition.推送3个中一个);
        }
        this.ShowDefeatHelpUI();
    }

    /// <summary>
    /// Ids from 0x1f up to 99 load a pet model raised by a local offset of (0, 270, 0). Ids of 100
    /// and above load a role prefab. The result is reparented under parent at unit scale.
    /// </summary>
    private GameObject LoadHelp3DModel(Transform parent, int id)
    {
        GameObject gameObject = null;
        Vector3 zero = Vector3.zero;
        if ((id < 100) && (id >= 0x1f))
        {
            PetShownModel petShownModel = PetModelManager.SharedPetModelManager().getPetShownModel((ItemID) id);
            gameObject = petShownModel.petModel.gameObject;
            zero = new Vector3(0f, 270f, 0f);
        }
        else if (id >= 100)
        {
            gameObject = RoleModelManager.instance.loadRoleModel(id, false, false).prefab;
        }
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = Vector3.zero + zero;
        gameObject.transform.localScale = Vector3.one;
        return gameObject;
    }

    private void OnEnable()
    {
    }

    /// <summary>
    /// The flag is cleared first, so this tutorial offer runs only once per stored PlayerPrefs
    /// state.
    /// </summary>
    private void TeachShow()
    {
        this.isFristEnterPVEResult = false;
        if (ItemManager.instance.GetItem(teachEndCallHelpId).Count > 0)
        {
            int index = -1;
            List<int> list = new List<int>();
            list.Add(0x65);
            list.Add(0x69);
            List<int> list2 = list;
            // Iterates backwards, so removing an owned id does not shift the entries still to be
            // checked.
            for (int j = list2.Count - 1; j >= 0; j--)
            {
                if (ItemManager.instance.GetItem(list2[j]).Count > 0)
                {
                    list2.Remove(list2[j]);
                }
            }
            if (list2.Count > 0)
            {
                index = UnityEngine.Random.Range(0, list2.Count);
                this.myDate.condition = CallHelpCondition.推送3个中一个;
                this.myDate.id = list2[index];
            }
            else
            {
                // Both candidates are already owned, so there is nothing to offer. The branch
                // below skips this panel and opens the game-over screen.
                this.myDate.condition = CallHelpCondition.推送不显示;
            }
        }
        else
        {
            // The teach role is not owned yet, so it is offered directly.
            this.myDate.condition = CallHelpCondition.推送3个中一个;
            this.myDate.id = teachEndCallHelpId;
        }
        if (this.myDate.condition == CallHelpCondition.推送3个中一个)
        {
            this.callHelpMainPanel.panel_Total.SetActive(true);
            this.callHelpMainPanel.panel_HelpPetSpine.gameObject.SetActive(false);
            this.ShowDefeatCallHelpRoleModel(this.myDate.id, CallHelpCondition.推送3个中一个);
            this.ShowDefeatHelpUI();
        }
        else if (this.myDate.condition == CallHelpCondition.推送不显示)
        {
            UIGameOverTwoYears.Show();
            UIManager.instance.HidePanel("UIPVEGiftPush", false);
        }
    }
}

/// <summary>
/// Serializable, so the scene wires these view roots in the inspector. ShowPage toggles them and
/// clears the 3D and weapon roots on every show.
/// </summary>
[Serializable]
public class CallHelpMainPanel
{
    public GameObject panel_Total;
    public GameObject panel_Help3D;
    public GameObject panel_HelpWeapon;
    public SkeletonAnimation panel_HelpRoleSpine;
    public SkeletonAnimation panel_HelpPetSpine;
}

/// <summary>
/// Serializable holder for the panel's labels and price widgets. The texts of bt_label_1 and
/// bt_label_2 are also read back as state by the click handlers.
/// </summary>
[Serializable]
public class CallHelpUIInfos
{
    public UILabel bt_label_1;
    public UILabel bt_label_2;
    public UILabel label_littleTip;
    public GameObject panel_PriceTotal;
    public UISprite sprite_Price;
    public UILabel label_Price;
}

/// <summary>
/// The id depends on condition: a role item id for unlock or awakening, a weapon id for the
/// upgrade, a pet item id for the pet offer, and 0 after a purchase or when nothing is sold.
/// </summary>
[Serializable]
public class CallHelpDate
{
    public CallHelpCondition condition;
    public int id;
}
