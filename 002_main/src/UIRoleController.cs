/*
 * Drives a role model in the UI: which of three weapons is visible, their plain and enchant-level
 * effects, and a looping body-and-wing animation cycle. bindRoleId is the entry point. It records
 * the role, hides the wing below level 6 and calls showWeapon. showWeapon toggles objects, asks
 * showEnchantEffect whether enchant effects replace the plain ones, picks clip names by slot and
 * restarts the cycle. Clip names come from Awake, or from Init when a UIRoleControllerConfig is
 * present. The cycle reschedules itself with Invoke and is cancelled on disable and before each
 * restart.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIRoleController : MonoBehaviour
{
    /// <summary>
    /// Animation state names of anima in enumeration order; showWeapon indexes into it by weapon
    /// slot. It stays null until Awake (with no config component) or Init fills it.
    /// </summary>
    List<string> names;
    /// <summary>
    /// Same as names but for wingAnima; it is only built when wingAnima is set.
    /// </summary>
    List<string> wingNames;
    //武器1
    public GameObject objWeapon1;
    //武器2
    public GameObject objWeapon2;
    //武器3
    public GameObject objWeapon3;
    //人物动画
    public Animation anima;
    public Animation wingAnima;
    /// <summary>
    /// Set by bindRoleId; showEnchantEffect looks up the weapon with it and the error log reports
    /// it.
    /// </summary>
    int roleId;
    /// <summary>
    /// 选中状态动画名称
    /// </summary>
    string selectAnimaName;
    /// <summary>
    /// 待机状态动画名称
    /// </summary>
    string standAnimaName;
    /// <summary>
    /// 觉醒动画名称
    /// </summary>
    string wakeUpAnimaName;
    /// <summary>
    /// Wing counterparts of the three clip names above; they keep older values when wingNames is
    /// too short for the current slot.
    /// </summary>
    string wingSelectAnimaName;
    string wingStandAnimaName;
    string wingWakeUpAnimaName;
    //武器特效
    public List<GameObject> weapon1Effect;
    public List<GameObject> weapon2Effect;
    public List<GameObject> weapon3Effect;

    //各个强化等级对应的特效列表
    [Serializable]
    public class WeaponEnchantEffectList
    {
        /// <summary>
        /// Objects toggled together for one enchant level; showEnchantEffect reads the first
        /// entry's activeSelf as the level's state, so an entry must not be empty when that check
        /// runs.
        /// </summary>
        public List<GameObject> effectList = new List<GameObject>();
    }

    /// <summary>
    /// One entry per enchant level, indexed like WeaponEnchantInfo.EnchantIdList; it needs at least
    /// as many entries as that list when the weapon is shown.
    /// </summary>
    public List<WeaponEnchantEffectList> weapon1EnchantList;
    public List<WeaponEnchantEffectList> weapon2EnchantList;
    public List<WeaponEnchantEffectList> weapon3EnchantList;

    /// <summary>
    /// Only its presence is used: when the component exists, Awake leaves clip names to Init.
    /// </summary>
    UIRoleControllerConfig config;
    /// <summary>
    /// Without a config component the Animation references are already wired, so clip names are
    /// read now; with one, Init reads them after it resolves anima from stored paths.
    /// </summary>
    void Awake()
    {
        config = this.GetComponent<UIRoleControllerConfig>();
        if (config == null)
        {
            int count = anima.GetClipCount();
            names = new List<string>();
            // Enumerating an Animation yields its AnimationStates, and this order decides which
            // index maps to which clip in showWeapon.
            foreach (AnimationState state in anima)
            {
                names.Add(state.name);
            }
            if (wingAnima != null)
            {
                wingNames = new List<string>();
                foreach (AnimationState state in wingAnima)
                {
                    wingNames.Add(state.name);
                }
            }
        }

    }

    /// <summary>
    /// Sets every object in items to the given state; items must be non-null and hold no null
    /// entries.
    /// </summary>
    public void setEffectStatu(List<GameObject> items, bool statu)
    {
        int count = items.Count;
        for (int i = 0; i < count; i++)
        {
            items[i].SetActive(statu);
        }

    }


    /// <summary>
    /// 绑定对应的武器
    /// </summary>
    /// <param name="id"></param>
    public void bindRoleId(int id)
    {
        // Stored first because showWeapon and showEnchantEffect look up the weapon through it.
        roleId = id;
        Item playerRoleItem = ItemManager.instance.GetItem(roleId);
        // The wing is hidden below level 6 but never re-shown here; only PlayWakeUp activates it.
        // PlayAnima and the cycle skip an inactive wing.
        if (playerRoleItem.Level < 6)
        {
            if (null != wingAnima)
                wingAnima.gameObject.SetActive(false);
        }

        showWeapon(RoleConfig.getRoleWeaponIndex(roleId));
    }

    /// <summary>
    /// 播放某个动画
    /// </summary>
    /// <param name="name"></param>
    public void PlayAnima(string name)
    {
        // The wing gets the same clip name, and only while it is active.
        anima.Play(name);
        if (wingAnima != null && wingAnima.gameObject.activeSelf)
        {
            wingAnima.Play(name);
        }
    }

    /// <summary>
    /// One cycle plays the select clip, cross-fades to stand when it ends, and schedules the next
    /// cycle 8 seconds later. Each call schedules another, so the chain runs until CancelInvoke;
    /// callers cancel first to keep a single chain.
    /// </summary>
    void PlayWeaponAnima()
    {
        anima.Play(selectAnimaName);
        anima.CrossFadeQueued(standAnimaName);
        if (wingAnima != null && wingAnima.gameObject.activeSelf)
        {
            wingAnima.Play(wingSelectAnimaName);
            wingAnima.CrossFadeQueued(wingStandAnimaName);
        }
        Invoke("PlayWeaponAnima", 8f);
    }

    void StopPlay()
    {
        anima.Stop();
        if (wingAnima != null && wingAnima.gameObject.activeSelf)
        {
            wingAnima.Stop();
        }
    }


    /// <summary>
    /// Drops the pending cycle; autoPlayAnima or PlayWakeUp starts a new one.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke("PlayWeaponAnima");
    }

    /// <summary>
    /// 播放觉醒动画
    /// </summary>
    public void PlayWakeUp()
    {
        // Cancel and stop first so a pending cycle's select clip does not cut into the wake-up
        // clip; the cycle resumes 8 seconds later.
        CancelInvoke("PlayWeaponAnima");
        StopPlay();
        anima.Play(wakeUpAnimaName);
        anima.CrossFadeQueued(standAnimaName);
        if (wingAnima != null)
        {
            // Activates the wing unconditionally, so a wing hidden by bindRoleId for a low level
            // appears from here on.
            wingAnima.gameObject.SetActive(true);
            wingAnima.Play(wingWakeUpAnimaName);
            wingAnima.CrossFadeQueued(wingStandAnimaName);
        }
        Invoke("PlayWeaponAnima", 8f);
    }

    /// <summary>
    /// Plays the stand clip and starts the cycle after 2 seconds, without cancelling a pending
    /// cycle first.
    /// </summary>
    void PlayStand()
    {
        anima.Play(standAnimaName);
        if (wingAnima != null && wingAnima.gameObject.activeSelf)
        {
            wingAnima.Play(wingStandAnimaName);
        }
        Invoke("PlayWeaponAnima", 2f);
    }

    /// <summary>
    /// 自动播放动画
    /// </summary>
    public void autoPlayAnima()
    {
        // Cancelling before the call means repeated calls never leave two Invoke chains running.
        CancelInvoke("PlayWeaponAnima");
        PlayWeaponAnima();
    }

    /// <summary>
    /// Forces the third weapon and its plain effects on. It leaves the other effect lists as they
    /// are and does not update preIndex.
    /// </summary>
    public void showWeaponForGoodEffect()
    {
        if (objWeapon1 != null)
        {
            objWeapon1.SetActive(false);
        }
        if (objWeapon2 != null)
        {
            objWeapon2.SetActive(false);
        }
        if (objWeapon3 != null)
        {
            objWeapon3.SetActive(true);
        }
        setEffectStatu(weapon3Effect, true);

    }
    /// <summary>
    /// Last slot shown by showWeapon; it starts at -1 so the first call always runs the full
    /// toggle.
    /// </summary>
    int preIndex = -1;
    /// <summary>
    /// 显示武器
    /// </summary>
    /// <param name="weaponIndex"></param>
    void showWeapon(int weaponIndex)
    {

        // Restarts the cycle with the previous slot's clip names, if any were set; the new names
        // are chosen further down.
        if (!string.IsNullOrEmpty(selectAnimaName) && !string.IsNullOrEmpty(standAnimaName))
        {
            autoPlayAnima();
        }
        // Runs on every call, even for a repeated slot, so enchant visibility follows the current
        // item counts.
        bool hasEnchantEffect = showEnchantEffect(weaponIndex);
        // Same slot as last time: plain effects are only hidden when enchant effects took over.
        // Objects and clip names are left alone, and plain effects are not turned back on.
        if (preIndex == weaponIndex)
        {
            if (hasEnchantEffect)
            {
                setEffectStatu(weapon1Effect, false);
                setEffectStatu(weapon2Effect, false);
                setEffectStatu(weapon3Effect, false);
            }
            return;
        }

        preIndex = weaponIndex;
        // Slot 0 hides all three weapons and effects; 1 and 2 show that weapon; any other value,
        // including 3, shows the third.
        if (weaponIndex == 0)
        {
            if (objWeapon1 != null)
            {
                objWeapon1.SetActive(false);
            }
            if (objWeapon2 != null)
            {
                objWeapon2.SetActive(false);
            }
            if (objWeapon3 != null)
            {
                objWeapon3.SetActive(false);
            }

            setEffectStatu(weapon1Effect, false);
            setEffectStatu(weapon2Effect, false);
            setEffectStatu(weapon3Effect, false);

        }
        else if (weaponIndex == 1)
        {
            if (objWeapon1 != null)
            {
                objWeapon1.SetActive(true);
            }
            if (objWeapon2 != null)
            {
                objWeapon2.SetActive(false);
            }
            if (objWeapon3 != null)
            {
                objWeapon3.SetActive(false);
            }
            // The shown weapon's plain effect stays off while one of its enchant levels is
            // visible.
            setEffectStatu(weapon1Effect, !hasEnchantEffect);
            setEffectStatu(weapon2Effect, false);
            setEffectStatu(weapon3Effect, false);

        }
        else if (weaponIndex == 2)
        {
            if (objWeapon1 != null)
            {
                objWeapon1.SetActive(false);
            }
            if (objWeapon2 != null)
            {
                objWeapon2.SetActive(true);
            }
            if (objWeapon3 != null)
            {
                objWeapon3.SetActive(false);
            }
            setEffectStatu(weapon1Effect, false);
            setEffectStatu(weapon2Effect, !hasEnchantEffect);
            setEffectStatu(weapon3Effect, false);


        }
        else
        {
            if (objWeapon1 != null)
            {
                objWeapon1.SetActive(false);
            }
            if (objWeapon2 != null)
            {
                objWeapon2.SetActive(false);
            }
            if (objWeapon3 != null)
            {
                objWeapon3.SetActive(true);
            }
            setEffectStatu(weapon1Effect, false);
            setEffectStatu(weapon2Effect, false);
            setEffectStatu(weapon3Effect, !hasEnchantEffect);
        }
        // Clip layout by slot: stand at index slot, select at slot+4, wake-up at the
        // second-to-last entry. With 10 clips and slot 2, 10 > 2 and 10 > 2+5, so stand is
        // names[2], select names[6] and wake-up names[8].
        if (names.Count > weaponIndex && names.Count > weaponIndex + (names.Count / 2))
        {
            standAnimaName = names[weaponIndex];
            selectAnimaName = names[weaponIndex + 4];
            wakeUpAnimaName = names[names.Count - 2];
            // Wing names are only set when the wing list reaches slot+4; otherwise the wing keeps
            // names from an earlier slot.
            if (wingAnima != null && wingNames.Count > weaponIndex + 4)
            {
                wingStandAnimaName = wingNames[weaponIndex];
                wingSelectAnimaName = wingNames[weaponIndex + 4];
                wingWakeUpAnimaName = wingNames[wingNames.Count - 2];
            }
        }
        else
        {
            // Clip names keep their earlier values, and the restart below still runs with them.
            Debug.LogError("no anima for this weapon of role : " + roleId);
        }

        // Second restart, now with this slot's clip names.
        autoPlayAnima();


    }


    /// <summary>
    /// Lights the enchant levels that are unlocked and owned for the slot, then reports whether any
    /// of them is visible; only in that case are the other slots' enchant effects turned off. It
    /// returns false with no changes when the role's weapon has no enchant config or the slot is
    /// not 1 to 3.
    /// </summary>
    private bool showEnchantEffect(int weaponIndex)
    {
        int weaponId = (int)RoleConfig.getRoleWeaponId(roleId);
        if (WeaponEnchantManager.instance.WeaponEnchantConfigDict.ContainsKey(weaponId))
        {
            WeaponEnchantConfig config = WeaponEnchantManager.instance.WeaponEnchantConfigDict[weaponId];
            // Built fresh on each call from the config; its curUnLockIndex and EnchantIdList drive
            // the loops below.
            WeaponEnchantInfo info = new WeaponEnchantInfo(config);
            switch (weaponIndex)
            {
                case 1:
                    {
                        // A slot with no enchant lists falls back to plain effects.
                        if (weapon1EnchantList.Count == 0)
                            return false;
                        for (int i = 0; i < info.EnchantIdList.Count; i++)
                        {
                            // Level i is lit only if i is at most curUnLockIndex and the player
                            // holds at least one of its item. Example: curUnLockIndex 1 with
                            // counts 2, 0, 5 gives on, off, off.
                            if (i <= info.curUnLockIndex)
                            {
                                if (ItemManager.instance.GetItem(info.EnchantIdList[i]).Count > 0)
                                {
                                    setEnchantEffectState(weapon1EnchantList[i], true);
                                }
                                else
                                    setEnchantEffectState(weapon1EnchantList[i], false);
                            }
                            else
                                setEnchantEffectState(weapon1EnchantList[i], false);
                        }


                        // A visible level is detected through the first object of each entry.
                        for (int i = 0; i < weapon1EnchantList.Count; i++)
                        {

                            if (weapon1EnchantList[i].effectList[0].activeSelf)
                            {
                                for (int j = 0; j < weapon2EnchantList.Count; j++)
                                {
                                    setEnchantEffectState(weapon2EnchantList[j], false);
                                }
                                for (int j = 0; j < weapon3EnchantList.Count; j++)
                                {
                                    setEnchantEffectState(weapon3EnchantList[j], false);
                                }
                                return true;
                            }
                        }
                        // Nothing is lit, so other slots' enchant effects are left as they were.
                        return false;
                    }

                // Same steps as slot 1, with the second list lit and the other two cleared.
                case 2:

                    {
                        if (weapon2EnchantList.Count == 0)
                            return false;
                        for (int i = 0; i < info.EnchantIdList.Count; i++)
                        {
                            if (i <= info.curUnLockIndex)
                            {
                                if (ItemManager.instance.GetItem(info.EnchantIdList[i]).Count > 0)
                                {
                                    setEnchantEffectState(weapon2EnchantList[i], true);
                                }
                                else
                                    setEnchantEffectState(weapon2EnchantList[i], false);
                            }
                            else
                                setEnchantEffectState(weapon2EnchantList[i], false);
                        }


                        for (int i = 0; i < weapon2EnchantList.Count; i++)
                        {

                            if (weapon2EnchantList[i].effectList[0].activeSelf)
                            {
                                for (int j = 0; j < weapon1EnchantList.Count; j++)
                                {
                                    setEnchantEffectState(weapon1EnchantList[j], false);
                                }
                                for (int j = 0; j < weapon3EnchantList.Count; j++)
                                {
                                    setEnchantEffectState(weapon3EnchantList[j], false);
                                }
                                return true;
                            }
                        }
                        return false;
                    }

                case 3:

                    {
                        if (weapon3EnchantList.Count == 0)
                            return false;
                        for (int i = 0; i < info.EnchantIdList.Count; i++)
                        {
                            if (i <= info.curUnLockIndex)
                            {
                                if (ItemManager.instance.GetItem(info.EnchantIdList[i]).Count > 0)
                                {
                                    setEnchantEffectState(weapon3EnchantList[i], true);
                                }
                                else
                                    setEnchantEffectState(weapon3EnchantList[i], false);
                            }
                            else
                                setEnchantEffectState(weapon3EnchantList[i], false);
                        }


                        for (int i = 0; i < weapon3EnchantList.Count; i++)
                        {

                            if (weapon3EnchantList[i].effectList[0].activeSelf)
                            {
                                for (int j = 0; j < weapon1EnchantList.Count; j++)
                                {
                                    setEnchantEffectState(weapon1EnchantList[j], false);
                                }
                                for (int j = 0; j < weapon2EnchantList.Count; j++)
                                {
                                    setEnchantEffectState(weapon2EnchantList[j], false);
                                }
                                return true;
                            }
                        }
                        return false;
                    }

            }

        }
        return false;
    }
    /// <summary>
    /// Applies one state to every object of an enchant level.
    /// </summary>
    public void setEnchantEffectState(WeaponEnchantEffectList weaponEnchantEffectList, bool state)
    {
        int count = weaponEnchantEffectList.effectList.Count;
        for (int i = 0; i < count; i++)
        {
            weaponEnchantEffectList.effectList[i].SetActive(state);
        }
    }

    /// <summary>
    /// Rebuilds scene references from a stored layout, looking up every path under the first child
    /// of this object. The lists are appended to, not cleared, so the serialized lists must exist
    /// and a second call adds its entries after the first.
    /// </summary>
    public void Init(UIRoleontrollerConfigData data)
    {
        objWeapon1 = transform.GetChild(0).FindChild(data.mWeapon1Path).gameObject;
        objWeapon2 = transform.GetChild(0).FindChild(data.mWeapon2Path).gameObject;
        objWeapon3 = transform.GetChild(0).FindChild(data.mWeapon3Path).gameObject;

        anima = transform.GetChild(0).GetComponent<Animation>();
        // An empty path means the role has no wing.
        if (!string.IsNullOrEmpty(data.wingAnimaPath))
        {
            wingAnima = transform.GetChild(0).FindChild(data.wingAnimaPath).GetComponent<Animation>();
        }
        ParseEnchantPath(data.weapon1EnchantPathList,weapon1EnchantList);
        ParseEnchantPath(data.weapon2EnchantPathList, weapon2EnchantList);
        ParseEnchantPath(data.weapon3EnchantPathList, weapon3EnchantList);
        ParseWeaponEffectPath(data.weapon1PathEffect, weapon1Effect);
        ParseWeaponEffectPath(data.weapon2PathEffect, weapon2Effect);
        ParseWeaponEffectPath(data.weapon3PathEffect, weapon3Effect);
                  
        {
            GameObject obj;
            // Each stored entry adds a new RenderQ component carrying the stored queue value.
            foreach (var item in data.renderQPaths)
            {
                 obj = transform.GetChild(0).Find(item.path).gameObject;
                obj.AddComponent<RenderQ>().renderQueue = item.depth;

            }
        }
        {
            GameObject obj;
            ParticleFixScale script;
            foreach (var item in data.particleScalePaths)
            {
                obj = transform.GetChild(0).Find(item.path).gameObject;
                // ParticleFixScale gets its stored original scale and follows the first child's
                // transform.
                script = obj.AddComponent<ParticleFixScale>();
                script.oriScaleValue = item.oriScaleValue;
                script.FollowScale = transform.GetChild(0).transform;
            }
        }

        // Clip names are read last, once anima has been resolved above.
        int count = anima.GetClipCount();
        names = new List<string>();
        foreach (AnimationState state in anima)
        {
            names.Add(state.name);
        }
        if (wingAnima != null)
        {
            wingNames = new List<string>();
            foreach (AnimationState state in wingAnima)
            {
                wingNames.Add(state.name);
            }
        }

    }

    /// <summary>
    /// Each TempStringList becomes one enchant level in stored order, so index i still matches
    /// enchant i.
    /// </summary>
    void ParseEnchantPath(List<TempStringList> paths,List< WeaponEnchantEffectList> list)
    {
        foreach (var item in paths)
        {
            WeaponEnchantEffectList effect = new WeaponEnchantEffectList();
            list.Add(effect);
            foreach (var pathTemp in item.paths)
            {
                effect.effectList.Add(transform.GetChild(0).FindChild(pathTemp).gameObject);
            }
        }
    }
    /// <summary>
    /// Resolves each stored path under the first child, in order, into the plain effect list.
    /// </summary>
    void ParseWeaponEffectPath(List<string> paths ,List<GameObject> list)
    {
        foreach (var item in paths)
        {
            list.Add(transform.GetChild(0).FindChild(item).gameObject);
        }
    }


}
