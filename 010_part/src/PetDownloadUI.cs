/*
 * Shows a progress panel while one pet asset, or every pet when the id is 0, downloads through
 * PetModelManager, and polls that download each frame to fill a bar and label. Show relies on
 * Awake having stored the single instance first. The load callback marks the page finished,
 * reports the result and can activate the pet; closing before then asks for confirmation, and
 * confirming cancels the download.
 */
using UnityEngine;

public class PetDownloadUI : MonoBehaviour {
	public const string Name = "PetDownloadUI";
	static PetDownloadUI instance;
	
	private bool isFinish = false;
	private bool equipe = false;
	
	public UISprite spProgress;
	public UILabel labProgress;
	public UISprite spLogo;
	public UILabel labDesc;
	
	/// <summary>
	/// 预览精灵贴图对象
	/// </summary>
	public GameObject TexturePet;
	public GameObject TextureRole;
	
	private ItemID mPetId;
	private float progress;
	private PetModelManager petModelMgr;
	
	void Awake()
	{
		instance = this;
	}
	
	public static void Show(ItemID petId, bool equipe, int depth = -1)
	{
		// With no depth given, the panel sits 1100 above the top panel's distance, e.g. top panel
		// z of -300 gives depth 1400.
		depth = depth < 0 ? (int)Mathf.Abs(UIManager.instance.GetTopPanel().transform.localPosition.z) + 1100 : depth;
		UIManager.instance.ShowPanel(Name, depth);
		instance.RefreshPage(petId, equipe);
	}

    void RefreshPage(ItemID petId, bool equipe)
    {
        isFinish = false;
        this.mPetId = petId;
        this.equipe = equipe;
        // The bar is a vertical scale, so y of 0 shows an empty bar until Update fills it.
        this.spProgress.transform.localScale = new Vector3(1, 0, 1);
        this.progress = 0;

        this.TexturePet.gameObject.SetActive(true);
        this.TextureRole.gameObject.SetActive(false);

        this.petModelMgr = PetModelManager.SharedPetModelManager();
        if ((int)petId > 0)
        {
            Item it = ItemManager.instance.GetItem(petId);
            Pet pet = PetManager.SharedPetManager().getPet(petId);
        }
        // Id 0 selects the download of all pets, which is requested with -1.
        if (petId == 0)
            DownloadAll();
        else Download();

        PetManager.SharedPetManager().mInf.PlayDownloadPet();
    }
	
	public void Download()
	{
		petModelMgr.DownloadPetAsset((int)mPetId, OnLoadResult);
	}
	
	public void DownloadAll()
	{
		petModelMgr.DownloadPetAsset(-1, OnLoadResult);
	}
	
	void OnLoadResult()
	{
        isFinish = true;

        if (this.petModelMgr.HasPetGameModel((int)mPetId))
        {
            PetManager.SharedPetManager().mInf.PVEPetDownloadResult();

            if (equipe)
            {
                PetManager.SharedPetManager().ActivatePet((int)mPetId);
            }
        }
	}

    void Update()
    {
        if (this.isFinish) return;

        //下载全部宠物
        if (this.mPetId == 0 && PetModelManager.downPetCount <= 0)
        {
            ClosePage(true);
            return;
        }

        PetModelManager pmgr = PetModelManager.SharedPetModelManager();
        if (null == pmgr.m_PetAssetFromWWW) return;

        // Finished pets count as whole shares plus the current file's share, e.g. 2 of 4 done and
        // current at 0.5 gives 2*0.25 + 0.5/4 = 0.625.
        if (this.mPetId == 0)
            progress = PetModelManager.hasDownPetCount * (1f / PetModelManager.downPetCount) + pmgr.m_PetAssetFromWWW.progress / PetModelManager.downPetCount;
        else
            progress = pmgr.m_PetAssetFromWWW.progress;

        // The "p2" format prints a percentage with two decimals, e.g. 0.625 as about 62.50 %.
        labProgress.text = string.Format("{0:p2}", progress);
        spProgress.transform.localScale = new Vector3(1, progress, 1);
        if (progress >= 1)
        {
            ClosePage(true); 
            isFinish = true;
        }
    }
    /// <summary>
    /// 关闭
    /// </summary>
    public void OnClose()
    {
        // Before finishing, closing goes through a two-button dialog whose answer reaches OnCanel.
        if (this.isFinish) ClosePage(true); else ConfirmDialogUI.Show(OnCanel, DialogType.Double_Button, "确认要取消下载该精灵么?");
    }	
	
	void ClosePage(bool force = false)
	{
		UIManager.instance.HidePanel(Name, false);
        // The confirmation dialog is hidden too, so a prompt opened before completion does not
        // outlive the panel.
        ConfirmDialogUI.Hide();
	}
	
	/// <summary>
	/// 放弃下载
	/// </summary>
	public void Cancel()
	{
		// The cancel request is sent only while the download is still running; the page closes
		// either way.
		if (!isFinish)
		{
			isFinish = true;
			PetModelManager.SharedPetModelManager().CancelDownLoadPetAsset();
		}
		ClosePage(true);
	}
	
	/// <summary>
	/// 放弃下载回调
	/// </summary>
	public void OnCanel(bool result)
	{
		if(result)
		{
			Cancel();
		}
	}
}
