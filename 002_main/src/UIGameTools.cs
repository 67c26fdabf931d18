/*
 * Drives the in-game HUD: while the interface state is 3 it updates the four tool cooldown
 * overlays and the two skill energy overlays each frame, and it shows or hides the guide tips and
 * flashes the hurt overlay. Role-specific data is indexed by a role index, which is
 * CurSelectRoleIdInUI minus 100. Start registers the static self and prepares a trail object for
 * every role, then hands the selected role's trail to LTUIInterface. TutorialsCheck decides which
 * tip is visible. The TutorialTweenOver callbacks replay an attack tip through the delay_
 * coroutine, and the shared turialCantReset flag keeps TutorialsCheck from re-showing its particle
 * while that coroutine runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIGameTools : MonoBehaviour
{
    /// <summary>
    /// Tool slots index gameTools. updateBackFillAmount maps each slot to a currency type and reads
    /// its duration from tools_cons at slot + 1.
    /// </summary>
    public const int INDEX_PROTECT = 0;
    
	public const int INDEX_DOUBLEATTACK = 1;
    
	public const int INDEX_HPRECOVERY = 2;
    
	public const int INDEX_YIJIBISHA = 3;

    /// <summary>
    /// Trail child names, indexed by role index. Roles at or above effection.Length are found under
    /// effectionParent by the name at their position.
    /// </summary>
    private string[] trailName = { "trail_water", "trail_fire", "trail_wind", "trail_tu", "Scratch", "trail_6(Clone)", "trail_7(Clone)", "trail_8(Clone)", "trail_9(Clone)", "trail_10(Clone)", "trail_11(Clone)" };
    /// <summary>
    /// Assigned in Start; Update calls setSkillRefreshTime through it.
    /// </summary>
    public static UIGameTools self;

    public UISprite[] gameTools;
    /// <summary>
    /// Skill button overlays for skill slots 0 and 1.
    /// </summary>
    public UISprite[] gameSkills;

    public GameObject wenbenDesc;

    public TweenPosition[] tips;
    /// <summary>
    /// Guide tip index from LTUIInterface: 0–3 select tips, 5–7 select attacktips offset by 5, and
    /// -1 or any other value hides everything.
    /// </summary>
    int tipsIndex = -1;
    public TweenPosition[] attacktips;
    /// <summary>
    /// Particle child names under each attack tip, indexed by role index.
    /// </summary>
    private string[] particleName = { "Scratch", "bingtrail", "lanmaotuowei2", "yilidan" };

    /// <summary>
    /// Set while delay_ is replaying an attack tip, so that TutorialsCheck leaves its particle
    /// hidden until the replay ends.
    /// </summary>
    private bool turialCantReset = false;

    public GameObject comboNum;
    public Animation anim;
    public TweenAlpha hurtEffect;
    public GameObject combo;
    public GameObject[] effection;
    public GameObject effectionParent;

    /// <summary>
    /// Seconds that a combo count may stay on screen without rising before updateComBoCheck hides
    /// it.
    /// </summary>
    public float comboShowtime = 1.2f;
    private float Combo_curshowTime = 0f;
    /// <summary>
    /// Last combo count that restarted the show timer; -1 after a timeout, so any next count counts
    /// as a rise.
    /// </summary>
    private int PreCombo = 0;
    private int combos = 0;
    private int hurtalphaTime = 0;

    void OnEnable()
    {
        // Cleared on every enable, so the particle can be shown again even if a delay_ run set the
        // flag and never reached its end.
        turialCantReset = false;
    }

    // Use this for initialization
    void Start()
    {
        self = this;
        tipsIndex = -1;
        for (int i = 0; i < gameTools.Length; i++)
        {
            gameTools[i].fillAmount = 0;
        }
        // Role ids start at 100, so id 102 selects role index 2.
        resetPlayerTuowei(DataController.instance.CurSelectRoleIdInUI - 100);
        hurtalphaTime = 0;
	}

    public void resetPlayerTuowei(int heroidd)
    {
        // For each role, built-in effection objects are hidden. Higher roles get a hidden instance
        // of their downloaded trail under effectionParent. The selected role's trail object is
        // then passed to LTUIInterface.
        int i = 0;
        for (; i < RoleConfig.RoleCount; i++)
        {
            if (i < effection.Length)
                effection[i].SetActive(false);
            else {
                string trailname = trailName[i];
                Transform modeltrail = effectionParent.transform.FindChild(trailname);
                // The name lookup means a trail is only instantiated when no child with that name
                // exists, so repeated calls reuse the earlier instance as long as its name matches
                // the trailName entry.
                if (null == modeltrail)
                {
                    GameObject presettrailobj = RoleModelManager.instance.LoadDownLoadRoleTrail(i);
                    // A null prefab is skipped without an error; the lookup for the selected role
                    // below then finds nothing and no effect object is set.
                    if (null != presettrailobj)
                    {
                        GameObject trailinstance = Instantiate(presettrailobj) as GameObject;
                        // Parented and reset to local origin and unit scale so it sits exactly on
                        // effectionParent.
                        trailinstance.transform.parent = effectionParent.transform;
                        trailinstance.transform.localPosition = Vector3.zero;
                        trailinstance.transform.localScale = Vector3.one;
                        trailinstance.SetActive(false);
                    }
                }
            }
        }
        if (null != LTUIInterface.instance)
        {
            // Roles below effection.Length use the scene object directly; others use the instance
            // found by name.
            if(heroidd < effection.Length)
            {
                LTUIInterface.instance.setoperateEffectionObj(effection[heroidd]);
            }
            else
            {
                string heroname = trailName[heroidd];
                Transform operateTrail = effectionParent.transform.FindChild(heroname);
                if (null != operateTrail)
                {
                    LTUIInterface.instance.setoperateEffectionObj(operateTrail.gameObject);
                }
            }
        }
    }

    void Update()
    {
        if (null == LTUIInterface.instance)
            return;
        // Only state 3 refreshes the HUD, state 1 just hides all tips, and any other state changes
        // nothing.
        int state = LTUIInterface.instance.getState();
        int roleid = DataController.instance.CurSelectRoleIdInUI;
        int role = roleid - 100;

        switch (state)
        {
            case 3:
                {
                    updateBackFillAmount(INDEX_PROTECT);
                    updateBackFillAmount(INDEX_DOUBLEATTACK);
                    updateBackFillAmount(INDEX_HPRECOVERY);
                    updateBackFillAmount(INDEX_YIJIBISHA);

                    updateSkillFillAmount(role, 0);
                    updateSkillFillAmount(role, 1);                    
                    // The flag is cleared straight after use, so skill overlays refresh only on
                    // frames where something called setSkillRefreshTime(true) before this Update.
                    self.setSkillRefreshTime(false);

                    /////////////////////指引UI///////////////////
                    tipsIndex = LTUIInterface.instance.getTipsShowIndex();
                    // Indices 0–3 are plain tips (type 1), 4 is type 0 and, like -1, hides every
                    // tip, and 5–7 are attack tips (type 2).
                    switch (tipsIndex)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                            TutorialsCheck(1,tipsIndex);
                            break;
                        case 4:
                            TutorialsCheck(0, tipsIndex);
                            break;
                        case 5:
                        case 6:
                        case 7:
                            TutorialsCheck(2, tipsIndex);
                            break;
                            
                        case -1:
                        default:
                            TutorialsCheck(-1, tipsIndex);
                            break;
                    }
                    //////////////////////////////////////////////
                    hurtRedShineCheck();

                    updateBombWenziCheck();
                }
                break;
            case 1:
                TutorialsCheck(-1, -1);
                break;
        }
    }

    /**
     * 指引提示框
     */
    private void TutorialsCheck(int tutorialType,int index)
    {
        int i;
        // Type 1 shows tips[index] and hides the rest; any other type hides all tips. Type 2 then
        // shows the attack tip for the tipsIndex field; any other type hides all attack tips.
        int role = DataController.instance.CurSelectRoleIdInUI - 100;
        if (tutorialType == 1)
        {
            for (i = 0; i < tips.Length; i++)
            {
                if (index == i)
                {
                    tips[i].gameObject.SetActive(true);
                }
                else
                {
                    // SetActive is only called when the state actually changes.
                    if (tips[i].gameObject.activeSelf)
                    {
                        tips[i].gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            for (i = 0; i < tips.Length; i++)
            {
                if (tips[i].gameObject.activeSelf)
                {
                    tips[i].gameObject.SetActive(false);
                }
            }
        }

        if (tutorialType == 2)
        {
            for (i = 0; i < attacktips.Length; i++)
            {
                // The tipsIndex field is compared here rather than the index argument; Update
                // passes the same value. Example: tipsIndex 6 shows attacktips[1].
                if (tipsIndex == i + 5)
                {
                    attacktips[i].gameObject.SetActive(true);
                    // One wenbenDesc object is shared by all attack tips; it is shown with the
                    // selected tip and hidden whenever an active tip is turned off.
                    wenbenDesc.SetActive(true);                                                        
                    GameObject obj = attacktips[i].transform.FindChild(particleName[role]).gameObject;
                    // Skipped while turialCantReset is set, so a replay in progress keeps its
                    // particle hidden.
                    if (obj != null && !obj.activeSelf && !turialCantReset)
                    {
                        obj.SetActive(true);
                    }
                }
                else
                {
                    // Only tips that are currently active are turned off along with their
                    // particle, which avoids repeated SetActive calls every frame.
                    if (attacktips[i].gameObject.activeSelf)
                    {
                        attacktips[i].gameObject.SetActive(false);
                        wenbenDesc.SetActive(false);
                        GameObject obj = attacktips[i].transform.FindChild(particleName[role]).gameObject;
                        if (obj != null && obj.activeSelf)
                        {
                            obj.SetActive(false);
                        }
                    }
                }
            }
        }
        else
        {
            for (i = 0; i < attacktips.Length; i++)
            {
                if (attacktips[i].gameObject.activeSelf)
                {
                    attacktips[i].gameObject.SetActive(false);
                    wenbenDesc.SetActive(false);

                    GameObject obj = attacktips[i].transform.FindChild(particleName[role]).gameObject;
                    if (obj != null && obj.activeSelf)
                    {
                        obj.SetActive(false);
                    }
                }
            }
        }
    }

    public void TutorialTweenOver()
    {
        // Each TutorialTweenOver variant replays one attack tip: 0, 1 or 2.
        Tutorial(0);
    }

    public void TutorialTweenOver1()
    {
        Tutorial(1);
    }

    public void TutorialTweenOver2()
    {
        Tutorial(2);
    }

    private void Tutorial(int index)
    {
        // Hides the current role's particle and sets turialCantReset before starting delay_, which
        // clears the flag when it finishes.
        TweenPosition tp = attacktips[index].GetComponent<TweenPosition>();
        TweenAlpha ap = attacktips[index].GetComponent<TweenAlpha>();
        int role = DataController.instance.CurSelectRoleIdInUI - 100;
        GameObject particle = attacktips[index].transform.FindChild(particleName[role]).gameObject;
        particle.SetActive(false);
        turialCantReset = true;

        StartCoroutine(delay_(tp, ap, attacktips[index].gameObject));
    }

    IEnumerator delay_(TweenPosition tp, TweenAlpha ap, GameObject obj)
    {
        // After 0.5 s the tip jumps back to its tweens' start position and alpha. After another
        // 0.5 s both tweens replay from the beginning, so a full cycle adds a one-second pause.
        yield return new WaitForSeconds(0.5f);
        obj.transform.localPosition = tp.from;
        obj.gameObject.GetComponent<UIWidget>().alpha = ap.from;
        obj.transform.localPosition = tp.from;
        yield return new WaitForSeconds(0.5f);
        tp.ResetToBeginning();
        tp.PlayForward();
        ap.ResetToBeginning();
        ap.PlayForward();

        // The role is read again here, so if the selection changed during the wait, the particle
        // for the current role is shown.
        int role = DataController.instance.CurSelectRoleIdInUI - 100;
        GameObject particle = obj.transform.FindChild(particleName[role]).gameObject;
        particle.SetActive(true);
        turialCantReset = false;
    }

    private void hurtRedShineCheck()
    {
        // The hurt flag is a one-shot: the flash restarts from full opacity and the flag is
        // cleared, so each hurt plays the flash once.
        if (LTUIInterface.instance.isRoleHurt())
        {
            hurtEffect.gameObject.SetActive(true);
            hurtEffect.ResetToBeginning();
            hurtEffect.GetComponent<UISprite>().alpha = 1;
            hurtEffect.PlayForward();
            LTUIInterface.instance.setRoleHurt(false);
        }
    }

    private void updateBombWenziCheck()
    {
    }

    public float getComboShowTime()
    {
        return comboShowtime;
    }

    private void updateComBoCheck()
    {
        if (LTUIInterface.instance.isComboTime())
        {
            string cmb = LTUIInterface.instance.getComboValue().ToString();
            // Only counts of at least 2 that have not dropped are shown. A lower or smaller count
            // hides the combo and ends combo time in LTUIInterface.
            if (combos <= int.Parse(cmb) && int.Parse(cmb) >= 2)//目前 combo小于2的不做处理
            {
                // Sprites and the animation are only refreshed when the count changes.
                if (combos != int.Parse(cmb))
                {
                    combos = int.Parse(cmb);

                    GameObject numobj100 = comboNum.transform.FindChild("3").gameObject;
                    GameObject numobj10 = comboNum.transform.FindChild("2").gameObject;
                    GameObject numobj1 = comboNum.transform.FindChild("1").gameObject;

                    // Digits for the sprite names. Example: 123 gives "combo_1", "combo_2",
                    // "combo_3" in group "3"; 47 gives "combo_4", "combo_7" in group "2".
                    int combo100 = combos / 100;
                    int combo10 = (combos / 10) % 10;
                    int combo1 = combos % 10;

                    // Exactly one of the three digit groups stays active, chosen by the number of
                    // digits.
                    if (combos >= 100)
                    {
                        UISprite sp100 = numobj100.transform.FindChild("100").GetComponent<UISprite>();
                        UISprite sp10 = numobj100.transform.FindChild("10").GetComponent<UISprite>();
                        UISprite sp1 = numobj100.transform.FindChild("1").GetComponent<UISprite>();
                        sp100.spriteName = "combo_" + combo100;
                        sp10.spriteName = "combo_" + combo10;
                        sp1.spriteName = "combo_" + combo1;
                        if (!numobj100.activeSelf)
                        {
                            numobj100.SetActive(true);
                        }
                        if (numobj10.activeSelf)
                        {
                            numobj10.SetActive(false);
                        }
                        if (numobj1.activeSelf)
                        {
                            numobj1.SetActive(false);
                        }
                    }
                    else if (combos >= 10)
                    {                        
                        UISprite sp10 = numobj10.transform.FindChild("10").GetComponent<UISprite>();
                        UISprite sp1 = numobj10.transform.FindChild("1").GetComponent<UISprite>();
                        sp10.spriteName = "combo_" + combo10;
                        sp1.spriteName = "combo_" + combo1;
                        if (!numobj10.activeSelf)
                        {
                            numobj10.SetActive(true);
                        }
                        if (numobj100.activeSelf)
                        {
                            numobj100.SetActive(false);
                        }
                        if (numobj1.activeSelf)
                        {
                            numobj1.SetActive(false);
                        }
                    }
                    else
                    {                        
                        UISprite sp1 = numobj1.transform.FindChild("1").GetComponent<UISprite>();
                        sp1.spriteName = "combo_" + combo1;
                        if (!numobj1.activeSelf)
                        {
                            numobj1.SetActive(true);
                        }
                        if (numobj100.activeSelf)
                        {
                            numobj100.SetActive(false);
                        }
                        if (numobj10.activeSelf)
                        {
                            numobj10.SetActive(false);
                        }
                    }
                    anim.Play();

                    if (!combo.activeSelf)
                    {
                        combo.SetActive(true);
                    }
                }
            }
            else
            {
                combos = -1;
                combo.SetActive(false);
                LTUIInterface.instance.setComboTime(false);
            }
        }

        // A rise restarts the timer. Otherwise time accumulates, and after comboShowtime seconds
        // (1.2 by default) with no rise the combo is hidden and reset.
        if (PreCombo < combos)
        {
            PreCombo = combos;
            Combo_curshowTime = 0;
        }
        else
        {
            Combo_curshowTime += Time.deltaTime;
            if (Combo_curshowTime > comboShowtime)
            {
                PreCombo = -1;
                Combo_curshowTime = 0;
                combos = -1;
                combo.SetActive(false);
                LTUIInterface.instance.setComboTime(false);
            }
        }
    }

    void updateBackFillAmount(int index)
    {
        UICurrencyType type = UICurrencyType.Tools1_Protect;
        switch (index)
        {
            case INDEX_PROTECT://保护罩
                type = UICurrencyType.Tools1_Protect;
                break;
            case INDEX_DOUBLEATTACK://双倍攻击
                type = UICurrencyType.Tools3_DoubleAttack;
                break;
            case INDEX_HPRECOVERY:
                type = UICurrencyType.Tools4_HpRecovery;
                break;
            case INDEX_YIJIBISHA:
                type = UICurrencyType.Tools5_YijiBisha;
                break;
        }
        // A time of -1 means the tool is not in use.
        float time = LTUIInterface.instance.getToolsUseTime(type);
        if (time != -1)
        {
            // tools_cons is read one past the slot, so INDEX_PROTECT uses tools_cons[1].
            float total = UIReadData.instance.tools_cons[index + 1].toolsUseTime;
            // The fill works out to time / total. Example: total 10, time 4 gives f = 0.6 and fill
            // 0.4. A time at or past total, or of zero or less, gives fill 0.
            if (time >= total)
            {
                time = -1;
                gameTools[index].fillAmount = 0;
            }
            else if (time > 0)
            {
                float f = (total - time) / total;
                gameTools[index].fillAmount = 1 - f;
            }
            else
            {
                gameTools[index].fillAmount = 0;
            }
        }
        else
        {
            gameTools[index].fillAmount = 0;
        }
    }

    /// <summary>
    /// Gate for updateSkillFillAmount; Update clears it after each refresh.
    /// </summary>
    private bool skillrefresh = false;

    public void setSkillRefreshTime(bool timeon )
    {
        skillrefresh = timeon;
    }

    void updateSkillFillAmount(int role, int index)
    {
        //技能按钮CD数值刷新
        if (skillrefresh == true)
        {
            int curSkillLevel = LTUIInterface.instance.getHeroSkillLevel(role, index);
            UISkillType skillType = LTUIInterface.instance.getHeroSkillType(role, index);

            int totalIndex = 0;
            switch (skillType)
            {
                case UISkillType.Specific_1:
                case UISkillType.Specific_2:
                    totalIndex = 2 * (role + 1) + ((int)skillType - 1);
                    break;
                case UISkillType.Lightning_Storm:
                case UISkillType.Fire_Storm:
                    totalIndex = (int)skillType - 3;
                    break;
                default:
                    totalIndex = (int)skillType - 3;
                    break;
            }

            int totalNeedEnergy = 100;

            //先显示后面的渐变效果，再显示技能图标
            float curEnergy = UIGameRun.instance.MP.value * 100;
            if (totalNeedEnergy <= curEnergy)
            {
                gameSkills[index].fillAmount = 0;
            }
            else
            {
                gameSkills[index].fillAmount = 1 - curEnergy / totalNeedEnergy;
            }
        }
    }

    /// <summary>
    /// 隐藏受伤效果 tween动画完毕
    /// </summary>
    public void TweenOver()
    {

        // Pairs with hurtRedShineCheck, which turns the overlay back on at the next hurt.
        hurtEffect.gameObject.SetActive(false);
    }

    public void TweenAlphaOver()
    {
        // updateComBoCheck turns the combo back on the next time the count changes.
        combo.SetActive(false);
    }
    IEnumerator waitForASecond()
    {
        yield return new WaitForSeconds(0.001f);
    }
}
