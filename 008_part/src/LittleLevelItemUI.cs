/*
 * List item for one little level that fills its labels, sprites and stars from the LittleLevelData
 * looked up by levelId, and responds to taps. Refresh chooses one of three looks from LevelStatue:
 * complete, closed, or any other state shown as open. OnClick selects the level and opens its
 * description. ShowGift opens the gift popup and uses the data's HasShown flag to limit unforced
 * popups.
 */
using UnityEngine;

public class LittleLevelItemUI : BasicLevelItemUI
{
	public UILabel labName;
	public UILabel labCostPhy;
	public UILabel labBtnMsg; 
	public UISprite spBgLarge;
	public UISprite spBgTopLeft;
	public UISprite spButton;
	public Transform aniArrow;
	public GameObject spGift;
	public UISprite spStateBg;
	public UILabel labState;
	public UILabel labLevelId;
	public UISprite spLogo;
	public UISprite[] stars;
	/// <summary>
	/// Zero-based position in the list; Refresh shows it plus one as the level number.
	/// </summary>
	public int index;
	public void setIndex(int index)
	{
		this.index = index;
	}
	
	public override void Refresh()
	{
		LittleLevelData lld = ModelLevel_ReadDatas.Alldata.GetLittleLevelData(levelId);
		labLevelId.text = "第" + (index + 1) + "关";
		labName.text = lld.levelName;
		labCostPhy.text = GameStringConfig.self.EnargeCost + lld.levelcost;
		spLogo.spriteName = lld.spriteName;
		spLogo.MakePixelPerfect();
		// Complete: the gift icon and the arrow are hidden, and the earned stars are shown.
		if (lld.LevelStatue==LockState.Complete)
		{
			labState.text = GameStringConfig.self.gameComplete;
			labBtnMsg.text = GameStringConfig.self.gameAgain;
			spStateBg.spriteName = "open_finish";
			spGift.SetActive(false);
			spBgLarge.spriteName = "select_bg";
			spBgTopLeft.spriteName = "selecttitle_bg";
			spButton.spriteName="qh_button";
			if(this.aniArrow != null)
			{
				this.aniArrow.gameObject.SetActive(false);
			}
			int cnt = stars.Length;
			for(int i =0;i<cnt;i++)
			{
				// Shows the first Star stars. With three stars and Star = 2, stars 0 and 1 are on
				// and star 2 is off.
				if(i<lld.Star)
				{
					stars[i].gameObject.SetActive(true);
				}
				else
				{
					stars[i].gameObject.SetActive(false);
				}
			}	
		}
		else if(lld.LevelStatue==LockState.Close)
		{
			labState.text = GameStringConfig.self.gameNotOpen;
			labBtnMsg.text =GameStringConfig.self.gameStart;
			spStateBg.spriteName = "open_finish";
			spBgLarge.spriteName = "select_bg";
			spBgTopLeft.spriteName = "selecttitle_bg";
			spButton.spriteName="qh_button";
			if (lld.levelGift > 0)
			{
				spGift.SetActive(true);
			}	
			else
			{
				spGift.SetActive(false);
			}
			if(this.aniArrow != null)
			{
				this.aniArrow.gameObject.SetActive(false);
			} 
			int cnt = stars.Length;
			for(int i =0;i<cnt;i++)
			{
				stars[i].gameObject.SetActive(false);
			}
		}
		else
		{
			labBtnMsg.text = GameStringConfig.self.gameStart;
			labState.text = GameStringConfig.self.gameOpen;
			spStateBg.spriteName = "open_bg";
			spBgLarge.spriteName = "select_topbg";
			spBgTopLeft.spriteName = "selecttitle_bg1";
			spButton.spriteName="button_red";
			if (lld.levelGift > 0)
			{
				spGift.SetActive(true);
			}	
			else
			{
				spGift.SetActive(false);
			}
			if(this.aniArrow != null)
			{
				this.aniArrow.gameObject.SetActive(true);
			}
			int cnt = stars.Length;
			for(int i =0;i<cnt;i++)
			{
				if(i<lld.Star)
				{
					stars[i].gameObject.SetActive(true);
				}
				else
				{
					stars[i].gameObject.SetActive(false);
				}
			}
		}
	}
	
	public void OnClick()
	{
		LittleLevelData lld = ModelLevel_ReadDatas.Alldata.GetLittleLevelData(levelId);
		ModelLevel_Gamelevel.self.curSelectLevelId = levelId;
		// Resets the sweep counter before the description window opens for the newly selected
		// level.
		GameDataManager.setVal(G_DataType.SWEEP_CNT, 0);
		GameLevelDescUI.Show(levelId, 0);
	}
	
	public void OnShowGift()
	{
		ShowGift(false,true);
	}    
	
	public void ShowGift(bool result, bool force = false)
	{
		LittleLevelData lld = ModelLevel_ReadDatas.Alldata.GetLittleLevelData(levelId);
		int giftId = lld.levelGift;
		// Needs a positive gift id that exists in giftInfos with a non-null entry; otherwise
		// nothing happens.
		if(giftId > 0 && ModelLevel_ReadDatas.Alldata.giftInfos.ContainsKey(giftId))
		{
			LevelGiftInfo info = ModelLevel_ReadDatas.Alldata.giftInfos[giftId];
			if(info != null)
			{
				// HasShown is set before the popup opens, so later calls with both result and
				// force false do nothing. OnShowGift passes force as true, so it reopens the popup
				// whenever the gift exists.
				if(result || !lld.HasShown || force)
				{
					lld.HasShown = true;
					LevelRewardUI.Show(result, levelId, giftId,spGift.transform, null);
				}
			}
		}
	}
}
