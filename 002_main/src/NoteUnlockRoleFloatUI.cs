/*
 * Floating badge that advertises unlocking the role tied to DataController.noteWeaponId. Its
 * visibility is re-evaluated on enable and whenever NoteUnlockRoleStateEvent fires; the listener
 * is added in Awake and removed in OnDestroy. Tapping it moves the role camera, pauses a running
 * game and opens NoteBuyWeaponUI with OnBackFromUnLockRole as the close callback, which restores
 * camera and play. Show and Hide go through the LTAnimation when one exists and toggle the object
 * directly otherwise.
 */
using System;
using UnityEngine;

public class NoteUnlockRoleFloatUI : MonoBehaviour
{
    private const string NoteUnlockRoleStateEventName = "NoteUnlockRoleStateEvent";
    /// <summary>
    /// Compared with the name of the topmost ancestor below the UI root; while the boss activity is
    /// open, the badge stays hidden inside this panel.
    /// </summary>
    private const string GameLevelPanelName = "Game_LevelPanel(Clone)";
    /// <summary>
    /// Hero index threshold: indices below 5 use the old atlas, 5 and above the new one.
    /// </summary>
    private const int MaxOldRoleCount = 5;

    public LTAnimation mAnima;
    public UISprite spLogo;


    void Awake()
    {
        // Falls back to an LTAnimation on the same object; if there is none, Show and Hide simply
        // set the object active or inactive.
        if (mAnima == null) mAnima = GetComponent<LTAnimation>();
        GameEventDispatcher.addListener(NoteUnlockRoleStateEventName, OnFloatChangeListener);
    }

    void OnEnable()
    {
        CheckNeedNoteUnlockRole();
    }

	//动态遍历到父节点，寻找出装有自己的面板名称
	string FindContainerPanel(){
		// Climbs until the parent is null or the UI root, then returns that ancestor's name, or
		// this object's own name if it is already top-level. Any exception yields an empty string.
		try{
			var t = transform;
			while(t.parent != null && t.parent != UIManager.instance.UIRoot)
			{
				t = t.parent;
			}
			return t.gameObject.name;
		}catch{
			return "";
		}
	}

    public void CheckNeedNoteUnlockRole()
	{
        // Shows only when the setting value is not -15, DataController exists, noteWeaponId is
        // positive, and either the boss activity is off or the badge is outside the level panel.
        // Otherwise it hides at once with force.
        if (-15 != GameDataManager.getVali(G_DataType.DataType_SetingValue, false)
			&& null != DataController.instance 
            && DataController.instance.noteWeaponId > 0
            && (!ServerData.GetBoolParam("isOpenBossActivity", false)
                || (ServerData.GetBoolParam("isOpenBossActivity", false) && FindContainerPanel() != GameLevelPanelName)))
		{
            Show();
        }
        else
		{
            Hide(true);
        }
    }

    //扩大按钮区域
    public void onclick()
    {
        //不再做任何逻辑，放大input区域，让关闭按钮可接收到点击事件
    }

    public void OnClickToUnlockRole()
    {
        if (RoleCamera.instance != null)
        {
            RoleCamera.instance.back(2);
        }

        // The run is paused only when the recorded run distance is non-zero.
        if (GameDataManager.getVali(G_DataType.DataType_RecordRunDistance, false) != 0)
        {
            LTUIInterface.instance.setGameRunPause(true);
        }
        //去解锁人物
        NoteBuyWeaponUI.Show(DataController.instance.noteWeaponId, OnBackFromUnLockRole);
    }


    /// <summary>
    /// Runs inside NoteBuyWeaponUI.Back, before that panel hides. Resuming is skipped while the
    /// role property panel or the pause UI is active, so those keep the game paused.
    /// </summary>
    public void OnBackFromUnLockRole()
    {
        if (RoleCamera.instance != null)
        {
            RoleCamera.instance.front(4);
        }

        if (GameDataManager.getVali(G_DataType.DataType_RecordRunDistance, false) != 0)
        {
            if ((RolePropertyPanel.instance != null && RolePropertyPanel.instance.gameObject.activeSelf)
                || (GamePauseUI.instance != null && GamePauseUI.instance.gameObject.activeSelf))
            {
                return;
            }
            LTUIInterface.instance.setGameRunPause(false);
        }
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener(NoteUnlockRoleStateEventName, OnFloatChangeListener);
    }


    /// <summary>
    /// Same restore as OnBackFromUnLockRole, but it resumes without checking other open panels.
    /// </summary>
    public void OnBackFromShop()
    {
        if (RoleCamera.instance != null)
        {
            RoleCamera.instance.front(4);
        }

        if (GameDataManager.getVali(G_DataType.DataType_RecordRunDistance, false) != 0)
        {
            LTUIInterface.instance.setGameRunPause(false);
        }
    }

    /// <summary>
    /// An active badge replays its intro only from the In or IntroMerge states; other states leave
    /// the animation as it is.
    /// </summary>
    public void Show()
    {
        if (mAnima != null)
        {
            if (!gameObject.activeSelf)
            {
                mAnima.startIntro(false);
            }
            else if (mAnima.mStatus == LTAnimation.AnimaStatus.AnimaStatus_In
                  || mAnima.mStatus == LTAnimation.AnimaStatus.AnimaStatus_IntroMerge)
            {
                mAnima.startIntro(false);
            }

        }
        else
        {
            gameObject.SetActive(true);
        }
        Item item = ItemManager.instance.GetItem(DataController.instance.noteWeaponId);
        WeaponProperty weapon = WeaponConfig.getWeaponVO(item.itemId);
        // The first underscore-separated token of the weapon sprite name is taken, its first four
        // characters are dropped, and the rest is parsed and reduced by one. Example: "abcd7_x"
        // gives "7", so index 6 and the new atlas.
        string[] todoName = weapon.spriteName.Split('_');
		int index = int.Parse(todoName[0].Substring(4,todoName[0].Length - 4)) - 1;
		// The atlas and sprite are set only when SelectModePanel exists; the sprite name comes
		// from the item, not the weapon.
		if(null != SelectModePanel.instance){
			if(index >= MaxOldRoleCount){
				spLogo.atlas = SelectModePanel.instance.NewHeroAtlas;
			}else{
				spLogo.atlas = SelectModePanel.instance.OldHeroAtlas;
			}
			spLogo.spriteName = item.spriteName;
		}
    }

    /// <summary>
    /// Force, or having no animation, deactivates at once; otherwise the outro starts only from the
    /// Out or Idle states.
    /// </summary>
    public void Hide(bool force)
    {
        if (force || mAnima == null)
        {
            gameObject.SetActive(false);
        }
        else
        {
            if (mAnima.mStatus == LTAnimation.AnimaStatus.AnimaStatus_Out
               || mAnima.mStatus == LTAnimation.AnimaStatus.AnimaStatus_Idle)
            {
                mAnima.startOutro();
            }

        }
    }

    /// <summary>
    /// The cast throws for other event types; that exception, like any from the check, is
    /// swallowed.
    /// </summary>
    public void OnFloatChangeListener(System.Object sender, GameEvent evt)
    {
        try
        {
            NoteUnlockRoleStateEvent e = (NoteUnlockRoleStateEvent)evt;
            CheckNeedNoteUnlockRole();
        }
        catch (Exception)
        {

        }
    }
}
