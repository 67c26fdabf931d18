/*
 * Keeps the prize cup list loaded from the PrizeCup config, counts how many cups are done, and
 * tracks which of four count-based rewards have been claimed. The claim flags are saved as a
 * colon-joined string in player storage. Awake must run first: it sets the static instance, loads
 * the cups and flags, and sets the cached cup count to -1, so isRwdGettable only answers true
 * after a recount with updateAtOnce, which its index-0 path does. It also keeps login-day counters
 * (total, current streak, best streak), updated once per new server date by initLoginDateData; the
 * best streak feeds the LoadNum check in each cup's IsDone.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class PrizeCupDataManager : MonoBehaviour {

	public static PrizeCupDataManager instance;
	
	[HideInInspector] public List<PrizeCupVO> vecPrizeCupVO = new List<PrizeCupVO>();	//奖杯数据
	
	private int nOwnCupNum = 0;					//拥有杯子数量

	/// <summary>
	/// One flag per reward tier, in the same order as vecRewardNeedNum; a flag becomes true once
	/// claimed through setRwdGotten.
	/// </summary>
	private bool[] vecRewardStatus = new bool[] {false, false, false, false};		//奖励领取状态
	/// <summary>
	/// Cup counts for tiers 0 to 3 in ascending order; getPrizeCupReward relies on this order when
	/// it picks the highest tier reached.
	/// </summary>
	private int[] vecRewardNeedNum = new int[] {3, 10, 17, 20};				//达成奖励需要获得杯子的数量
	/// <summary>
	/// Amounts for tiers 0 to 2 only, paired index by index with vecRewardID; tier 3 has no entry
	/// here and getPrizeCupReward fills it in directly.
	/// </summary>
	private int[] vecRewardNum = new int[] {5000, 20, 100};
	private ItemID[] vecRewardID = new ItemID[]{ItemID.ITEMID_GOD, ItemID.ITEMID_DIAMOND, ItemID.ITEMID_DIAMOND};				//奖励的物品ID

	private string strRewardStatus = "";				//奖励获得情况的读取存储值
	
	[HideInInspector] public  DynamicAtlas  mDynCupAtals = null;


	
	// Use this for initialization
	void Awake () {
		
		instance = this;
		// -1 marks the cached count as not yet computed; it stays below every threshold until
		// getOwnCupNum(true) recounts.
		instance.nOwnCupNum = -1;
		
		//初始化奖杯数据
		if(0 == vecPrizeCupVO.Count) {
			// Loaded only when the list is still empty, so entries already present are not
			// replaced.
			FileUtil.loadConfig<List<PrizeCupVO>>("PrizeCup", ref vecPrizeCupVO);
		}
		if(0 == vecPrizeCupVO.Count) {
			Debug.Log("Load PrizeCup.xml Error!");
		}
		

		// The default is four zeros, one field per tier; a field equal to "1" marks that tier
		// claimed, and anything else marks it unclaimed.
		strRewardStatus = PlayerUtils.GetString("PrizeCupRewardStatus", "0:0:0:0");
		string[] strArrRwdStatus = strRewardStatus.Split(':');			//读取时都以string格式对应存储
		for(int i=0; i<strArrRwdStatus.Length; i++) {
			vecRewardStatus[i] = ("1" == strArrRwdStatus[i] ? true : false);
		}

		instance.mDynCupAtals = DynamicAtlas.Create("http://res.example/225/CupAtlasOline.unity3d", "CupAtlasOline");
		
	}

	/// <summary>
    /// 

    /// 领取奖杯奖励,返回服务端需要的数据类型

    /// </summary>

    /// <param name="nCupNum"></param>

    /// <returns></returns>

    public DropItem getPrizeCupReward(int nCupNum) {



        DropItem item = new DropItem();



        // Tiers are checked from highest to lowest so only the best tier reached is returned, e.g.
        // 12 cups passes 10 but not 17, giving vecRewardID[1] with amount 20; under 3 cups the
        // DropItem is returned with its default fields.
        if (nCupNum >= vecRewardNeedNum[3])

        {

            // The top tier (20 or more cups) uses Item_ID 0 and amount 1 instead of the reward
            // arrays.
            item.Item_Index = 1;

            item.Item_ID = 0;

            item.Item_num = 1;

        }

        else if (nCupNum >= vecRewardNeedNum[2])

        {

			item.Item_Index = 1;

            item.Item_ID = (int)vecRewardID[2];

			item.Item_num = vecRewardNum[2];

        }

        else if (nCupNum >= vecRewardNeedNum[1])

        {

			item.Item_Index = 1;

            item.Item_ID = (int)vecRewardID[1];

			item.Item_num = vecRewardNum[1];

        }

        else if (nCupNum >= vecRewardNeedNum[0])

        {

			item.Item_Index = 1;

            item.Item_ID = (int)vecRewardID[0];

			item.Item_num = vecRewardNum[0];

		}

		return item;

	}



	/// <summary>

    /// 获取拥有杯的数量,updateAtOnce时重新统计杯状态更新nOwnCupNum

    /// </summary>

    /// <param name="updateAtOnce">If you will update nOwnCupNum then <c>true</c></param>
	public int getOwnCupNum(bool updateAtOnce) {

		if(updateAtOnce) {

			// Recounts from zero over every cup, adding one per cup whose IsDone is true; without
			// updateAtOnce the last cached value (initially -1) is returned.
			this.nOwnCupNum = 0;

			//get Cup Num

			for(int i=0; i < (vecPrizeCupVO.Count); i++) {

				this.nOwnCupNum += (vecPrizeCupVO[i].IsDone() ? 1 : 0);

			}

		}

		return (this.nOwnCupNum);

	}



	public bool isCupIsDone(int cupId) {

		// cupId is a list position, not PrizeCupVO.ID; out-of-range positions count as not done.
		if(cupId < 0 || cupId >= vecPrizeCupVO.Count) {

			return false;

		}



		return (vecPrizeCupVO[cupId].IsDone());
		
	}

	/// <summary>
	/// Saves奖励获得标记.
	/// </summary>

	private void saveRewardStatus() {
		string strRewardStatus = "";
		for(int i=0; i<vecRewardStatus.Length; i++) {
			// The last flag gets no trailing separator, so [true,false,true,false] saves as
			// "1:0:1:0", the format Awake splits.
			if(i == vecRewardStatus.Length-1)  strRewardStatus += (vecRewardStatus[i] ? "1" : "0");
			else  strRewardStatus += (vecRewardStatus[i] ? "1:" : "0:");		//读取时都以string格式对应存储int格式不方便
		}
		PlayerUtils.Save("PrizeCupRewardStatus", strRewardStatus);
	}

	/// <summary>
	/// Gets达成奖励需要获得杯子的数量.
	/// </summary>
	/// <returns>The rwd need cup number.</returns>
	/// <param name="nIndex">N index.</param>
	public int getRwdNeedCupNum(int nIndex) {
		if(nIndex < 0 || nIndex >= vecRewardNeedNum.Length) {
			// An out-of-range index returns 0 rather than throwing.
			return 0;
		}
		return vecRewardNeedNum[nIndex];
	}
	
	public bool isRwdGotten(int nIndex) {
		if(nIndex < 0 || nIndex >= vecRewardStatus.Length) {
			return false;
		}

		return (vecRewardStatus[nIndex]);
	}

	// 这里判断是否能够领取奖励: 杯子数量达到条件且尚未领取
	public bool isRwdGettable(int nIndex) {
		if(nIndex < 0 || nIndex >= vecRewardNeedNum.Length) {
			return false;
		}

		// Only tier 0 recounts cups; the other tiers reuse the cached count, so unless a recount
		// happened earlier (here or via getOwnCupNum(true)) the cached -1 makes them report false.
		if(0 == nIndex) {		//首个奖励, 重新统计杯数量, 不足则无法领取,已获得则无法领取
			if(getOwnCupNum(true) >= vecRewardNeedNum[nIndex]  &&  !vecRewardStatus[nIndex]) {	//未获得
				return true;
			} else {
				return false;
			}
		} else if(vecRewardNeedNum.Length-1 == nIndex) {		//最终目标杯
			if(getOwnCupNum(false) >= vecRewardNeedNum[nIndex]  &&  !vecRewardStatus[nIndex]) {	//未获得
				return true;
			} else {
				return false;
			}
		} else {
			if(getOwnCupNum(false) >= vecRewardNeedNum[nIndex]  &&  !vecRewardStatus[nIndex]) {	//未获得
				return true;
			} else {
				return false;
			}
		}
	}
	
	public void setRwdGotten(int nIndex) {
		if(nIndex < 0 || nIndex >= vecRewardNeedNum.Length) {
			return;
		}
		// Does not consult isRwdGettable; it records the claim and rewrites all four flags to
		// storage.
		vecRewardStatus[nIndex] = true;

		saveRewardStatus();
	}

	public int getLoginDaysAll() {
		return (nLoginDaysAll);
	}

	/// <summary>
	/// 初始化登录天数数据
	/// </summary>
	private int nLoginDaysMax = 0;
	private int nLoginDaysCur = 0;
	private int nLoginDaysAll = 0;

	public void initLoginDateData() {

		// Stored counters default to 1 when absent.
		nLoginDaysMax = PlayerUtils.GetInt("keep_login_days_max", 1);
		nLoginDaysCur = PlayerUtils.GetInt("keep_login_days_cur", 1);
		nLoginDaysAll = PlayerUtils.GetInt("keep_login_days_all", 1);

		string strLocalDate = PlayerUtils.GetString("last_login_date", "");
		// Passes the stored date as the fallback; if the result equals the stored date, the
		// same-day branch leaves the counters alone.
		string strServeDate = ServerData.GetStringParam("datetime", strLocalDate);

		// There are four cases: no date at all, a first login (no stored date), the same day as
		// the stored date, or a new date that updates the counters.
		if(strServeDate == "") {
			UIBigGiftsManager.instance.LoadOpenGiftSvrCtrl(false);
		} else if(strLocalDate == "") {
			// First login: all counters start at 1, and the seven-day login state is reset to day
			// one with its reward unclaimed.
			PlayerUtils.Save("keep_login_days_max", 1);
			PlayerUtils.Save("keep_login_days_cur", 1);
			PlayerUtils.Save("keep_login_days_all", 1);
			PlayerUtils.Save("last_login_date", strServeDate);

			nLoginDaysMax = 1;
			nLoginDaysCur = 1;
			UIBigGiftsManager.instance.LoadOpenGiftSvrCtrl(true);
			
			SevenDayLoginManager.instance.nAlreadyLoginDayNum = 1;
			SevenDayLoginManager.instance.bIsLoginRewardGotten = false;
			SevenDayLoginManager.instance.isFirstEnterGameToday = true;

		}  else if(strServeDate == strLocalDate) {
			UIBigGiftsManager.instance.LoadOpenGiftSvrCtrl(false);
		} else {

			UIBigGiftsManager.instance.LoadOpenGiftSvrCtrl(true);

			// Dates are split on '-' into three fields, then paired by position: nLYear/nLMonth
			// hold the stored and server first fields, nLDay/nLDays the second, and nSDay/nSDays
			// the third.
			string[] strLocalDateArr = strLocalDate.Split('-');		//strLocalDateArr[0~2] 年月日
			string[] strServeDateArr = strServeDate.Split('-');

			int nLYear = int.Parse(strLocalDateArr[0]);
			int nLMonth = int.Parse(strServeDateArr[0]);
			int nLDay = int.Parse(strLocalDateArr[1]);
			int nLDays = int.Parse(strServeDateArr[1]);

			int nSDay = int.Parse(strLocalDateArr[2]);
			int nSDays = int.Parse(strServeDateArr[2]);

			// Total days rises once per new date, whatever happens to the streak.
			nLoginDaysAll++;
			PlayerUtils.Save("keep_login_days_all", nLoginDaysAll);

			if(nLYear == nLMonth) {
				// for example: last login in 2014-7-20, that time is 2014-7-21
				if(nLDay == nLDays) {
					// Same first and second fields: the streak continues only if the stored day is
					// the day before, e.g. 2014-7-20 then 2014-7-21; any other gap resets it to 1.
					if(nSDay == (nSDays-1)) {	// login on Continuous days
						nLoginDaysCur++;		

						// The streak grows by at most one per call, so bumping the max by one
						// keeps it equal to the longest streak seen.
						if(nLoginDaysMax < nLoginDaysCur)	 nLoginDaysMax += 1;
					} else {
						nLoginDaysCur = 1;
					}
				} else if(nLDay < nLDays) {
					// A month rollover counts as consecutive only when the server date is the 1st
					// of the next month and the stored day was the last day of its month, e.g.
					// 2016-2-29 to 2016-3-1 in a leap year.
					if(nLDay == (nLDays-1)) {	// last login in previous month
						if(1 == nSDays) {	// and now is the first day of the new month
							if(31 == nSDay) {	// last login on the 31st
								if(1 == nLDay || 3 == nLDay || 5 == nLDay || 7 == nLDay || 8 == nLDay || 10 == nLDay || 12 == nLDay) {
									nLoginDaysCur = nLoginDaysCur + 1;	
								} else {
									nLoginDaysCur = 1;
								}
							} else if(30 == nSDay) {	// last login on the 30th
								if(2 == nLDay || 4 == nLDay || 6 == nLDay || 9 == nLDay || 11 == nLDay) {
									nLoginDaysCur = nLoginDaysCur + 1;	
								} else {
									nLoginDaysCur = 1;
								}							
							} else if(29 == nSDay) {	// last login on the 29th
								if(DateTime.IsLeapYear(nLYear) && 2 == nLDay) {	//leap year: Feb 29 days
									nLoginDaysCur = nLoginDaysCur + 1;	
								} else {
									nLoginDaysCur = 1;
								}
							} else if(28 == nSDay) {	// last login on the 28th
								if(!DateTime.IsLeapYear(nLYear) && 2 == nLDay) {	//non-leap year: Feb 28 days
									nLoginDaysCur = nLoginDaysCur + 1;	
								} else {
									nLoginDaysCur = 1;
								}
							} else {
								//不够28天,故直接断签
								nLoginDaysCur = 1;

							}
						} else {
							nLoginDaysCur = 1;
						}
					} else {
						nLoginDaysCur = 1;
					}

					if(nLoginDaysMax < nLoginDaysCur)	 nLoginDaysMax += 1;
				} else {
					nLoginDaysCur = 1;		//It's impossible logically, just for expect
				}
				PlayerUtils.Save("keep_login_days_max", nLoginDaysMax);
				PlayerUtils.Save("keep_login_days_cur", nLoginDaysCur);
				PlayerUtils.Save("last_login_date", strServeDate);

			} else if(nLYear < nLMonth) {
				// A year change continues the streak only for December 31 followed by January 1;
				// any other later year resets it.
				if(12 == nLDay && 31 == nSDay && 1 == nLDays && 1 == nSDays) {
					// now is 2014-1-1, last login is 2013-12-31.
					nLoginDaysCur = nLoginDaysCur + 1;
				} else {
					nLoginDaysCur = 1;
				}
				if(nLoginDaysMax < nLoginDaysCur)	 nLoginDaysMax += 1;
				PlayerUtils.Save("keep_login_days_max", nLoginDaysMax);
				PlayerUtils.Save("keep_login_days_cur", nLoginDaysCur);
				PlayerUtils.Save("last_login_date", strServeDate);
			} else {
				// Server first field earlier than stored: only the stored streak is reset, and the
				// date is rebuilt from the parsed server fields, so leading zeros are dropped
				// (e.g. "2014-07-05" becomes "2014-7-5").
				PlayerUtils.Save("keep_login_days_cur", 1);
				PlayerUtils.Save("last_login_date", nLMonth + "-" + nLDays + "-" + nSDays);

			}
			
		}
	}
	//测试用
	public void TestAddLoginDayMax() {
		// Changes only the in-memory value; nothing is saved.
		nLoginDaysMax++;
	}
	
	/// <summary>
	/// Read by PrizeCupVO.IsDone as the login requirement for ordinary cups.
	/// </summary>
	public int getLoginDayMax() {
		return (nLoginDaysMax);
	}
	
}
