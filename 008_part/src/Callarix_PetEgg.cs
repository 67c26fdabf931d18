/*
 * Fills the happy-hit card from config and opens the egg page with the parameters from
 * PetEggParam. The target is the current role's pet unless that pet is already owned. In that case
 * a random unowned pet is picked, and the fragment count is what its pay config still needs.
 */
using System.Collections.Generic;
using UnityEngine;

public class Callarix_PetEgg:Callarix_NormalActivity
{
    void OnEnable()
    {
        activityName.text = Callarix_ReadDatas.self.callarixExclusiveHappyHit.activityName;
        description.text = Callarix_ReadDatas.self.callarixExclusiveHappyHit.descUp;
        logo.mainTexture = Resources.Load("ActivityTexture/UI/" + Callarix_ReadDatas.self.callarixExclusiveHappyHit.spriteName) as Texture2D;
        logo.MakePixelPerfect();
    }

    public void OnClickOpenEggPage()
    {
        OpenEggUI.Show(PetEggParam(OpenEggFrom.callarixActivity), -1);
    }

    /// <summary>
    /// The egg page's parameters for the pet of the current role (once it is owned, a pet not yet
    /// owned) and the fragments it still needs.
    /// </summary>
    public static OpenEggParam PetEggParam(OpenEggFrom from)
    {
        //获取当前人物模型对应的精灵
        int roleIndex = GameDataManager.getCurrentRoleId();
        int curRolePet = ModelLevel_ReadDatas.self.Data_interface.getInterface().getRolePet(roleIndex);
        if (ItemManager.instance.GetItem(curRolePet).Count > 0)
        {
            //列出所有没有被开启过的精灵
            List<int> allNotGetPets = new List<int>();
            // Pet item ids are treated as consecutive from ItemID.LLiang, so pet i is LLiang + i
            // for i below the total count.
            int petCount = PetManager.SharedPetManager().GetPetTotalCount();
            for (int i = 0; i < petCount; i++)
            {
                if (ItemManager.instance.GetItem(ItemID.LLiang + i).Count <= 0)//如果还没有开启过，这个精灵，则加入灵池
                    allNotGetPets.Add((int)ItemID.LLiang + i);
            }
            //从灵池中随机选取一个，用于扭蛋机
            if (allNotGetPets.Count > 0)
            {
                curRolePet = allNotGetPets[Random.Range(0, allNotGetPets.Count)];
            }
        }
        
        Pet curPet = PetManager.SharedPetManager().getPet((ItemID)curRolePet);
        PayConfigItem curPayConfig = PayConfigManager.getPayConfig(curPet.unlockPayConfigId);
        OpenEggParam OEPM = new OpenEggParam();
        OEPM.from = from;
        OEPM.requireItemId = curRolePet;
        // -1 marks an owned target, which happens only when no unowned pet remained.
        if (ItemManager.instance.GetItem(curRolePet).Count > 0)
        {
            OEPM.fragmentCout = -1;
        }
        else
        {
            // The remaining need is the price minus the fragments held. For example, a price of 30
            // with 12 held gives 18; holding more than the price gives a negative value.
            OEPM.fragmentCout = curPayConfig.priceInFragment - ItemManager.instance.GetItem(curPayConfig.buyInFragmentId).Count;
        }
        OEPM.fragmentId = curPayConfig.buyInFragmentId;
        return OEPM;
    }
}
