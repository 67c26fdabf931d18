/*
 * Parses a JSON object whose keys are numeric order ids and whose values are numeric counts, and
 * applies a grant to game state for each pair through ItemManager, PetManager, DataController,
 * VipManager, WeaponConfig and UIBigGiftsManager. Depending on the id, it adds a fixed quantity of
 * an item multiplied by the count. It can also unlock a role or pet and lift it to a floor level,
 * run a bulk upgrade over a list of ids fetched from DataController, or apply a one-off gift
 * purchase. The fields are scratch state that the cases reuse, so their values only matter inside
 * the case that set them.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionOrderLogic : MonoBehaviour
{
    #region Fields
    /// <summary>
    /// Holds the ids returned by DataController for the bulk cases; it is replaced with a new empty
    /// list before each pair, so a case that does not fetch sees an empty list.
    /// </summary>
    private List<int> m_ItemIdList = new List<int>();
    private int m_Count = 0;
    /// <summary>
    /// Last item looked up by any case; nothing reads it across pairs or calls.
    /// </summary>
    private Item m_Item;
    private RoleShownConfig _config;
    #endregion

    /// <summary>
    /// Expects input such as {"3":"2"}. Key and value go through ToString and int.TryParse, so a
    /// value such as "2.5" or a non-numeric key skips that pair only. Pairs are applied in the
    /// dictionary's enumeration order, and nothing stops the same grant being applied again on a
    /// later call.
    /// </summary>
    void MissionOrders(string data)
    {
        // A null, non-object or malformed result returns before anything is granted.
        Dictionary<string, object> list = MiniJSON.Json.Deserialize(data) as Dictionary<string, object>;
        if (list == null) return;

        Dictionary<string, object>.KeyCollection key = list.Keys;
        foreach (string k in key)
        {
            string itemId = list[k].ToString();
            int id = 0;
            int index = 0;
            if (!int.TryParse(k, out id))
                continue;
            if (!int.TryParse(itemId, out index))
                continue;

            m_ItemIdList = new List<int>();
            switch (id)
            {
                // Cases 1 to 6 add a fixed amount of item 2 or item 1 scaled by the count; for
                // example id 2 with count 3 adds 90000 of item 2.
                case 1:
                    ItemManager.instance.AddItem(2, 10000 * index);
                    break;
                case 2:
                    ItemManager.instance.AddItem(2, 30000 * index);
                    break;
                case 3:
                    ItemManager.instance.AddItem(1, 20 * index);
                    break;
                case 4:
                    ItemManager.instance.AddItem(1, 70 * index);
                    break;
                case 5:
                    ItemManager.instance.AddItem(1, 180 * index);
                    break;
                case 6:
                    ItemManager.instance.AddItem(1, 600 * index);
                    break;
                case 7:
                    // Cases 7, 8 and 30 make sure the role is owned and at least at the minLevel
                    // from its shown config. The count is not used, so repeating the order only
                    // matters if the role was lost or is below that level.
                    m_Item = ItemManager.instance.GetItem(ItemID.ROLE_WARRIOR);
                    _config = RoleConfig.getRoleShownConfig(m_Item.itemId);
                    if (m_Item.Count <= 0)
                        ItemManager.instance.AddItem(m_Item.itemId, 1);
                    if (m_Item.Level < _config.minLevel)
                        ItemManager.instance.UpgradeItemTo(m_Item.itemId, _config.minLevel);

                    break;
                case 8:
                    m_Item = ItemManager.instance.GetItem(ItemID.ROLE_RANGER);
                    _config = RoleConfig.getRoleShownConfig(m_Item.itemId);
                    if (m_Item.Count <= 0)
                        ItemManager.instance.AddItem(m_Item.itemId, 1);
                    if (m_Item.Level < _config.minLevel)
                        ItemManager.instance.UpgradeItemTo(m_Item.itemId, _config.minLevel);

                    break;
                case 9:
                    // Passes the count and a target of 10 to DataController. Each returned role
                    // that is owned and below level 10 is raised by 10 - Level; for example a role
                    // at level 7 gets 3 levels.
                    m_ItemIdList = DataController.instance.GetUpgradeItemId("QUICKUPGRADE_ROLE", index, UIItemType.ROLE, DealReason.QuickUpgrade, 10);
                    if (m_ItemIdList != null && m_ItemIdList.Count > 0)
                    {
                        m_Count = m_ItemIdList.Count;
                        for (int i = 0; i < m_Count; i++)
                        {
                            m_Item = ItemManager.instance.GetItem(m_ItemIdList[i]);
                            if (m_Item.Level < 10 && m_Item.Count > 0)
                                ItemManager.instance.UpgradeItem(m_ItemIdList[i], 10 - m_Item.Level);
                        }
                    }
                    break;
                case 10:
                    // Every owned role in the list at level 3 or lower is set to exactly 4. Case
                    // 11 follows the same pattern with level 5.
                    m_ItemIdList = DataController.instance.GetUpgradeItemId("UPGRADE_ROLE_4", index, UIItemType.ROLE, DealReason.Upgrade, 4);
                    if (m_ItemIdList != null && m_ItemIdList.Count > 0)
                    {
                        m_Count = m_ItemIdList.Count;
                        for (int i = 0; i < m_Count; i++)
                        {
                            m_Item = ItemManager.instance.GetItem(m_ItemIdList[i]);
                            if (m_Item.Level <= 3 && m_Item.Count > 0)
                                ItemManager.instance.UpgradeItemTo(m_ItemIdList[i], 4);
                        }
                    }

                    break;
                case 11:
                    m_ItemIdList = DataController.instance.GetUpgradeItemId("UPGRADE_ROLE_5", index, UIItemType.ROLE, DealReason.Upgrade, 5);
                    if (m_ItemIdList != null && m_ItemIdList.Count > 0)
                    {
                        m_Count = m_ItemIdList.Count;
                        for (int i = 0; i < m_Count; i++)
                        {
                            m_Item = ItemManager.instance.GetItem(m_ItemIdList[i]);
                            if (m_Item.Level <= 4 && m_Item.Count > 0)
                                ItemManager.instance.UpgradeItemTo(m_ItemIdList[i], 5);
                        }
                    }
                    break;
                case 12:
                    // Each returned weapon id goes through checkWeapon and then
                    // QuickUpgradeWeapon, with no ownership test here.
                    m_ItemIdList = DataController.instance.GetUpgradeItemId("QUICKUPGRADE_WEAPON", index, UIItemType.WEAPON, DealReason.QuickUpgrade, 0);
                    if (m_ItemIdList != null && m_ItemIdList.Count > 0)
                    {
                        m_Count = m_ItemIdList.Count;
                        for (int i = 0; i < m_Count; i++)
                        {
                            WeaponConfig.checkWeapon(m_ItemIdList[i]);
                            WeaponConfig.QuickUpgradeWeapon((WeaponID)m_ItemIdList[i]);
                        }
                    }

                    break;
                case 13:
                    // Walks role ids upward from 100, one per RoleConfig.RoleCount; a count of 3
                    // covers 100, 101 and 102. Each role is granted if missing and lifted to its
                    // minLevel.
                    for (int i = 0; i < RoleConfig.RoleCount; i++)
                    {
                        m_Item = ItemManager.instance.GetItem((ItemID)(100 + i));
                        _config = RoleConfig.getRoleShownConfig(m_Item.itemId);
                        if (m_Item.Count <= 0)
                            ItemManager.instance.AddItem(m_Item.itemId, 1);
                        if (m_Item.Level < _config.minLevel)
                            ItemManager.instance.UpgradeItemTo(m_Item.itemId, _config.minLevel);
                    }
                    break;
                case 14:
                // Both ids share one effect: raising VIP to level 1 through VipManager.
                case 15:
                    VipManager.instance.VipLevelUpToLevel(1);
                    break;
                case 16:
                    // Cases 16 to 20 and 31 follow the same pet pattern. A pet not yet owned is
                    // added together with one of the item for its skill, so the skill is granted
                    // only with the first copy. The pet is then raised to at least level 1.
                    m_Item = ItemManager.instance.GetItem(ItemID.FLAT_DOG_16);
                    if (m_Item.Count <= 0)
                    {
                        ItemManager.instance.AddItem(m_Item.itemId, 1);
                        PetSkill skill = PetManager.SharedPetManager().getPetSkill((ItemID)m_Item.itemId);
                        ItemManager.instance.AddItem(skill.itemId, 1);
                    }

                    if (m_Item.Level < 1)
                        ItemManager.instance.UpgradeItemTo(m_Item.itemId, 1);
                    break;
                case 17:
                    m_Item = ItemManager.instance.GetItem(ItemID.PET_SPLIT);
                    if (m_Item.Count <= 0)
                    {
                        ItemManager.instance.AddItem(m_Item.itemId, 1);
                        PetSkill skill = PetManager.SharedPetManager().getPetSkill((ItemID)m_Item.itemId);
                        ItemManager.instance.AddItem(skill.itemId, 1);
                    }

                    if (m_Item.Level < 1)
                        ItemManager.instance.UpgradeItemTo(m_Item.itemId, 1);
                    break;
                case 18:
                    m_Item = ItemManager.instance.GetItem(ItemID.PET_HEADLESS);
                    if (m_Item.Count <= 0)
                    {
                        ItemManager.instance.AddItem(m_Item.itemId, 1);
                        PetSkill skill = PetManager.SharedPetManager().getPetSkill((ItemID)m_Item.itemId);
                        ItemManager.instance.AddItem(skill.itemId, 1);
                    }

                    if (m_Item.Level < 1)
                        ItemManager.instance.UpgradeItemTo(m_Item.itemId, 1);
                    break;
                case 19:
                    m_Item = ItemManager.instance.GetItem(ItemID.CHISM);
                    if (m_Item.Count <= 0)
                    {
                        ItemManager.instance.AddItem(m_Item.itemId, 1);
                        PetSkill skill = PetManager.SharedPetManager().getPetSkill((ItemID)m_Item.itemId);
                        ItemManager.instance.AddItem(skill.itemId, 1);
                    }

                    if (m_Item.Level < 1)
                        ItemManager.instance.UpgradeItemTo(m_Item.itemId, 1);
                    break;
                case 20:
                    m_Item = ItemManager.instance.GetItem(ItemID.UMBRA);
                    if (m_Item.Count <= 0)
                    {
                        ItemManager.instance.AddItem(m_Item.itemId, 1);
                        PetSkill skill = PetManager.SharedPetManager().getPetSkill((ItemID)m_Item.itemId);
                        ItemManager.instance.AddItem(skill.itemId, 1);
                    }
                    if (m_Item.Level < 1)
                        ItemManager.instance.UpgradeItemTo(m_Item.itemId, 1);
                    break;
                case 21:
                    m_ItemIdList = DataController.instance.GetUpgradeItemId("QUICKUPGRADE_PET", index, UIItemType.PET, DealReason.QuickUpgrade, 0);
                    if (m_ItemIdList != null && m_ItemIdList.Count > 0)
                    {
                        m_Count = m_ItemIdList.Count;
                        for (int i = 0; i < m_Count; i++)
                        {
                            // Only owned pets are upgraded. The target is one stage past the
                            // evolution entry for the pet's current level; an entry with level 2
                            // gives a target of 3.
                            if (ItemManager.instance.GetItem(m_ItemIdList[i]).Count > 0)
                            {
                                Pet pet = PetManager.SharedPetManager().getPet((ItemID)m_ItemIdList[i]);
                                EvolveInfo info = PetManager.SharedPetManager().getEvolutionData((ItemID)pet.m_PetId, pet.m_Level);
                                int level = info.level + 1;  		//升一阶
                                PetManager.SharedPetManager().QuickUpgradePet((ItemID)m_ItemIdList[i], level);
                            }
                        }
                    }
                    break;
                case 22:
                    // Marks the pet gift as bought, then covers pet ids from 31 upward, one per
                    // pet in GetPetTotalCount. Each pet is granted with its skill if missing and
                    // raised to at least level 1.
                    PetManager.SharedPetManager().setPetGiftHasBought();
                    int count = PetManager.SharedPetManager().GetPetTotalCount();
                    for (int i = 0; i < count; i++)
                    {
                        Item item = ItemManager.instance.GetItem((ItemID)(31 + i));
                        if (item.Count <= 0)
                        {
                            ItemManager.instance.AddItem(item.itemId, 1);
                            PetSkill skill = PetManager.SharedPetManager().getPetSkill((ItemID)item.itemId);
                            ItemManager.instance.AddItem(skill.itemId, 1);
                        }

                        if (item.Level < 1)
                            ItemManager.instance.UpgradeItemTo(item.itemId, 1);
                    }
                    break;
                case 23:
                    // Same flow as case 9 with a target of 6. The step added is 6 - Level, so a
                    // role at level 4 receives 2.
                    m_ItemIdList = DataController.instance.GetUpgradeItemId("QUICKENCHANT_ROLE", index, UIItemType.ROLE, DealReason.QuickEnchant, 6);
                    if (m_ItemIdList != null && m_ItemIdList.Count > 0)
                    {
                        m_Count = m_ItemIdList.Count;
                        for (int i = 0; i < m_Count; i++)
                        {
                            m_Item = ItemManager.instance.GetItem(m_ItemIdList[i]);
                            if (m_Item.Level < 10 && m_Item.Count > 0)
                                ItemManager.instance.UpgradeItem(m_ItemIdList[i], 6 - m_Item.Level);
                        }
                    }
                    break;
                case 24:
                    break;
                case 25:
                    break;
                case 26:
                    // Marks the gift as bought and reads entry 5 of the other-gifts config. Its
                    // Items text is a comma-separated list of id_count pairs; "5_2,7_1" parses to
                    // two of item 5 and one of item 7. If an entry fails int.Parse, the exception
                    // leaves the method before any of these items are added and before later pairs
                    // are handled.
                    UIBigGiftsManager.instance.MarkBuyWarriorGift();
                    UIBigGiftsManager giftManager = UIBigGiftsManager.SharedUIBigGiftsManager();
                    string giftData_1 = "";
                    giftData_1 = giftManager.bigGiftsOtherConfigDict[5].Items;
                    string[] tempData1 = giftData_1.Split(',');
                    List<BigGiftsItem> bList = new List<BigGiftsItem>();
                    for (int i = 0; i < tempData1.Length; i++)
                    {
                        string temp1 = tempData1[i];
                        string[] tmepData2 = temp1.Split('_');
                        BigGiftsItem bigGiftItem_1 = new BigGiftsItem();
                        bigGiftItem_1.ItemId = int.Parse(tmepData2[0]);
                        bigGiftItem_1.Num = int.Parse(tmepData2[1]);
                        bList.Add(bigGiftItem_1);
                    }
                    for (int i = 0; i < bList.Count; i++)
                    {
                        ItemManager.instance.AddItem((ItemID)bList[i].ItemId, bList[i].Num);
                    }
                    // Cleared only after every parsed item has been added.
                    giftManager.NeedShowBigGifts = false;
                    break;
                case 27:
                    // Uses default unchecked int arithmetic, so a count above 7158 makes 300000 *
                    // index wrap past the int range. The same limit applies to the other scaled
                    // grants at their own factors.
                    ItemManager.instance.AddItem(2, 300000 * index);
                    break;
                case 28:
                    ItemManager.instance.AddItem(1399, 40 * index);
                    break;
                case 29:
                    // Enchants each returned weapon. An unowned weapon is added, while an owned
                    // one is checked against its current enchant step first.
                    m_ItemIdList = DataController.instance.GetUpgradeItemId("QUICKENCHANT_WEAPON", index, UIItemType.WEAPON, DealReason.QuickEnchant, 0);
                    if (m_ItemIdList != null && m_ItemIdList.Count > 0)
                    {
                        m_Count = m_ItemIdList.Count;
                        for (int i = 0; i < m_Count; i++)
                        {
                            WeaponProperty vo = WeaponConfig.getWeaponVO(m_ItemIdList[i]);
                            WeaponEnchantConfig config = WeaponEnchantManager.instance.WeaponEnchantConfigDict[vo.weaponId];
                            WeaponEnchantInfo info = new WeaponEnchantInfo(config);
                            if (ItemManager.instance.GetItem(info.weaponId).Count > 0)
                            {
                                // Here continue moves to the next weapon in the for loop, so a
                                // weapon at Max gets no enchant change at all. NeedEvo
                                // quick-upgrades the weapon before the enchant, and Normal goes
                                // straight to it.
                                switch (info.curEnchantStep)
                                {
                                    case EnchantStep.Max:
                                        continue;
                                    case EnchantStep.NeedEvo:
                                        WeaponConfig.checkWeapon(info.weaponId);
                                        WeaponConfig.QuickUpgradeWeapon((WeaponID)info.weaponId);
                                        break;
                                    case EnchantStep.Normal:
                                        break;
                                }
                            }
                            else
                                ItemManager.instance.AddItem(info.weaponId, 1);

                            // The enchant id at curUnLockIndex is set to one level past its stored
                            // value, then one more of that enchant item is added.
                            ItemManager.instance.UpgradeItemTo(info.EnchantIdList[info.curUnLockIndex], info.EnchantLevelValues[info.curUnLockIndex] + 1);
                            ItemManager.instance.AddItem(info.EnchantIdList[info.curUnLockIndex], 1);
                        }
                    }

                    break;
                case 30:
                    m_Item = ItemManager.instance.GetItem(ItemID.ROLE_MAGICIAN);
                    _config = RoleConfig.getRoleShownConfig(m_Item.itemId);
                    if (m_Item.Count <= 0)
                        ItemManager.instance.AddItem(m_Item.itemId, 1);
                    if (m_Item.Level < _config.minLevel)
                        ItemManager.instance.UpgradeItemTo(m_Item.itemId, _config.minLevel);
                    break;
                case 31:
                    m_Item = ItemManager.instance.GetItem(ItemID.PET_LION);
                    if (m_Item.Count <= 0)
                    {
                        ItemManager.instance.AddItem(m_Item.itemId, 1);
                        PetSkill skill = PetManager.SharedPetManager().getPetSkill((ItemID)m_Item.itemId);
                        ItemManager.instance.AddItem(skill.itemId, 1);
                    }

                    if (m_Item.Level < 1)
                        ItemManager.instance.UpgradeItemTo(m_Item.itemId, 1);
                    break;
                case 32:
                    break;
                case 33:
                    // One more of item 110 is added only when at least one is already held.
                    m_Item = ItemManager.instance.GetItem(110);
                    if (m_Item.Count > 0)
                        ItemManager.instance.AddItem(110, 1);
                    break;
                case 34:
                    // Sets the static flag on UISuperCheap and grants fixed amounts of COIN and
                    // DIAMOND. The count is ignored.
                    UISuperCheap.isCanBuyPackage = true;
                    ItemManager.instance.AddItem(ItemID.COIN, 500);
                    ItemManager.instance.AddItem(ItemID.DIAMOND, 1);
                    break;
                // Ids 24, 25, 32 and 100 are accepted with no effect. Any other id without a case
                // is also ignored, since the switch has no default.
                case 100:
                    break;
            }
        }
    }
}
