/*
 * Runs one hero in the PVE boss fight. SetNormalDate sets its stats, AddEventToFightList queues it
 * on BattlePVEManager as "Player" plus its role index, and PlayerAttackLogic plays a run-in,
 * attack and run-back coroutine with pooled particles before damaging the boss and ending the
 * turn. GameEventDispatcher events trigger its pet's attack or respawn its pet, and OnSelfHurt
 * applies damage, raises blood events and removes a dead hero from the queue. The listeners added
 * in Awake are removed in OnDestroy, so the two must stay paired.
 */
using System.Collections;
using UnityEngine;

public class BattlePlayer : MonoBehaviour
{
    public int   roleId  = 0;
    public int attack = 0;
    public int curHp = 0;
    public bool isSelfDead = false;
    bool isTeachFristEnterPVEUI;
    public Animation pveAnimation;

    public string aniName_RunStart;
    public string aniName_Attack;
    public string aniName_RunBack;

    Vector3 StandPosition;

    public ModelControl modelControl;
    public PetControl petControl;

    public Transform petRoot;
    public Transform moveTarget;

    public float fOriginScale;

    void Awake()
    {
        // Both the key and the value are stored encoded, and the default when missing is the
        // encoded "false". When the flag is true, the attack coroutine re-queues the player two
        // seconds after each attack.
        isTeachFristEnterPVEUI = bool.Parse(MD5Code.Decode(UnityEngine.PlayerPrefs.GetString(MD5Code.Encode("is_Frist_Enter_PVEUI"), MD5Code.Encode("false"))));
        GameEventDispatcher.addListener("ArenaAttackEvent", OnPlayerAttackEvent);
        GameEventDispatcher.addListener("PetEquipeStatusChangeEvent", OnPetChangeEvent);
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ArenaAttackEvent", OnPlayerAttackEvent);
        GameEventDispatcher.removeListener("PetEquipeStatusChangeEvent", OnPetChangeEvent);
    }

    public virtual void SetBaseModelControl(Transform roleTrans, string data, GameObject pet)
    {
        // Setting the parent changes localScale to keep the world scale, so the saved local scale
        // is written back afterwards.
        Vector3 scale = roleTrans.localScale;
        roleTrans.parent = modelControl.transform;
        roleTrans.localPosition = Vector3.zero;
        roleTrans.localRotation = Quaternion.identity;
        roleTrans.localScale = scale;

        ModelControlData mData = ModelControlArray.ImportModelXMLData(data);
        mData.Deserialize(modelControl);

        modelControl.ani = roleTrans.GetComponent<Animation>();


        // With a null pet nothing is attached, and petControl keeps whatever it held before.
        if (pet != null)
        {
            scale = pet.transform.localScale;
            pet.transform.parent = petRoot;
            pet.transform.localPosition = Vector3.zero;
            pet.transform.localRotation = Quaternion.identity;
            pet.transform.localScale = scale;
            pet.SetActive(true);
            petControl = pet.GetComponent<PetControl>();
            petControl.Initalization();
        }
    }

    #region   宠物攻击

    void OnPlayerAttackEvent(object sender, GameEvent evt)
    {
        ArenaAttackEvent PEvt = evt as ArenaAttackEvent;
        // First* types act only for the role returned by GetFristRoleID, and Second* types only
        // for any other role. Only FirstPet and SecondPet do anything, and they need petControl to
        // be set.
        if (PEvt.eType== EAttackType.EAttack_First6Pet)
        {
            if (roleId == BattlePVEManager.self.GetFristRoleID())
            {
            }
        }
        else if (PEvt.eType == EAttackType.EAttack_FirstNormalPet)
        {
            if (roleId == BattlePVEManager.self.GetFristRoleID())
            {
            }
        }
        else if (PEvt.eType == EAttackType.EAttack_Second6Pet)
        {
            if (roleId != BattlePVEManager.self.GetFristRoleID())
            {
            }
        }
        else if (PEvt.eType == EAttackType.EAttack_SecondNormalPet)
        {
            if (roleId != BattlePVEManager.self.GetFristRoleID())
            {
            }
        }
        else if (PEvt.eType == EAttackType.EAttack_FirstPet)
        {
            if (roleId == BattlePVEManager.self.GetFristRoleID())
            {
                petControl.PlayBattleAttack();
            }
        }
        else if (PEvt.eType == EAttackType.EAttack_SecondPet)
        {
            if (roleId != BattlePVEManager.self.GetFristRoleID())
            {
                petControl.PlayBattleAttack();
            }
        }
        else
        { }
    }

    /// <summary>
    /// 攻击结果判定
    /// </summary>
    public void QTEResultLogic(bool isSuccess)
    {
        // A failed result plays the hurt animation. In both cases the paused model animation
        // resumes.
        if (isSuccess)
        {
        }
        else
        {
            //没有命中受伤
            HurtAnimation();
        }
        modelControl.ResumeAnimation();
    }

    #endregion

    /// <summary>
    /// 宠物改变
    /// </summary>
    public void OnPetChangeEvent(object sender, GameEvent evt)
    {
        PetEquipeStatusChangeEvent ev = (PetEquipeStatusChangeEvent)evt;

        int curId = ev.curEquipId;
        // The player reacts only when the newly equipped id matches this role's configured pet id.
        int isPlayerPetId = RoleConfig.getRoleShownConfig(roleId).petId;
        if (isPlayerPetId == curId)
        {
            BattlePVEManager.self.UpdateAllIds(roleId, curId);

            // The equip id is shifted down by 31 before spawning; for example, equip id 35 creates
            // pet 4.
            curId = curId - 31;
            // CreatePet does nothing while petRoot already has a child.
            CreatePet(curId,false);
        }
    }

    public void AttackLogicStart()
    {
        AddEventToFightList();
    }

    public void SetNormalDate(int att)
    {
        attack = att;
        // HP always starts at the manager's maximum. StandPosition is captured here, and the
        // attack coroutine returns the model to it, so this must run before the first attack.
        curHp = BattlePVEManager.playerBloodMax;

        StandPosition = transform.position;
    }

    public void AddEventToFightList()
    {
        if (isSelfDead == false)
        {
            // Dead roles are never queued. The key matches the one that OnSelfHurt passes to
            // RemoveEvent.
            BattlePVEManager.self.AddEventAtIndex("Player" + BattlePVEManager.self.backIndexOfRole(roleId), -1);
        }
    }

    public void PlayerAttackLogic()
    {
        StartCoroutine(PlayerAttackMainLogic());
    }

    public void BossSkillAttackLogic(int demage)
    {
        // Boss skill hits skip dead players entirely.
        if (isSelfDead == false)
        {
            HurtAnimation();
            OnSelfHurt(demage);
        }
    }

    /// <summary>
    /// 每次执行一个的方法  用于通知循环结束进入下一个
    /// </summary>
    public void SetThisEventEnd()
    {
        BattlePVEManager.self.GetEventFinish();
    }

    /// <summary>
    /// Each wait uses the length of the clip just started, so all three clips must exist on
    /// modelControl.ani; SetModelControl adds them. The model hides for 0.4 s, reappears at
    /// moveTarget, then hides again and snaps back to StandPosition.
    /// </summary>
    public IEnumerator PlayerAttackMainLogic()
    {
        modelControl.PlayAnimation(aniName_RunStart);
        PlayParticle(BattleObjectPool.self.playerAttackEffectPool[0], transform, Vector3.zero);

        yield return new WaitForSeconds(modelControl.ani[aniName_RunStart].length);
        modelControl.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.4f);
        modelControl.gameObject.transform.position = moveTarget.position;
        modelControl.gameObject.SetActive(true);

        PVEMusicManager.instance.PlayEffect(PVEMusicManager.instance.pveFingerHit);
        modelControl.PlayAnimation(aniName_Attack);
        BattleObjectPool.self.playerAttackEffectPool[0].SetActive(false);
        // Pool effects 1 and 2 sit at offset (5, 25, 0) under the model for the attack and are
        // switched off before the run back.
        PlayParticle(BattleObjectPool.self.playerAttackEffectPool[1], modelControl.transform, new Vector3(5,25,0));
        PlayParticle(BattleObjectPool.self.playerAttackEffectPool[2], modelControl.transform, new Vector3(5,25,0));

        yield return new WaitForSeconds(modelControl.ani[aniName_Attack].length);
        modelControl.gameObject.SetActive(false);
        modelControl.transform.position = StandPosition;
        modelControl.gameObject.SetActive(true);

        modelControl.PlayAnimation(aniName_RunBack);
        BattleObjectPool.self.playerAttackEffectPool[1].SetActive(false);
        BattleObjectPool.self.playerAttackEffectPool[2].SetActive(false);
        PlayParticle(BattleObjectPool.self.playerAttackEffectPool[3], transform, Vector3.zero);
        yield return new WaitForSeconds(modelControl.ani[aniName_RunBack].length);

        BattleObjectPool.self.playerAttackEffectPool[3].SetActive(false);
        modelControl.PlayStand();
        // Attack is scaled down as a double; for example, attack 1500 passes 0.015.
        BattlePVEManager.self.BossHurtedByNromalAttack(attack / 100000d);

        // This signals the manager before the 2-second wait, so the next queued event can start
        // while this coroutine is still pending.
        SetThisEventEnd();

        yield return new WaitForSeconds(2f);
        if (isTeachFristEnterPVEUI)
        {
            AddEventToFightList();
        }
    }

    private void PlayParticle(GameObject poolObject, Transform parent, Vector3 pos)
    {
        poolObject.transform.parent = parent;
        poolObject.transform.localPosition = pos;
        poolObject.SetActive(true);
        // Every child particle system has emission set off and then on, which leaves it enabled
        // even if it was turned off earlier.
        ParticleSystem[] ps = poolObject.GetComponentsInChildren<ParticleSystem>();
        foreach (var p in ps)
        {
            p.enableEmission = false;
            p.enableEmission = true;
        }
    }

    public void CreatePet(int petId,bool nextLevel)
    {
        // Only an empty petRoot gets a pet. If the model's prefab is null, the skill prefab is
        // still registered but no pet is attached.
        if (petRoot.childCount <= 0)
        {
            BattleObjectPool.self.AddSkillPrefab(petId);
            PetShownModel model = PetModelManager.SharedPetModelManager().getPetGameShownModel(petId, nextLevel);
            GameObject go = model.gamePrefab;
            if (go != null)
            {
                go.transform.parent = petRoot;
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;
                go.SetActive(true);
                petControl = go.GetComponent<PetControl>();
                petControl.Initalization();
            }
        }
    }

    public void SetModelControl(Transform roleTrans, string data, GameObject pet)
    {
        SetBaseModelControl(roleTrans, data, pet);
        int iWeaponId = RoleConfig.getRoleWeaponIndex(roleId);
        modelControl.SetWeaponId(iWeaponId);
        modelControl.Initalization(true);
        modelControl.PlayStand();
        gameObject.transform.localScale = Vector3.one * fOriginScale;

        // Each PVE clip is copied from pveAnimation only when the model lacks it, so existing
        // clips are not replaced.
        if (modelControl.ani.GetClip(aniName_RunStart) == null)
            modelControl.ani.AddClip(pveAnimation.GetClip(aniName_RunStart), aniName_RunStart);
        if (modelControl.ani.GetClip(aniName_Attack) == null)
            modelControl.ani.AddClip(pveAnimation.GetClip(aniName_Attack), aniName_Attack);
        if (modelControl.ani.GetClip(aniName_RunBack) == null)
            modelControl.ani.AddClip(pveAnimation.GetClip(aniName_RunBack), aniName_RunBack);
    }

    /// <summary>
    /// 主角身上的光翼
    /// </summary>
    public void SetModelWing()
    {
        Item roleItem = ItemManager.instance.GetItem(roleId);
        RoleLevelProperty prop = RoleConfig.getRoleLevelInfo(roleId, roleItem.Level);
        // The level's skillRate decides the wing. Above zero, the wing is shown and its Animation
        // cached once; zero or less hides it and clears the cache.
        int wingAtt = prop.skillRate;
        //光翼
        if (modelControl.wing != null)
        {
            if (wingAtt > 0)
            {
                if (modelControl.wingAni == null && !modelControl.wing.activeSelf)
                {
                    modelControl.wing.SetActive(true);
                    modelControl.wingAni = modelControl.wing.GetComponent<Animation>();
                }
            }
            else
            {
                modelControl.wing.SetActive(false);
                modelControl.wingAni = null;
            }
        }
    }

    public void OnSelfHurt(int lostBlood,bool isCrit = false)
    {
        // Damage arriving before the game starts is logged and ignored.
        if (!BattlePVEManager.self.isGameStart)
        {
            Debug.LogError("有可能偶现Boss直接死亡的情况");
            return;
        }

        // The blood event carries the role's 1-based slot, which is backIndexOfRole plus 1.
        ArenaBloodEvent ev = new ArenaBloodEvent(EArenaData.EAD_USER_HP, lostBlood,false, (BattlePVEManager.self.backIndexOfRole(roleId) + 1));
        GameEventDispatcher.dispatcherEvent(null, ev);

        curHp = curHp - lostBlood;

        // At zero or less HP is clamped to 0 and the player is marked dead. That flag stops
        // HurtLogic in Update, blocks re-queueing and boss skill hits, and removes the player's
        // queued event.
        if (curHp > 0) { }
        else
        {
            int checkId = roleId;
            curHp = 0;
            isSelfDead = true;
            PlayDeadAni();
            BattlePVEManager.self.RemoveEvent("Player" + BattlePVEManager.self.backIndexOfRole(roleId));
            BattlePVEManager.self.PlayersDead();
        }
    }

    void PlayDeadAni()
    {
        // deadName is indexed by the current weapon id, so it needs an entry for every weapon the
        // role can hold.
        string aniName = modelControl.deadName[modelControl.GetWeaponId()];
        modelControl.GetAniamtionTimeAndPlay(aniName);
    }

    void HurtAnimation()
    {
        modelControl.SetPlayerHurt();
    }

    void Update()
    {
        if (!isSelfDead)
            modelControl.HurtLogic();
    }
}
