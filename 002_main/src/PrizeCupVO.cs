/*
 * Holds one prize cup's config entry and decides whether it is earned. Cups with CupType 3 are
 * judged by a special check chosen by ID, reading pets, roles, weapons and enchant levels. Every
 * other cup must meet three thresholds at once: completed levels, the best login streak from
 * PrizeCupDataManager, and the train level. PrizeCupDataManager counts cups by calling IsDone on
 * each entry.
 */
using System;

public class PrizeCupVO
{
	public int ID;
	public int CupType;
	public int PassNum;
	public int LoadNum;
	public int TrainLevel;
	public string Title;
	
	public PrizeCupVO()
	{
	}

	/// <summary>

    /// 判断当前是否获取PrizeCupVO相应的奖牌

    /// </summary>

    /// <returns>true 表示已经获得该奖杯</returns>

    public bool IsDone()

    {

		//只管自己是否达成了各种条件
        if (3 == CupType)
        {

            // Every case returns, so CupType 3 cups never reach the threshold check below; IDs
            // without a case are never done.
            switch (ID)

            {

                case 2:
                    //所有宠物
                    int petCount = PetManager.SharedPetManager().GetPetTotalCount();
                    // Pets use consecutive item IDs from SHINY_BLADE; all of them must have Count
                    // above 0, and with zero pets the cup counts as done.
                    for (int i = 0; i < petCount; i++)

                    {

                        if (ItemManager.instance.GetItem((ItemID)(ItemID.SHINY_BLADE + i)).Count <= 0)
                        {

                            return false;

                        }

                    }

                    return true;


                case 6:
                    //任意角色等级达到6
					int roleCount = RoleConfig.RoleCount;
					for (int i = 0; i < roleCount; i++)
					{
						// Any one role at level 6 or higher is enough.
						if (ItemManager.instance.GetItem((ItemID.SOUL_HUMAN + i)).Level >= 6)
						{
							return true;
						}
					}

					return false;

                case 7:

                    //获得烽火飘零流

                    return ItemManager.instance.GetItem(ItemID.SOUL_EVE).Count > 0;



                case 9:

                    //所有角色
					int roleCount9 = RoleConfig.RoleCount;
					for (int i = 0; i < roleCount9; i++)
					{
						// All roles, consecutive from SOUL_HUMAN, must be owned.
						if (ItemManager.instance.GetItem((ItemID.SOUL_HUMAN + i)).Count <= 0)
						{
							return false;
						}
					}

					return true;



                case 11:

                    //任意猫爪

                    for (int i = 0; i < WeaponConfig.WeaponCount; ++i)

                    {

						// Any item among WeaponCount consecutive IDs starting at 1100 with a
						// positive count earns the cup.
						if (ItemManager.instance.GetItem((ItemID)(1100+i)).Count > 0)
                        {

                            return true;

                        }

                    }

                    return false;

                case 12:

                    //任意角色武器强化达到500

                    int roleCount12 = RoleConfig.RoleCount;
					WeaponEnchantConfig pWeaponEnchantConfig;
					WeaponEnchantInfo pWeaponEnchantInfo;
					for (int i = 0; i < roleCount12; i++)
					{
						// The dictionary lookup throws if a role's weapon has no enchant config;
						// only the first enchant level value is compared with 500.
						pWeaponEnchantConfig = WeaponEnchantManager.instance.WeaponEnchantConfigDict[(int)RoleConfig.getRoleWeaponId(ItemID.SOUL_HUMAN + i)];
						pWeaponEnchantInfo = new WeaponEnchantInfo(pWeaponEnchantConfig);
						if (pWeaponEnchantInfo.EnchantLevelValues[0] >= 500)
						{
							return true;
						}
					}
					
					return false;

                case 14:

                    int isLv6 = PetManager.SharedPetManager().GetPetTotalCount();

                    for (int i = 0; i < isLv6; i++)

                    {

						if (ItemManager.instance.GetItem((ItemID)(ItemID.SHINY_BLADE + i)).Level >= 6 )
							return true;

                    }

                    return false;



                //任意角色更换过初始武器

                case 17:

                    int noWeapon = RoleConfig.RoleCount;

                    for (int i = 0; i < noWeapon; i++)

                    {
						ItemID pRoleWeaponId = (ItemID)RoleConfig.getRoleWeaponId(ItemID.SOUL_HUMAN + i);
						RoleShownConfig pRoleShownConfig = RoleConfig.getRoleShownConfig(ItemID.SOUL_HUMAN + i);
						// Returns true as soon as any role's current weapon differs from its
						// configured start weapon.
						if (pRoleShownConfig.startWeaponId != (int)pRoleWeaponId)
	                    {



	                        return true;

	                    }

                    }

                    return false;



                default:

                    return false;



            }


        }

		// Completed levels minus one is compared with PassNum, so PassNum 10 needs
		// AlreadyCompleteLevel() of at least 11; LoadNum must also be within the best login streak
		// and TrainLevel within the current train level.
		int curAlreay = (ModelLevel_ReadDatas.Alldata.AlreadyCompleteLevel() - 1);		//now have passed max leve
		int isLogin = PrizeCupDataManager.instance.getLoginDayMax();
		int curTrainLevel = GrowLineDataManager.instance.GetTrainLevel();		//now train level
		return (PassNum <= curAlreay && LoadNum <= isLogin && TrainLevel <= curTrainLevel);

	}



}
