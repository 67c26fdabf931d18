/*
 * Shows a cross-promotion button fed by GMGSDK data, started on iOS only. OnEnable sets the
 * manager's show flag from an item count and calls Init. Init takes the first promotion entry when
 * the manager allows it, copies it into a PromotionDataVO and downloads its icon, banner and
 * detail image one after another. Each successful download reruns a callback that decides
 * hasPromotion and shows the icon or banner texture by btnType. A click then opens the detail
 * panel or the promotion URL.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PromotionBtn : MonoBehaviour
{
	/// <summary>
	/// Attempts made for each of the three images in DownImgLater.
	/// </summary>
	private const int ERROR_COUNT = 3;


	public UIButton btn;
	public UITexture img;
	public GameObject objFather;
	public PromotionPos pos;
	public PromotionType btnType;
	public PromotionUIItem[] uiItems;

	public bool is_ShowFather = false;
	public bool hasDetail = false;
	public bool usePromotionTex = true;


	private PromotionManager mgr;
	private  PromotionDataVO[] datas;
	private PromotionDataVO data = null;

	/// <summary>
	/// Gates OnBtnClick; only the download callback sets it.
	/// </summary>
	public bool hasPromotion = false;

	private static PromotionBtn _instance;
	public static PromotionBtn instance
	{
		get{ return _instance; }
	}

	public void Init()
	{
		GMGSDK.GetGamePromotionData(true, 0, (List <GameShowData> _list) =>
		             {
			if(_list ==  null){
				Debug.LogError("_list is null");
				return;
			}
			Debug.LogError("PromotionBtn Init _list.Count :" + _list.Count);
			// Only the first entry is used, and only while the manager's promotion check passes.
			if(_list.Count > 0 && PromotionManager.instance.CheckIsPromotion())
			{
				Debug.LogError("id:"+_list[0].id);
				Debug.LogError("data:"+_list[0].ToString());
				GameShowData showData = (GameShowData)_list[0];
				data = new PromotionDataVO();
				data.id = showData.id;
				data.title = showData.title;
				data.description = showData.description;
				data.download_link = showData.downloadUrl;
				data.icon = showData.icon;
				data.img = showData.img;
				data.banner = showData.banner;
				data.clickEvent = showData.clickEvt;
				
				var tempData = data;
				
				// The callback runs once per image that loads, so later runs see more textures. An
				// ICON button with hasDetail turns on only after the detail image arrives, because
				// the run after the icon still finds imgTexture null.
				StartDownImg(tempData,() =>
				             {
					Debug.LogError("Down Image Complete");
					if(btnType == PromotionType.ICON)
					{
						if(data.iconTexture == null)
						{
							hasPromotion = data.imgTexture != null && hasDetail;
							return;
						}
						
						
						if(img != null && usePromotionTex)
						{
							img.mainTexture = data.iconTexture;
							img.gameObject.SetActive(true);
						}
						if(hasDetail)
						{
							hasPromotion = data.imgTexture != null;
						}
						else
						{
							hasPromotion = true;
						}
						if(is_ShowFather)
						{
							if(objFather != null)
							{
								objFather.SetActive(true);
							}
						}
					}
					else
					{
						if(data.bannerTexture == null)
						{
							hasPromotion = false;
							if(is_ShowFather)
							{
								if(objFather != null)
								{
									
									objFather.SetActive(false);
								}
							}
							
							return;
						}
						
						hasPromotion = true;
						if(img != null)
						{
							img.gameObject.SetActive(true);
						}
						if(img != null && usePromotionTex)
						{
							img.mainTexture = (Texture)data.bannerTexture;
						}
						if(is_ShowFather)
						{
							if(objFather != null)
							{
								objFather.SetActive(true);
							}
						}
						
					}
					
					// Logged with the button's position on each callback run that gets past the
					// texture checks.
					GMGSDK.SendGamePromotionLog((int)pos,data.id);
				});
			}
		});
		
	}
	
	void Awake()
	{
		_instance = this;
		mgr = PromotionManager.instance;
	}

	void OnEnable()
	{
		if(DataController.IsIos)
		{
			if(ItemManager.instance.GetItem(ItemID.Vt_forIAP_PromotionADOpen).Count > 0)
			{
				Debug.LogError("Promotion Init");
				PromotionManager.instance.Is_ShowPromotion = true;
			}
			else
			{
				PromotionManager.instance.Is_ShowPromotion = false;
			}
			Init();
			
		}
	}
	
	public void OnBtnClick()
	{
		if(!hasPromotion)
		{
			return;
		}

		if(hasDetail)
		{
			PromotionDetailUI.OpenUI(pos,data);
		}
		else
		{
			mgr.OpenUrl(pos,data);
		}	

	}

	public void StartDownImg(PromotionDataVO tempData,System.Action call = null)
	{
		StartCoroutine(DownImgLater(tempData,call));
	}
	
	public IEnumerator DownImgLater(PromotionDataVO tempData,System.Action call = null)
	{
		// The icon, banner and img are fetched in order, each up to ERROR_COUNT times. A try
		// succeeds only with no error and a texture wider than 32 pixels, and success ends the
		// retries for that image.
		for (int i = ERROR_COUNT;i > 0;i--)
		{
			WWW wwwIcon = new WWW(tempData.icon);
			yield return wwwIcon;
			
			
			
			Debug.LogError(" error " + wwwIcon.error + "icon " + tempData.icon);
			if(string.IsNullOrEmpty(wwwIcon.error))
			{
				if(wwwIcon.texture != null)
				{
					if(wwwIcon.texture.width > 32)
					{
						tempData.iconTexture = wwwIcon.texture;
						if(call != null)
						{
							call();
						}
						Debug.LogError("获取到贴图：" + tempData.icon);
						wwwIcon.Dispose();
						break;
					}
				}
			}
			wwwIcon.Dispose();
			wwwIcon = null;
		}

		
		for(int i = ERROR_COUNT;i > 0;i--)
		{
			WWW wwwBanner = new WWW(tempData.banner);
			yield return wwwBanner;
			
			Debug.LogError(" error " + wwwBanner.error + "Banner " + tempData.banner);
			if(string.IsNullOrEmpty(wwwBanner.error))
			{
				if(wwwBanner.texture != null)
				{
					if(wwwBanner.texture.width > 32)
					{
						tempData.bannerTexture = wwwBanner.texture;
						if(call != null)
						{
							call();
						}
						Debug.LogError("获取到banner" + tempData.banner);
						wwwBanner.Dispose();
						break;
					}
				}
			}
			wwwBanner.Dispose();
			wwwBanner = null;
		}

		for(int i = ERROR_COUNT;i > 0;i--)
		{
			WWW wwwImg = new WWW(tempData.img);
			yield return wwwImg;
			
			Debug.LogError(" error " + wwwImg.error + "Banner " + tempData.img);
			if(string.IsNullOrEmpty(wwwImg.error))
			{
				if(wwwImg.texture != null)
				{
					if(wwwImg.texture.width > 32)
					{
						tempData.imgTexture = wwwImg.texture;
						if(call != null)
						{
							call();
						}
						Debug.LogError("获取到img" + tempData.img);
						wwwImg.Dispose();
						break;
					}
				}
			}
			wwwImg.Dispose();
			wwwImg = null;
		}

		// Set after all three loops finish, whether or not any image loaded.
		tempData.isDone = true;
	}
	

}

/// <summary>
/// Holds one promotion entry's text and URLs, plus the textures downloaded for it.
/// </summary>
public class PromotionDataVO
{
	public int id;
	public string title;
	public string description;
	public string download_link;
	public string icon;
	public string img;
	public string banner;
	
	public Texture2D iconTexture;
	public Texture2D imgTexture;
	public Texture2D bannerTexture;

	public bool isDone = false;
	
	public System.Action<int> clickEvent;

	public override string ToString ()
	{
		return  "link:" + download_link + " id:" + id;
	}

}
