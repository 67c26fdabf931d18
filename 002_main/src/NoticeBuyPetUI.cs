/*
 * Popup that presents one pet and offers to deploy, unlock or evolve it. Show opens the panel and
 * calls ShowPage, which pauses the game, subscribes to item, upgrade and model-download events,
 * and calls RefreshPage to set labels, price and the shown model. OnBuy either equips an owned pet
 * or starts a payment. The events then reach CheckModel, which equips once the model exists.
 * OnClose unsubscribes, resumes play or moves to the score screen, and hides the panel.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using NorteNix.LTUI;

public class NoticeBuyPetUI : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake; Show uses it right after ShowPanel, so the panel object must have woken
    /// by then.
    /// </summary>
    public static NoticeBuyPetUI instance;
    private const string Name = "NoticeBuyPetUI";

    public UILabel labName;
    public UILabel labRate;
    public UILabel labBtn;
    public UILabel labPayAnnotate;
    public LTRotateGUI anima;
    public Transform rlModelContainer;
	/// <summary>
	/// Shown models cached by pet id. They stay under rlModelContainer and are hidden rather than
	/// destroyed when another pet is shown.
	/// </summary>
	Dictionary<ItemID, PetShownModel> models=new Dictionary<ItemID, PetShownModel>();

    PetSkill mSkill;
    Pet mPet;
    bool isEvolve = false;
    bool result = false;
    bool hasSkill = false;
    PetShownModel preGameObj = null;

    public static void Show(int petId, bool isEvolve = false, bool result = false, int depth = -1) {

        // A negative depth places the popup 500 above the current top panel, e.g. top z 300 gives
        // depth 800.
        if (depth < 0)
        {
            depth = UIManager.instance.GetTopPanelZ() + 500;
        }
        UIManager.instance.ShowPanel(Name,  depth);
        instance.ShowPage(petId, isEvolve, result);
    }

    void Awake() {

        instance = this;
        if (anima == null) {
            anima = rlModelContainer.GetComponent<LTRotateGUI>();
        }
    }

    /// <summary>
    /// The three listeners added here are removed only in OnClose, so every opening should end
    /// through OnClose.
    /// </summary>
    void ShowPage(int petId, bool isEvolve, bool result) {
        LTUIInterface.instance.getInterface().SetBossStop(true);
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChange);
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnUpgradeEvent);
        GameEventDispatcher.addListener("PetModelDownloadEvent", OnPetModelDownEvent);

        LTUIInterface.instance.setGameRunPause(true);
        this.mSkill = PetManager.SharedPetManager().getPetSkill((ItemID)petId);
        this.mPet = PetManager.SharedPetManager().getPet((ItemID)petId);
        this.isEvolve = isEvolve;
        this.result = result;

        // The caller's evolve request is kept only if the pet item is owned and its level is below
        // MaxLevel; otherwise the page falls back to deploy or unlock mode.
        if (isEvolve && ItemManager.instance.GetItem(mPet.m_PetId).Count > 0 && mPet.m_Level < mPet.MaxLevel) {
            this.isEvolve = true;
        } else {
            this.isEvolve = false;
        }

        RefreshPage();
    }

    void RefreshPage() {
        // An owned pet that is not evolving takes the deploy branch; anything else gets a priced
        // unlock or evolve button.
        hasSkill = ItemManager.instance.GetItem(mPet.m_PetId).Count > 0;
        if (labPayAnnotate != null) {
            labPayAnnotate.gameObject.SetActive(false);
        }

        if (hasSkill && !isEvolve) {
            if (ItemManager.instance.GetItem(mSkill.itemId).Count <= 0) {
                ItemManager.instance.AddItem(mSkill.itemId, 1);
            }
            // Int Range excludes its upper bound, so the shown percentage is 40 to 79 and is
            // redrawn on every refresh.
            int num = UnityEngine.Random.Range(40, 80);
            labRate.text = num + "%的小伙伴选择出战";
            labBtn.text = "出 战";
        } else {

            PayConfigItem item = null;
            if (isEvolve) {
                int num = UnityEngine.Random.Range(40, 80);
                labRate.text = num + "%的小伙伴已经进化";
                labBtn.text = "一键进化";
                EvolveInfo einfo = PetManager.SharedPetManager().getEvolutionData((ItemID)mPet.m_PetId, mPet.m_Level);
                if (einfo != null) {
                    int config_id = einfo.quickEvolvePayConfigId;
                    item = PayConfigManager.getPayConfig(config_id);
                }
            } else {
                int num = UnityEngine.Random.Range(40, 80);
                labRate.text = num + "%的小伙伴已经拥有";
                // When summon is replaced by unlock, the button reads 购买 if the SDK's
                // UseValidateUI or PetManager's channel flag is true, and 解锁 otherwise.
                if (DataController.instance.NeedChangeSummonToUnLock()) {
                    labBtn.text = ((AldeniaManager.instance.aldeniaSDK.UseValidateUI() || PetManager.SharedPetManager().IsOppoChannel)) ? "购买" : "解锁";
                } else
                    labBtn.text = "召唤";
                item = PayConfigManager.getPayConfig(mPet.unlockPayConfigId);
            }
            // Only the first positive price among coin, diamond and money is prefixed to the
            // button, with note type 3, 2 or 1. For example, diamond 60 on 一键进化 gives 60钻石一键进化. A
            // missing config leaves no price.
            if (item != null) {
                if (item.priceInCoin > 0) {
                    DataController.instance.TryShowPaymentNote(labPayAnnotate, 0, 3);
                    labBtn.text = (item.priceInCoin + "金币" + labBtn.text);
                } else if (item.priceInDiamond > 0) {
                    DataController.instance.TryShowPaymentNote(labPayAnnotate, 0, 2);
                    labBtn.text = (item.priceInDiamond + "钻石" + labBtn.text);
                } else if (item.priceInMoney > 0) {
                    DataController.instance.TryShowPaymentNote(labPayAnnotate, 0, 1);
                    labBtn.text = (item.priceInMoney + "元" + labBtn.text);
                }
            }
        }
        Item skillItem = ItemManager.instance.GetItem(mSkill.itemId);

        PetModelManager petManager = PetModelManager.SharedPetModelManager();

        labName.text = ItemManager.instance.GetItem(mPet.m_PetId).name;

		foreach(ItemID id in models.Keys) {
            var tmpModel = models[id];
            if (tmpModel.defaultObj != null) {
                tmpModel.defaultObj.gameObject.SetActive(false);
            }
            if (tmpModel.petModel != null) {
                tmpModel.petModel.gameObject.SetActive(false);
            }
        }

        ItemID iid = (ItemID)mPet.m_PetId;

        PetShownModel model = null;

        // A cached placeholder that is not a prefab is swapped for the prefab model once the
        // manager has one. The placeholder is detached and destroyed, and its cache entry is
        // replaced.
        if (models.ContainsKey(iid)) {
            model = models[iid];
            if (!model.isPrefab) {
                if (petManager.HasPetModel(iid)) {
                    var petModel = petManager.getPetShownModel(iid);
                    if (petModel.isPrefab) {
                        models[iid] = petModel;
                        model.defaultObj.transform.parent = null;
                        GameObject.Destroy(model.defaultObj.gameObject);
                        model = petModel;
                    }
                }
            }
		} else
        {
            model = petManager.getPetShownModel(iid);
			models.Add(iid, model);
		}

		GameObject tmpObj = null;

        if (model.isPrefab) {
            tmpObj = model.petModel.gameObject;
        } else {
            tmpObj = model.defaultObj.gameObject;
        }

        // Only unparented objects are attached. The local position read beforehand is written back
        // because assigning a parent keeps world position; scale and rotation are reset.
        if(tmpObj.transform.parent == null)
        {
			Vector3 lp = tmpObj.transform.localPosition;
			tmpObj.transform.parent = rlModelContainer;
			tmpObj.transform.localPosition = lp;
			tmpObj.transform.localScale = Vector3.one;
			tmpObj.transform.localEulerAngles = Vector3.zero;
		}

		tmpObj.SetActive(true);

        UIMusicManager.instance.PlayPetGetTip(true);
        // Prefab models bind at EvolveLevel + 1 when previewing an evolution and at -1 otherwise,
        // then play the select animation; placeholders get neither.
        if (model.isPrefab) {
            if (isEvolve) {
                model.petModel.BindPet(mPet.m_PetId, mPet.EvolveLevel + 1);
            } else {
                model.petModel.BindPet(mPet.m_PetId, -1);
            }
            model.petModel.PlayWeaponSelect();
        }
    }

	/// <summary>
	/// An owned pet outside evolution is equipped only when a normal or PVE run UI exists. Every
	/// other case goes to dealPay with the evolve or unlock pay config.
	/// </summary>
	public void OnBuy() {


		if (hasSkill && !isEvolve) {
            if (GameRunUI.instance != null || UIPVEGameRun.instance!=null ) {
                CheckModel();
            }
        } else {
            PayConfigItem payConfig;
            EvolveInfo evolveInfo = null;
            if (isEvolve) {
                evolveInfo = PetManager.SharedPetManager().getEvolutionData((ItemID)mPet.m_PetId, mPet.m_Level);
                payConfig = PayConfigManager.getPayConfig(evolveInfo.quickEvolvePayConfigId);
            } else {
                payConfig =	PayConfigManager.getPayConfig(mPet.unlockPayConfigId);
            }

			if (isEvolve) {
				LogSender.SaveIntentPayInfo(PayReason.PayReason_Evolution_Pet, mPet.m_PetId, evolveInfo.evolveLevel-1,
                    mPet.m_Level, PayPos.PayPos_EquipShop_PetInfo_OnBut_EvPet, "");
				PetUpgradeController.dealPay(payConfig, (ItemID)mPet.m_PetId, false, true, false, evolveInfo.level + 1, false);
			} else {

				LogSender.SaveIntentPayInfo(PayReason.PayReason_Unlock_Pet, mPet.m_PetId, 1,
                    -1, PayPos.PayPos_EquipShop_PetInfo_OnBut_UnlockPet, "");

				PetUpgradeController.dealPay(payConfig, (ItemID)mPet.m_PetId, true, false, false, 1, false);
			}
        }
    }

    /// <summary>
    /// With result set, GAME_PVE_GRATE picks the next screen and the game stays paused. Any value
    /// but -1 shows the level-over UI, and -1 shows the score count panel. Without result, the run
    /// is unpaused.
    /// </summary>
    public void OnClose() {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChange);
        GameEventDispatcher.removeListener("PetModelDownloadEvent", OnPetModelDownEvent);
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnUpgradeEvent);
        if (result) {
            int val = GameDataManager.getVali(G_DataType.GAME_PVE_GRATE, false);
            if (val != -1) {
                GameLevelOverUI.Show();
            } else {
                UIManager.instance.ShowPanel(UIName.ScoreCountUI);
            }
        } else {
            LTUIInterface.instance.setGameRunPause(false);
        }
        UIManager.instance.HidePanel(Name, false);
        LTUIInterface.instance.getInterface().SetBossStop(false);
    }

    /// <summary>
    /// A missing pet model opens the download UI, and the download event equips the pet later. If
    /// the model exists, the pet is equipped for whichever run UI is present.
    /// </summary>
    void CheckModel() {
        if (!PetModelManager.SharedPetModelManager().HasPetModel((ItemID)mPet.m_PetId)) {
            PetDownloadUI.Show((ItemID)mPet.m_PetId, true);
        } else {
            if (GameRunUI.instance != null) {
                Equip();
            } else if (UIPVEGameRun.instance != null) {
                EquipPVE();
            }
        }
    }

    public void OnItemCountChange(object sender, GameEvent evt) {
        int item_id = (int)((ItemCountChangeEvent)evt).itemId;
        if (item_id == mPet.m_PetId) {
            CheckModel();
            RefreshPage();
        }
    }

    public void OnUpgradeEvent(object sender, GameEvent evt) {
        int item_id = (int)((ItemUpgradeEvent)evt).itemId;
        if (item_id == mPet.m_PetId) {
            CheckModel();
        }
    }

    public void OnPetModelDownEvent(object sender, GameEvent evt) {
        int petId = ((PetModelDownloadEvent)evt).petId;
        if (petId == mPet.m_PetId) {
            if (GameRunUI.instance != null) {
                Equip();
            } else {
                EquipPVE();
            }
        }
    }

    /// <summary>
    /// Returns early without the in-game model. Otherwise it records the level pet, rebuilds the
    /// skill UI with the pet's atlas, activates the pet and closes the popup.
    /// </summary>
    void Equip() {
        if (!PetModelManager.SharedPetModelManager().HasPetGameModel(mPet.m_PetId)) return;
        GameDataManager.setVal(G_DataType.LEVEL_PET, mPet.m_PetId);


        GameRunUI.instance.mUISKillManager.init(mPet.m_PetId, GameRunUI.instance.getAtlas(mPet.m_PetId));
        PetManager.SharedPetManager().ActivatePet(mPet.m_PetId);
		OnClose();


    }

    void EquipPVE() {
        if (!PetModelManager.SharedPetModelManager().HasPetGameModel(mPet.m_PetId)) return;
        GameEventDispatcher.dispatcherEvent(this, new PetEquipeStatusChangeEvent(mPet.m_PetId));
        OnClose();
    }
}
