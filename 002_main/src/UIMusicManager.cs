/*
 * One-shot sound player that persists across scene loads. Awake loads per-role and per-pet clip
 * arrays from Resources using numbered paths, sized from the role and pet counts; the other clips
 * come from the inspector. Each Play method maps its id to an array index, ignores ids past the
 * array end, and hands the clip to PlayEffect. PlayEffect stops the single AudioSource and starts
 * the new clip only when play is true and sound is on, so passing play false stops whatever is
 * playing.
 */
using UnityEngine;

public class UIMusicManager : MonoBehaviour {
	public static UIMusicManager instance;
    /// <summary>
    /// The hidden arrays are rebuilt in Awake, replacing anything assigned in the inspector.
    /// </summary>
    [HideInInspector]
    public AudioClip[] roleEnter;
    [HideInInspector]
    public AudioClip[] roleAttack;
    [HideInInspector]
    public AudioClip[] roleUpgrade;
    [HideInInspector]
    public AudioClip[] weapons;
    [HideInInspector]
    public AudioClip[] skills;
    /// <summary>
    /// Holds two clips per story id: the even index is the npc line and the odd index the other
    /// line (see PlayStory).
    /// </summary>
    public AudioClip[] storys;
    /// <summary>
    /// Index 0 is the success clip and 1 the failure clip, so PlayLevelResult needs at least two
    /// entries.
    /// </summary>
    public AudioClip[] results;
    [HideInInspector]
    public AudioClip[] petSelect;
    [HideInInspector]
    public AudioClip[] petSkill;
    /// <summary>
    /// Indexed directly by step id in PlayTeach.
    /// </summary>
    public AudioClip[] petTeach;
	public AudioClip petUpgraded; //pet 升级
    public AudioClip petUpgradedTip; //pet 升级提示
    public AudioClip petGetTip;      //pet 获取提示
    public AudioClip petDowload;     //pet 下载提示

	public AudioClip buttonClip;
    public AudioClip enterGameClip;
    public AudioClip roleLevelUp;
    public AudioClip weaponLevelUp;
    public AudioClip weaponCollect;
    public AudioClip enterWeaponPage;
	public AudioClip rolePage;
    public AudioClip voiceLuckyComeEnter;  //幸运星降临主界面进入过场语音 
    public AudioClip voiceGrowlineEnter;  //成长线降临主界面进入过场语音 
    public AudioClip voicePrizeCupGotten;
    public AudioClip voiceDownloadRole;
    public AudioClip voiceSprineBoss;
    public AudioClip voiceBaoXiangOpenBeg;   //宝箱开启开始语音
    public AudioClip voiceBaoXiangOpenEnd;  //宝箱开启结束语语
    public AudioClip voiceExpIncreasing; //经验提升
    /// <summary>
    /// Needs twelve entries, one per voice type mapped in PlayActivityLevelVoice.
    /// </summary>
    public AudioClip[] vecVoiceChristmasActivity;
     
    /// <summary>
    /// Indexed by PlayPackage, which checks bounds before playing.
    /// </summary>
    public AudioClip[] packageAudio;

    //成长线相关声音
    public AudioClip tenChou;
    public AudioClip danChou;
    public AudioClip openNewLevel;

    public AudioClip qteClick;
    public AudioClip roleGift;

	/// <summary>
	/// Scratch slot for the clip an indexed Play method has just chosen before passing it to
	/// PlayEffect.
	/// </summary>
	private AudioClip mClip;
    void Awake()
    {
        instance = this;
        string soundPath = "";
        // The role arrays hold one clip per role, while skills holds two per role.
        instance.roleEnter = new AudioClip[RoleConfig.RoleCount];
        instance.roleAttack = new AudioClip[RoleConfig.RoleCount];
        instance.roleUpgrade = new AudioClip[RoleConfig.RoleCount];
        instance.skills = new AudioClip[RoleConfig.RoleCount * 2];

        // The pet count sizes both pet arrays, so valid pet indices run from 0 to the count minus
        // one.
        int petIndex = PetManager.SharedPetManager().GetPetTotalCount();
        instance.petSelect = new AudioClip[petIndex];
        instance.petSkill = new AudioClip[petIndex];
        for (int i = 0; i < RoleConfig.RoleCount; i++)
        {
            //眷顾声音
            soundPath = "Sound/roleSound/hero_" + (i + 1);
            // Resource names number from 1, so index 0 loads hero_1. A missing file leaves a null
            // entry, which PlayEffect skips.
            instance.roleEnter[i] = Resources.Load(soundPath, typeof(AudioClip)) as AudioClip;

            //装备声音
            soundPath = "Sound/attack";
            // Every role slot gets the same shared attack clip.
            instance.roleAttack[i] = Resources.Load(soundPath, typeof(AudioClip)) as AudioClip;

            //升级声音
            soundPath = "Sound/roleUpgrade/up_hero" + (i + 1);
            instance.roleUpgrade[i] = Resources.Load(soundPath, typeof(AudioClip)) as AudioClip;

            //主角技能声音
            soundPath = "Sound/roleSkill/skill_hero" + (i + 1);
            // Skills are paired per role: role index i uses 2i and 2i+1, e.g. index 2 loads
            // skill_hero3_1 into 4 and skill_hero3_2 into 5.
            instance.skills[i * 2] = Resources.Load(soundPath + "_1", typeof(AudioClip)) as AudioClip;
            instance.skills[i * 2 + 1] = Resources.Load(soundPath + "_2", typeof(AudioClip)) as AudioClip;
        }

        for (int i = 0; i < petIndex; i++)
        {
            //宠物召唤语音
            soundPath = "Sound/pet/pet_" + (i + 1);
            instance.petSelect[i] = Resources.Load(soundPath, typeof(AudioClip)) as AudioClip;

            //宠物召唤技能语音
            soundPath = "Sound/petSkill/pet_" + (i + 1) + "_skill";
            instance.petSkill[i] = Resources.Load(soundPath, typeof(AudioClip)) as AudioClip; 
        }

        //武器声音
        string[] weapon = new string[]{
			"weapon_hero1_1", "weapon_hero1_2", "weapon_hero2_1", "weapon_all", "weapon_hero3_1", "weapon_all", "weapon_hero4_1", "weapon_all", "weapon_hero5_1", "weapon_hero5_2", "weapon_all", "weapon_all", "weapon_all", "weapon_all", "weapon_all",
        };

        // Three weapon slots per role, so weapon slot 3i+k belongs to role index i.
        instance.weapons = new AudioClip[RoleConfig.RoleCount * 3 ];

        soundPath = "Sound/weapon/";
        // The first five roles take names from the fifteen-entry table, so slot 3i+k loads table
        // entry 3i+k.
        for (int i = 0; i < 5; i++)
        {
            instance.weapons[i * 3] = Resources.Load(soundPath + weapon[i * 3], typeof(AudioClip)) as AudioClip;
            instance.weapons[i * 3 + 1] = Resources.Load(soundPath + weapon[i * 3 + 1], typeof(AudioClip)) as AudioClip;
            instance.weapons[i * 3 + 2] = Resources.Load(soundPath + weapon[i * 3 + 2], typeof(AudioClip)) as AudioClip;
        }
        // From the sixth role on, names are built from the role number, e.g. index 5 loads
        // weapon_hero6_1 and weapon_hero6_2 into slots 15 and 16, and weapon_all into 17.
        for (int i = 5; i < RoleConfig.RoleCount; i++)
        {
            instance.weapons[i * 3 ] = Resources.Load(soundPath + "weapon_hero" + (i + 1) + "_1" , typeof(AudioClip)) as AudioClip;
            instance.weapons[i * 3 + 1] = Resources.Load(soundPath + "weapon_hero" + (i + 1) + "_2", typeof(AudioClip)) as AudioClip;
            instance.weapons[i * 3 + 2] = Resources.Load(soundPath + "weapon_all", typeof(AudioClip)) as AudioClip;
        }

		// Keeps this object and all loaded clips alive across scene loads.
		DontDestroyOnLoad(gameObject);
	}
	
    public void Stop()
    {
        (this.audio as AudioSource).Stop();
    }


    public void PlayClickQTE(bool play = true)
    {
        PlayEffect(qteClick , play );
    }

    public void PlayStartTenChou(bool play = true)
    {
        PlayEffect(tenChou , play );
    }

    public void PlayStartDanChou(bool play = true)
    {
        PlayEffect(danChou , play );
    }

    public void PlayOpenNewLevel(bool play = true)
    {
        PlayEffect(openNewLevel, play);
    }

    public void PlayPetUpgraded(bool play = true)  //pet 升级播放
    {
        PlayEffect(petUpgraded, play);
    }

    public void PlayGrowlineEnter(bool play = true) //成长线降临主界面进入过场语音 
    {
        PlayEffect(voiceGrowlineEnter, play);
    }

    public void PlayPrizeCupGotten(bool play = true)
    {
        PlayEffect(voicePrizeCupGotten, play);
    }

    public void PlayDownloadRole(bool play = true)
    {
        PlayEffect(voiceDownloadRole, play);
    }

    public void PlayLuckyComeEnter(bool play = true)
    {
        PlayEffect(voiceLuckyComeEnter, play);
    }

    public void PlayPetUpgradedTip(bool play = true)  //pet 升级播放
    {
        PlayEffect(petUpgradedTip, play);
    }

    public void PlayPetGetTip(bool play = true)  //pet 获取提示
    {
        PlayEffect(petGetTip, play);
    }

    public void PlayPetDowload(bool play = true)  //pet 下载提示
    {
        PlayEffect(petDowload , play);
    }

    public void PlayTeach(int stepId, bool play = true)
    {
        if (!play)
        {
            (this.audio as AudioSource).Stop();
            return;
        }
        int step = stepId;
        // Steps past the end of petTeach play nothing and leave the current sound running.
        if (petTeach.Length > step)
        {
            mClip = petTeach[step];
            PlayEffect(mClip, play);
        }
    }

    public void PlayPetSelect(ItemID petId, bool play = true)
    {
        PlayPetSelect((int)petId, play);
    }
    public void PlayPetSelect(int petId, bool play = true)
    {
        if (!play)
        {
            (this.audio as AudioSource).Stop();
            return;
        }
       // Pet ids of 31 or more are shifted down by 31, so 31 plays slot 0 and 32 slot 1; lower ids
       // index directly.
       if (petId >= 31)
        {
            petId -= 31;
        }
        if (petSelect.Length > petId)
        {
            mClip = petSelect[petId];
            PlayEffect(mClip, true);
        }
    }
	public void PlayPetSkill(int petSkillId, bool play = true)
	{
		if (!play) {
			(this.audio as AudioSource).Stop();
			return;
		}
		// Ids at or above twice the role count are shifted down by that amount; e.g. with 8 roles,
		// id 16 plays pet slot 0.
		int maxId = RoleConfig.RoleCount *2;
		if (petSkillId >=  maxId) {
			petSkillId -= maxId;
		}
		if (petSkill.Length > petSkillId) {
			mClip = petSkill[petSkillId];
			PlayEffect(mClip,true);
		}
	}

    public void PlayRoleEnter(ItemID roleId, bool play = true)
    {
        PlayRoleEnter((int)roleId, play);
    }

    public void PlayRoleEnter(int roleId, bool play = true)
    {
        if (!play)
        {
            (this.audio as AudioSource).Stop();
            return;
        }
        // Role ids are 100-based, so id 100 plays index 0 and 103 plays index 3.
        int eid = roleId - 100;
        if (roleEnter.Length > eid)
        {
            mClip = roleEnter[eid];
            PlayEffect(mClip, true);
        }
    }

    public void PlayRoleAttack(ItemID roleId, bool play = true)
    {
        PlayRoleAttack((int)roleId, play);
    }
    public void PlayRoleAttack(int roleId, bool play = true)
    {
        if (!play)
        {
            (this.audio as AudioSource).Stop();
            return;
        }
        // Uses the same 100-based offset as PlayRoleEnter; every slot holds the shared attack
        // clip.
        int eid = roleId - 100;
        if (roleAttack.Length > eid)
        {
            mClip = roleAttack[eid];
            PlayEffect(mClip, true);
        }
    }

    public void PlayRoleUpgrade(ItemID roleId, bool play = true)
    {
        PlayRoleUpgrade((int)roleId, play);
    }
    public void PlayRoleUpgrade(int roleId, bool play = true)
    {
        if (!play)
        {
            (this.audio as AudioSource).Stop();
            return;
        }
        int eid = roleId - 100;
        if (roleUpgrade.Length > eid)
        {
            mClip = roleUpgrade[eid];
            PlayEffect(mClip, true);
        }
    }

    public void PlayWeapon(WeaponID weaponId, bool play = true)
    {
        PlayWeapon((int)weaponId, play);
    }
    public void PlayWeapon(int weaponId, bool play = true)
    {
        if (!play)
        {
            (this.audio as AudioSource).Stop();
            return;
        }
        int id = 0;
        // Weapon ids from 1100 up are offset to 0, e.g. 1104 plays slot 4, the second weapon of
        // the second role; smaller ids index directly.
        if (weaponId >= 1100)
            id = weaponId - 1100;
        else
            id = weaponId;
        if (weapons.Length > id)
        {
            mClip = weapons[id];
            PlayEffect(mClip, true);
        }
    }

    public void PlaySkill(SkillID skillId, bool play = true)
    {
        PlaySkill((int)skillId, play);
    }
    public void PlaySkill(int skillId, bool play = true)
    {
        if (!play)
        {
            (this.audio as AudioSource).Stop();
            return;
        }
        int maxId = RoleConfig.RoleCount * 2;
        // Only per-role skill ids below twice the role count play; higher ids are ignored rather
        // than shifted as in PlayPetSkill.
        if (skillId < maxId &&  skills.Length > skillId)
        {
            mClip = skills[skillId];
            PlayEffect(mClip, true);
        }
    }

    /// <summary>
    /// Indices 1 to 4 select voiceBaoXiangOpenBeg, voiceBaoXiangOpenEnd, voiceExpIncreasing and
    /// voiceSprineBoss; any other index plays nothing and does not stop the current sound.
    /// </summary>
    public void PlaySprineBossVoice(int index, bool play = true)
    {
        if (1 == index)
        {
            PlayEffect(voiceBaoXiangOpenBeg, play);
        }
        else if (2 == index)
        {
            PlayEffect(voiceBaoXiangOpenEnd, play);
        }
        else if (3 == index)
        {
            PlayEffect(voiceExpIncreasing, play);
        }
        else if(4 == index)
        {
            PlayEffect(voiceSprineBoss, play);
        }
    }

    public void PlayButton(bool play = true)
    {
        PlayEffect(buttonClip, play);
    }

    public void PlayEnterGame(bool play = true)
    {
        PlayEffect(enterGameClip, play);
    }

    public void PlayNoteRoleUpgrade(bool play = true)
    {
        PlayEffect(roleLevelUp, play);
    }

    public void PlayNoteWeaponUpgrade(bool play = true)
    {
        PlayEffect(weaponLevelUp, play);
    }

    public void PlayNoteCollectWeapon(bool play = true)
    {
        PlayEffect(weaponCollect, play);
    }

    public void PlayEnterWeaponPage(bool play = true)
    {
        PlayEffect(enterWeaponPage, play);
    }

	public void PlayRolePage(bool play = true)
	{
		PlayEffect(rolePage, play);
	}

    public void PlayStory(int storyId, bool npc, bool play = true)
    {
        if (!play)
        {
            (this.audio as AudioSource).Stop();
            return;
        }
        int eid = 0;
        if (npc)
        {
             // Npc lines sit at 2(storyId-1) and the other line at the next index, e.g. story 3
             // gives 4 or 5. Story ids of 0 or less give a negative index, which the check below
             // rejects.
             eid = (storyId - 1) * 2;
        }
        else
        {
            eid =  (storyId - 1) * 2 + 1;
        }
        if (eid >= 0 && storys.Length > eid)
        {
            mClip = storys[eid];
            PlayEffect(mClip, true);
        }
    }

    public void PlayLevelResult(bool isSuccess, bool play = true)
    {
        if (isSuccess)
        {
            mClip = results[0];
        }
        else
        {
            mClip = results[1];
        }
        PlayEffect(mClip, play);
    }

    public void PlayNoteMusic(int noteType, bool play = true)
    {
        if (!play)
        {
            (this.audio as AudioSource).Stop();
            return;
        }
        // Types 0, 1 and 2 pick the weapon-collect, weapon level-up and role level-up clips; any
        // other value falls back to role level-up.
        switch (noteType)
        {
            case 0:
                mClip = weaponCollect;
                break;
            case 1:
                mClip = weaponLevelUp;
                break;
            case 2:
                mClip = roleLevelUp;
                break;
            default:
                mClip = roleLevelUp;
                break;
        }
        PlayEffect(mClip, true);
    }

    public void PlayRoleGift(bool play = true)
    {
        PlayEffect(roleGift, play);
    }

    public void PlayActivityLevelVoice(EActivityVoiceType eType, bool play = true)
    {
        // Each voice type maps to a fixed slot from 0 to 11; a type not listed plays nothing and
        // leaves the current sound running.
        if (EActivityVoiceType.Tiao == eType)
            PlayEffect(vecVoiceChristmasActivity[0], play);
        else if (EActivityVoiceType.Ma == eType)
            PlayEffect(vecVoiceChristmasActivity[1], play);
        else if (EActivityVoiceType.Qin == eType)
            PlayEffect(vecVoiceChristmasActivity[2], play);
        else if (EActivityVoiceType.Qie == eType)
            PlayEffect(vecVoiceChristmasActivity[3], play);
        else if (EActivityVoiceType.Ma2 == eType)
            PlayEffect(vecVoiceChristmasActivity[4], play);
        else if (EActivityVoiceType.Diao == eType)
            PlayEffect(vecVoiceChristmasActivity[5], play);
        else if (EActivityVoiceType.Ma3 == eType)
            PlayEffect(vecVoiceChristmasActivity[6], play);
        else if (EActivityVoiceType.Cheng == eType)
            PlayEffect(vecVoiceChristmasActivity[7], play);
        else if (EActivityVoiceType.Ji == eType)
            PlayEffect(vecVoiceChristmasActivity[8], play);
        else if (EActivityVoiceType.Qiu == eType)
            PlayEffect(vecVoiceChristmasActivity[9], play);
        else if (EActivityVoiceType.You == eType)
            PlayEffect(vecVoiceChristmasActivity[10], play);
        else if (EActivityVoiceType.Cun == eType)
            PlayEffect(vecVoiceChristmasActivity[11], play);
    }

    public void PlayPackage(int i)
    {
        // An out-of-range index returns before anything is stopped, so the current sound keeps
        // playing.
        if (i < 0 || i >= packageAudio.Length)
        {
            return;
        }
        PlayEffect(packageAudio[i],true);
    }

    /// <summary>
    /// All clips share one AudioSource, so starting any effect cuts off the previous one. The stop
    /// runs even when sound is off or the clip is null, which is how play false stops playback.
    /// </summary>
    private void PlayEffect(AudioClip clip, bool bTruePlayOrFalseStop = true )
    {
        (this.audio as AudioSource).Stop();
        if ( !bTruePlayOrFalseStop ) return;

        if (null != clip && LTUIInterface.instance.IsSoundOn)
        {
            this.audio.clip = clip;
            this.audio.Play();
        }
    }
}
