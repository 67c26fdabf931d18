/*
 * Shows a level gift or level-clear reward read from ModelLevel_ReadDatas, either as one item
 * shown as a 3D model (gift type 2) or as a centred row of pooled item widgets. isResult picks the
 * mode: the gift page waits for its buttons, while the reward page shows the gift's note and
 * closes on any touch. Collecting grants the items, lists what was gained and starts the outro.
 * When the outro ends, onAnimaEvent closes the panel and runs the callback once. isForce blocks
 * the close button while a guided type-2 gift is not yet owned, and is passed on to the item page
 * opened after collecting.
 */
using UnityEngine;
using ItemManger;
using System.Collections.Generic;


public class LevelRewardUI : MonoBehaviour
{

    public const string Name = "LevelRewardUI";

    public UILabel labTitle;
    public GuideNoteUI mNoteUI;

    public GameObject objRewardModel;
    private float itemWidth = 160;
    public Vector3 modelPosOfRole = new Vector3(0, -300, 0);

    public Vector3 modelPosOfWeapon = Vector3.zero;

    private bool isResult;
    private List<DropItem> rewards = new List<DropItem>();

    public LTAnimation anima;

    public Transform tranRwardContainer;
    public UIAutoFitSprite spAutoIcon;

    public GameObject uiButton;
    public GameObject spFinger;
    public float TimeToHide;

    public static LevelRewardUI instnce;
    /// <summary>
    /// Static pool of row widgets, reused by index across showings.
    /// </summary>
    private static List<LevelRewardItemUI> scripts = new List<LevelRewardItemUI>();

    private LevelGiftInfo mGiftInfo;
    private GameObject rlItemModel;

    private LTRotateGUI mRotateAnima;
    public GameObject rlEffectForRoleAndWeapon;

   /// <summary>
   /// True while a guided gift page must not be closed without collecting.
   /// </summary>
   private bool isForce = false;



    void Awake()
    {
        instnce = this;
        anima.callback += new LTAnimation.onAnimaEvent(onAnimaEvent);
    }


    private CallBack_Void callBackFunc = null;

    /// <summary>
    /// Stores the callback before ShowPage. It runs once, when the outro finishes.
    /// </summary>
    public static void Show(bool isResult, int level, int giftId, Transform tran = null, CallBack_Void callback = null)
    {
        UIManager.instance.ShowPanel(Name, 300);

        instnce.callBackFunc = callback;
        instnce.ShowPage(isResult, level, giftId, tran);
    }

    public void ShowPage(bool isResult, int level, int giftId, Transform tran = null)
    {
        // Clears everything left by the previous showing: the icon, effect, model, spin component
        // and container rotation.
        spAutoIcon.sprite.gameObject.SetActive(false);

        if (rlEffectForRoleAndWeapon != null)
        {
            rlEffectForRoleAndWeapon.SetActive(false);
        }

        if (rlItemModel != null)
        {
            // The model is unparented first so it leaves the container now, since Destroy only
            // takes effect after the frame.
            rlItemModel.transform.parent = null;
            Destroy(rlItemModel);
        }

        if (mRotateAnima != null)
        {
            Destroy(mRotateAnima);
        }

        // Undoes any rotation that a removed LTRotateGUI left on the container.
        tranRwardContainer.localEulerAngles = Vector3.zero;
        if (anima != null)
        {
			((LTPopUpAnimation)anima).mTarget = null;
        }
        this.isResult = isResult;

        mGiftInfo = ModelLevel_ReadDatas.Alldata.giftInfos[giftId];

        // Only a gift page can be forced, and only for a guided gift. Type 2 gets a second check
        // at the end.
        isForce = isResult && mGiftInfo.isGuid;

        if (isResult)
        {
            if (mNoteUI != null)
            {
                mNoteUI.Hide(true);
            }

            labTitle.text = "第" + level + "关大礼包";
            uiButton.SetActive(true);
            spFinger.SetActive(true);
            // The finger's visibility follows isGuid; the line before only resets it.
            spFinger.SetActive(mGiftInfo.isGuid);

            if (anima != null)
            {
                anima.timerToEnd = 0f;
            }
        }
        else
        {
            labTitle.text = "第" + level + "关过关奖励";
            // The reward page gives the animation a timer of 5 and shows the gift's message,
            // instead of the 0 timer and buttons used by the gift page.
            anima.timerToEnd = 5;
            mNoteUI.Show(mGiftInfo.showMsg);

            uiButton.SetActive(false);
            spFinger.SetActive(false);
        }
  

        if (anima != null)
        {
            if (tran != null)
            {
                ((LTPopUpAnimation)anima).mTarget = tran;
            }
            anima.startIntro(false);
        }

       


        rewards.Clear();
        int itemCount = 0;
        DropItem drop_item;
        Item item;
		// special modeling effects
        if (mGiftInfo.type == 2)
        {
            if (rlEffectForRoleAndWeapon != null)
            {
                rlEffectForRoleAndWeapon.SetActive(true);
            }

            // Type 2 uses only the first reward id and shows that item as a model.
            drop_item = ModelLevel_ReadDatas.Alldata.DropLists[mGiftInfo.rewardIds[0]];
            item = ItemManager.instance.GetItem(drop_item.Item_ID);
            rewards.Add(drop_item);

            // AddItemModel can return null, in which case the sprite icon is shown instead.
            GameObject temp = ModelLevel_ReadDatas.self.Data_interface.getInterface().AddItemModel(item);


            if (temp != null)
            {
                rlItemModel = temp;
                rlItemModel.SetActive(true);
                // Assigning a parent keeps the world transform, so the local scale and rotation
                // are saved here and restored after reparenting.
                Vector3 tempScale = rlItemModel.transform.localScale;
                Vector3 tempRot = rlItemModel.transform.localEulerAngles;
                rlItemModel.transform.parent = tranRwardContainer;
                // Moves the model and all its children onto the UI2 layer.
                NGUITools.SetLayer(rlItemModel, LayerMask.NameToLayer("UI2"));
                rlItemModel.transform.localScale = tempScale;
                rlItemModel.transform.localEulerAngles = tempRot;


                // Weapons spin about Y at speed 50 through a component on the container. Roles sit
                // lower, at modelPosOfRole.
                if (item.tag == "weapon")
                {
                    mRotateAnima = tranRwardContainer.gameObject.AddComponent<LTRotateGUI>();
                    mRotateAnima.Axis = Vector3.up;
                    mRotateAnima.Speed = 50;

                    rlItemModel.transform.localPosition = modelPosOfWeapon;
                }
                else if (item.tag == "role")
                {
                    rlItemModel.transform.localPosition = modelPosOfRole;
                }
            }
            else
            {

                spAutoIcon.sprite.gameObject.SetActive(true);
                spAutoIcon.SetNameAndAtlas(item.spriteName, null);

            }

        }
        else
        {
            itemCount = mGiftInfo.rewardIds.Count;

            LevelRewardItemUI itemScript;
            for (int i = 0; i < itemCount; i++)
            {
                drop_item = ModelLevel_ReadDatas.Alldata.DropLists[mGiftInfo.rewardIds[i]];
                item = ItemManager.instance.GetItem(drop_item.Item_ID);

                if (scripts.Count > i)
                {
                    itemScript = scripts[i];
                }
                else
                {
                    GameObject itemObj = Object.Instantiate(objRewardModel) as GameObject;
                    itemObj.transform.parent = tranRwardContainer;
                    itemObj.transform.localScale = Vector2.one;
                    itemScript = itemObj.GetComponent<LevelRewardItemUI>();
                    scripts.Add(itemScript);
                }


                rewards.Add(drop_item);

                string spName = item.spriteName;
                if (item.itemId == 2)
                {
                    spName = "shop_2";

                }

                // Centres the row on zero: for 4 items, i - 1.5 times 160 gives x -240, -80, 80
                // and 240.
                itemScript.Show(spName, drop_item.Item_num, new Vector3(itemWidth * (i - (itemCount - 1) / 2.0f), 0, 0));
            }

        }


        // For type 2, itemCount is still 0, so every pooled widget is hidden.
        for (int i = itemCount; i < scripts.Count; i++)
        {
            scripts[i].gameObject.SetActive(false);
        }


        // An item the player already owns (Count > 0) lifts the force, so the page can be closed.
        if (isForce && mGiftInfo.type == 2)
        {
            item = ItemManager.instance.GetItem(rewards[0].Item_ID);
            if (item.Count > 0)
            {
                isForce = false;
            }
            else
            {
                isForce = true;
            }
        }
    }




    void Update()
    {
        // The reward page closes on any touch, while gift pages wait for a button.
        if (!isResult && (Input.touchCount > 0))
        {
            Hide();
        }
    }


    public void OnClose()
    {
        // A forced gift page ignores the close button until the reward is collected.
        if (isForce)
        {
            return;
        }
        Hide();
    }

    public void OnCollect()
    {

        string msg = "";


        Item item;
        // Type 2 grants one copy only if the item is not owned, whatever Item_num says. It then
        // opens the gift's pageId through the data interface, passing isForce and the item id.
        if (mGiftInfo.type == 2)
        {
            item = ItemManager.instance.GetItem(rewards[0].Item_ID);
            if (item.Count > 0)
            {
                isForce = false;
            }
            else
            {
                ItemManager.instance.AddItem(item.itemId, 1);
                msg += "获得" + item.name + " x 1\n";
                isForce = true;
            }
            ModelLevel_ReadDatas.self.Data_interface.getInterface().ShowPage(mGiftInfo.pageId, isForce, null, item.itemId);
        }
        else
        {
            int c = rewards.Count;
            for (int i = 0; i < c; i++)
            {
                item = ItemManager.instance.GetItem(rewards[i].Item_ID);
                ItemManager.instance.AddItem(item.itemId, rewards[i].Item_num);
                msg += "获得" + item.name + " x " + rewards[i].Item_num + "\n";
            }
        }


        // An already owned type-2 item leaves msg empty, so no tip appears.
        if (!string.IsNullOrEmpty(msg))
        {
            UIManager.instance.showAlertTip(msg);
        }
       
        Hide();
    }



    public void Hide()
    {
        if (anima != null)
        {
            // Starts the outro only from the intro states, so repeated touches during the outro do
            // nothing.
            if (anima.mStatus == LTAnimation.AnimaStatus.Intro || anima.mStatus == LTAnimation.AnimaStatus.Intro_End)
            {
                anima.timerToEnd = 0;
                anima.reset();
                anima.startOutro();
            }
        }
    }

    public void onAnimaEvent(LTAnimation target, bool intro, bool finish)
    {
        if (finish)
        {
            if (!intro)
            {
                UIManager.instance.HidePanel(Name, false);
                if (null != callBackFunc)
                {
                    callBackFunc();
                    // Cleared after use so the callback fires once per Show.
                    callBackFunc = null;
                }
            }
        }
        else
        {
            // On an outro event that is not the finish, the reward page hides its note.
            if (!isResult && !intro)
            {
                mNoteUI.Hide(false);
            }
        }
    }


}
