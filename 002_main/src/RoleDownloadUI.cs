/*
 * Progress dialog for downloading a role's assets. Show opens it, by default 2000 above the top
 * panel's depth, and RefreshPage resets the bar and starts the download. Update polls the
 * manager's WWW progress. On success, OnLoadResult closes the dialog and refreshes the open role,
 * weapon and PVE selection panels. Closing early asks for confirmation first.
 */
using UnityEngine;

public class RoleDownloadUI : MonoBehaviour
{
    public const string Name = "RoleDownloadUI";
    private static RoleDownloadUI instance;

    public UISprite spProgress;
    public UILabel labProgress;
    public UISprite spLogo;
    public UILabel labDesc;

    private ItemID mRoleID;
    
    private float progress;

    private RoleModelManager RoleModelMgr;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
	}

    public static void Show(ItemID RoleId, int depth = -1)
    {
        if (depth < 0)
        {
            // Example: a top panel at local z of -3000 gives depth 5000.
            depth = (int)Mathf.Abs(UIManager.instance.GetTopPanel().transform.localPosition.z) + 2000;
        }
        UIManager.instance.ShowPanel(Name, depth);
        instance.RefreshPage(RoleId);
    }

    private void RefreshPage(ItemID RoleId)
    {
        isFinish = false;
        mRoleID = RoleId;
        // The bar's Y scale is its fill, from 0 empty to 1 full.
        spProgress.transform.localScale = new Vector3(1, 0, 1);
        progress = 0;
        RoleModelMgr = RoleModelManager.instance;
        if (RoleId > 0)
        {
            Item item = ItemManager.instance.GetItem(RoleId);
            RoleShownConfig config = RoleConfig.getRoleShownConfig(RoleId);
        }
        PetManager.SharedPetManager().mInf.PlayDownloadRole();
        RoleModelMgr.DownloadRole((int)mRoleID, OnLoadResult);
    }

    void OnLoadResult(bool ret)
    {
        if (ret)
        {
            isFinish = true;
            OnClose();
            if (null != RolePropertyPanel.instance && RolePropertyPanel.instance.isUIActive)
            {
                RolePropertyPanel.instance.ShowRoleModel();
            }
            if (null != WeaponPropertyPanel.instance)
            {
                WeaponPropertyPanel.instance.RefreshPage();
            }
            if (null != UIPVESelect.instance)
            {
                UIPVESelect.instance.DownFinishToHelp();
            }
        }
    }

    /// <summary>
    /// Stops Update polling and lets OnClose hide without prompting; set on success, when progress
    /// reaches 1, or after a confirmed cancel.
    /// </summary>
    private bool isFinish = false;
    void Update()
    {
        if (isFinish)
        {
            return;
        }
        if (null!= RoleModelMgr.m_RoleAssetFromWWW)
        {
            progress = RoleModelMgr.m_RoleAssetFromWWW.progress;
            // The p2 format shows a percentage with two decimals, e.g. 0.4567 displays as about
            // 45.67%.
            labProgress.text = string.Format("{0:p2}", progress);
            spProgress.transform.localScale = new Vector3(1, progress, 1);
            if (progress >= 1)
            {
                isFinish = true;
            }
        }
        else
        {
            return;
        }
	}

    public void OnClose()
    {
        if (isFinish)
        {
            UIManager.instance.HidePanel(Name, false);
            ConfirmDialogUI.Hide();
        }
        else
        {
            // The download is still running, so ask first; OnCanel receives the answer.
            ConfirmDialogUI.Show(OnCanel, DialogType.OkCancel, "确认要取消下载该角色么?", -1);
        }
    }
    public void OnCanel(bool result)
    {
        if (result)
        {
            RoleModelManager.instance.CancelDownLoadRoleAsset();
            // Marking finished first makes the following OnClose take the hide branch instead of
            // prompting again.
            isFinish = true;
            OnClose();
        }
    }
}
