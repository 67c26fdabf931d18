using UnityEngine;

/// <summary>
/// The pet page: one pet with its name, level and model, and the call (unlock) button, which
/// the timed cheap offer (PlayerUtils "NeedShowCheapBtn") replaces while it runs. Show returns
/// whether the page was opened. On close it runs the close callback and then the back callback.
/// A level that wants a pet (ActiveLevelWithoutPet, whose ids are no pet's) gets the role's pet
/// and its level panel back on close. A pet called on the page goes along.
/// </summary>
public class UIPetMain : MonoBehaviour
{
    public const string Name = "PetMainPanel";

    public static UIPetMain instance;

    public UILabel labPetName;
    public UILabel labPetLevel;
    public UISprite spPetIcon;
    public GameObject btnCallPet;
    public GameObject cheapBuyObj;
    public GameObject rlArrows;
    public Transform modelContainer;

    private int mPetId;
    private CallBack_Void onCloseEvt;
    private CallBack_Void onBackEvt;
    private GameObject mPetModel;

    void Awake()
    {
        instance = this;
    }

    public static bool Show(EnterPetFrom from, int petId, int roleId, int depth, bool canSwitchPet, CallBack_Void onClose = null, CallBack_Void onBack = null)
    {
        if (depth < 0)
        {
            depth = UIManager.instance.GetTopPanelZ() + 500;
        }
        UIManager.instance.ShowPanel(Name, depth);
        if (from == EnterPetFrom.ActiveLevelWithoutPet)
        {
            petId = RoleConfig.getRoleShownConfig(GameDataManager.getCurrentRoleId()).petId;
            onBack = delegate { GameLevelDescUI.Show(ModelLevel_Gamelevel.self.curSelectLevelId); };
        }
        instance.onCloseEvt = onClose;
        instance.onBackEvt = onBack;
        instance.rlArrows.SetActive(canSwitchPet);
        instance.ShowPet(petId);
        return true;
    }

    private void ShowPet(int petId)
    {
        mPetId = petId;
        Pet pet = PetManager.SharedPetManager().getPet((ItemID)petId);
        Item item = ItemManager.instance.GetItem(petId);
        labPetName.text = item.name;
        labPetLevel.text = pet.m_Level + "/" + pet.MaxLevel;
        spPetIcon.spriteName = item.spriteName;

        bool owned = PetManager.SharedPetManager().IsPetUnlock((ItemID)petId);
        btnCallPet.SetActive(!owned);
        cheapBuyObj.SetActive(!owned && PlayerUtils.GetInt("NeedShowCheapBtn", 0) == 1);

        DestroyModel();
        PetShownModel shown = PetModelManager.SharedPetModelManager().getPetShownModel((ItemID)petId);
        mPetModel = shown.isPrefab ? shown.petModel.gameObject : shown.defaultObj.gameObject;
        mPetModel.transform.parent = modelContainer;
        mPetModel.transform.localPosition = Vector3.zero;
        mPetModel.transform.localScale = Vector3.one;
        mPetModel.SetActive(true);
    }

    /// <summary>Whether the cheap offer button is shown in place of the call button.</summary>
    public bool isCheapBuyShow()
    {
        return cheapBuyObj.activeSelf;
    }

    /// <summary>Unlocks the pet: coin or diamond first, otherwise a payment (or the cheap offer).</summary>
    public void CallPet(int petId)
    {
        Pet pet = PetManager.SharedPetManager().getPet((ItemID)petId);
        PayConfigItem payConfig = PayConfigManager.getPayConfig(pet.unlockPayConfigId);
        NewPayManager.dealPetPay(payConfig, petId, true, false, false, 1, false, OnCallPetResult);
    }

    private void OnCallPetResult(bool result)
    {
        if (result && gameObject.activeSelf)
        {
            PetManager.SharedPetManager().ActivatePet(mPetId);
            ShowPet(mPetId);
        }
    }

    private void DestroyModel()
    {
        if (mPetModel != null)
        {
            Destroy(mPetModel);
            mPetModel = null;
        }
    }

    /// <summary>Drops the pet model when the page is hidden (LoadingInGame also calls it before a run).</summary>
    public void OnDisable()
    {
        DestroyModel();
    }

    public void OnClose()
    {
        UIMusicManager.instance.PlayButton(true);
        UIManager.instance.HidePanel(Name, false);
        CallBack_Void close = onCloseEvt;
        CallBack_Void back = onBackEvt;
        onCloseEvt = null;
        onBackEvt = null;
        if (null != close)
        {
            close();
        }
        if (null != back)
        {
            back();
        }
    }
}
