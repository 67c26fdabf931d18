/*
 * Runs the in-level tutorial hints and the story dialogue. Every frame, Update reads the shared
 * tip index from StoryInterface and passes it to TutorialsCheck. That method shows one tap tip for
 * indices 0–3 or one attack guide for indices 5–7, and hides everything otherwise. CheckGameStory
 * takes a pending story index, fills the NPC and hero speech labels from StoryDatas and starts the
 * NPC animation. onAnimaEvent then chains the NPC animation, the hero animation and finally the
 * mission info. Tween-end callbacks on the attack guides restart each guide through Tutorial and
 * delay_.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoryCheck : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; other code reaches this component through this static.
	/// </summary>
	public static StoryCheck instance;
	/// <summary>
	/// Copy of StoryInterface's tip index, refreshed every frame; TutorialsCheck compares this
	/// field, not its index argument, against i+5 to pick the attack guide.
	/// </summary>
	private int tipsIndex = -1;
	/// <summary>
	/// Set by CheckGameStory and read later by onAnimaEvent to choose which story audio to play.
	/// </summary>
	private int stroyIndex = -1;
	/// <summary>
	/// Only element 0 is read; it goes on the hero dialog icon whatever the selected role.
	/// </summary>
	public Texture[] roleDialogIcon;
	public float StayTime = 2f;
	/// <summary>
	/// Element 0 is the NPC panel and element 1 the hero panel; each needs a "talk/wenb" UILabel
	/// child, and the hero panel also needs an "Icon" UITexture.
	/// </summary>
	public GameObject[] RoleDialogObjs;
	/// <summary>
	/// Trail child names indexed by role id minus 100, so role 102 maps to index 2, "trail_wind".
	/// Names ending in "(Clone)" match the copies TutorialsCheck instantiates, because Unity
	/// appends that suffix to instantiated objects.
	/// </summary>
	private string[] particleName ={ "trail_water","trail_fire","trail_wind","trail_tu","Scratch","trail_6(Clone)","trail_7(Clone)","trail_8(Clone)" ,"trail_9(Clone)","trail_10(Clone)","trail_11(Clone)"};
	
	/// <summary>
	/// Tap tips; tips[i] is shown only while the tip index equals i, for indices 0–3.
	/// </summary>
	public TweenPosition []tips;
	public GameObject objNoteTip;

	public bool isGuidAttackEnemy()
	{
		return objNoteTip.activeSelf;
	}
	public LTAnimation npcAnima ;
	public LTAnimation roleAnima;
	void Awake ()
	{
		instance = this;
		tipsIndex = -1;
		// Both animations report to onAnimaEvent, which ties the NPC and hero steps together.
		npcAnima.callback += onAnimaEvent;
		roleAnima.callback += onAnimaEvent;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Polled every frame, so any caller of setTipsShowIndex changes the visible tips within a
		// frame without calling this component.
		tipsIndex = StoryInterface.self.getTipsShowIndex();
		switch (tipsIndex) {
		case 0:
		case 1:
		case 2:
		case 3:
			TutorialsCheck(1,tipsIndex);
			break;
		case 4:
			TutorialsCheck(0,tipsIndex);
			break;
		case 5:
		case 6:
		case 7:
			// Indices 5, 6 and 7 select attacktips[0], [1] and [2].
			TutorialsCheck(2,tipsIndex);
			break;
		default:
			// -1 or any unlisted value hides every tip and guide and also the note tip; index 4
			// hides tips and guides but leaves the note tip as it is.
			TutorialsCheck(-1,tipsIndex);
			objNoteTip.SetActive(false);
			break;
		}
	}
	void OnEnable ()
	{
		turialCantReset=false;
	}


    public void CheckGameStory()
    {
        // -1 means no story is pending; otherwise the story number counts from 1, so story 1 reads
        // datas[0].
        int jqIndex = StoryInterface.self.isTimeToInstructGame();
        if (jqIndex != -1)
        {
            stroyIndex = jqIndex;
            // Cleared at once so the same story is not started again by a later call.
            StoryInterface.self.setInstructGame(-1);
            UILabel DialogNpcTxt = RoleDialogObjs[0].transform.Find("talk/wenb").GetComponent<UILabel>();
			
			int roleId = DataController.instance.CurSelectRoleIdInUI;
			int roleIndex = roleId-100;
			RoleDialogObjs[1].transform.Find ("Icon").GetComponent<UITexture> ().mainTexture =roleDialogIcon[0];
			
			
            UILabel DialogHeroTxt = RoleDialogObjs[1].transform.Find("talk/wenb").GetComponent<UILabel>();
            DialogNpcTxt.text = StoryDatas.self.datas[jqIndex - 1].cons.NPCWords;
            DialogHeroTxt.text = StoryDatas.self.datas[jqIndex - 1].HeroWords[0];

            if (npcAnima != null) {
	            npcAnima.startIntro(false);
            }
        }
        else {
            // With no story pending the mission info appears at once; otherwise onAnimaEvent shows
            // it after the hero animation ends.
            MissionCheck.self.ShowMissionInfo();
        }
    }
	/// <summary>
	/// Slides the NPC panel in, and after StayTime+0.3 s slides the hero in while the NPC moves out
	/// to x=-800. The NPC is then hidden, and after StayTime more the hero slides out to x=800.
	/// With StayTime 2 the stored story time is 2+0.3+0.3+0.35+2+0.35 = 5.3 s.
	/// </summary>
	IEnumerator CoroutineRoleDialog(GameObject dialog, GameObject DelayDialog2, int juqingIndex)
	{
		TweenPosition tpnpc = dialog.GetComponent<TweenPosition>();
		TweenPosition tphero = DelayDialog2.GetComponent<TweenPosition>();
		dialog.SetActive(true);
		Vector3 vec = tpnpc.from;
		StoryInterface.self.setStoryTime(StayTime + 0.3f + 0.3f + 0.35f + StayTime + 0.35f);
		tpnpc.SetEndToCurrentValue ();
		tpnpc = TweenPosition.Begin (dialog, 0.3f, new Vector3 (0, 0, 0));
		yield return new WaitForSeconds (StayTime + 0.3f);
		DelayDialog2.SetActive(true);
		Vector3 vec1 = tphero.from;
		UIMusicManager.instance.PlayStory(juqingIndex,false,true);
		tphero.SetEndToCurrentValue ();
		tpnpc.SetEndToCurrentValue ();
		tphero = TweenPosition.Begin(DelayDialog2, 0.3f, new Vector3(0, 0, 0));
		tpnpc = TweenPosition.Begin(dialog, 0.3f, new Vector3(-800, 0, 0));
		yield return new WaitForSeconds(0.35f);
		// vec is the from value read before TweenPosition.Begin replaced it, so the panel returns
		// to its original start position.
		dialog.transform.localPosition = vec;
		dialog.SetActive(false);
		yield return new WaitForSeconds (StayTime);
		tphero.SetEndToCurrentValue ();
		TweenPosition.Begin(DelayDialog2, 0.3f, new Vector3(800, 0, 0));
		yield return new WaitForSeconds(0.35f);
		DelayDialog2.transform.localPosition = vec1;
		DelayDialog2.SetActive(false);
	}

	/// <summary>
	/// Puts both panels back at their off-screen x positions, -800 and 800, and hides them.
	/// </summary>
	public void resetStory()
	{
		StopCoroutine("CoroutineRoleDialog");
		RoleDialogObjs[0].transform.localPosition = new Vector3(-800, 0, 0);
		RoleDialogObjs[1].transform.localPosition = new Vector3(800, 0, 0);
		RoleDialogObjs[0].SetActive(false);
		RoleDialogObjs[1].SetActive(false);
	}
	
	/// <summary>
	/// First ensures that every role up to RoleConfig.RoleCount has a trail child under the first
	/// attack guide. A missing child is loaded, instantiated and left inactive. Once it exists, Find
	/// succeeds and nothing is loaded again; the built-in trails are found at once.
	/// </summary>
	public void TutorialsCheck(int tutorialType,int index)
	{
		// The old HUD (UIGameTools), whose built-in trail count this started from, is not in the run.
		int roTrailLength = 0;
		for (int i = roTrailLength; i < RoleConfig.RoleCount; i++) {
			// particleName must hold at least RoleConfig.RoleCount entries for this index.
			Transform tr = attacktips[0].transform.Find (particleName [i]);
			if (null == tr) {
				GameObject obj = RoleModelManager.instance.LoadDownLoadRoleTrail (i);
				// A trail that is not downloaded yet returns null, so the lookup is tried again on
				// the next frame.
				if (null != obj) {
					GameObject newObj = Object.Instantiate (obj) as GameObject;
					newObj.transform.parent = attacktips [0].transform;
					newObj.transform.localPosition = Vector3.zero;
					newObj.transform.localScale = Vector3.one;
					newObj.SetActive (false);
				}
			}
		}
		if (tutorialType == 1) {
			for (int i = 0; i < tips.Length; i++) {
				if (index == i) {
					tips [i].gameObject.SetActive (true);

				} else {
					if (tips [i].gameObject.activeSelf) {
						tips [i].gameObject.SetActive (false);
					}
				}
			}
		} else {
			for (int i = 0; i < tips.Length; i++) {
				if (tips [i].gameObject.activeSelf) {
					tips [i].gameObject.SetActive (false);
				}
			}
		}
		if(tutorialType==2)
		{
			// On level -15 the guide runs at y=210 and the note tip is hidden; on other levels it
			// runs at y=0 and the note tip is shown. The tween runs from x=8 to x=380 in both
			// cases and is rewritten every frame.
			if(GameDataManager.getVali(G_DataType.CUR_GAMELEVEL)==-15)
			{
				attacktips[0].transform.localPosition=new Vector3(24,210,0);
				attacktips[0].from=new Vector3(8,210,0);
				attacktips[0].to=new Vector3(380,210,0);
				objNoteTip.SetActive(false);
			}
			else
			{
				attacktips[0].transform.localPosition=new Vector3(24,0,0);
				attacktips[0].from=new Vector3(8,0,0);
				attacktips[0].to=new Vector3(380,0,0);
				objNoteTip.SetActive(true);
			}
			for(int i=0;i<attacktips.Length;i++)
			{
				if(tipsIndex==i+5)
				{
					attacktips[i].gameObject.SetActive(true);
					// For example, role 101 gives index 1, "trail_fire".
					int index1= GameDataManager.getVali(G_DataType.ROLEIDINGAME)-100;
					string name=particleName[index1];
					Transform obj= attacktips[i].transform.Find(name);
					GameObject model = obj!=null ? obj.gameObject : null;
					if(model!=null&&!model.activeSelf&&!turialCantReset)
					{
						model.SetActive(true);
					}
				}
				else
				{
					// Only guides that are currently active are hidden, so the trail lookup runs
					// only for them.
					if(attacktips[i].gameObject.activeSelf)
					{
						attacktips[i].gameObject.SetActive(false);
						Transform modelTr = attacktips[i].transform.Find(particleName[GameDataManager.getVali(G_DataType.ROLEIDINGAME)-100]);
						GameObject model = modelTr!=null ? modelTr.gameObject : null;
						if(model!=null&&model.activeSelf)
						{
							model.SetActive(false);
						}
					}
				}
			}
		}
		else
		{
			for(int i=0;i<attacktips.Length;i++)
			{
				if(attacktips[i].gameObject.activeSelf)
				{
					attacktips[i].gameObject.SetActive(false);
					Transform modelTr = attacktips[i].transform.Find(particleName[GameDataManager.getVali(G_DataType.ROLEIDINGAME)-100]);
					GameObject model = modelTr!=null ? modelTr.gameObject : null;
					if(model!=null&&model.activeSelf)
					{
						model.SetActive(false);
					}
				}
			}
		}
	}
	public TweenPosition []attacktips;
	/// <summary>
	/// Each of these three callbacks restarts the matching attack guide, 0, 1 or 2.
	/// </summary>
	public void TutorialTweenOver()
	{
		Tutorial (0);
	}
	public void TutorialTweenOver1()
	{
		Tutorial (1);
	}
	public void TutorialTweenOver2()
	{
		Tutorial (2);
	}
	/// <summary>
	/// Hides the role's trail and lets delay_ replay the guide after a one-second pause.
	/// </summary>
	private void Tutorial(int index)
	{
		TweenPosition position = attacktips [index].GetComponent<TweenPosition>();
		TweenAlpha alpha =attacktips [index].GetComponent<TweenAlpha>();
		Transform modelTr = attacktips[index].transform.Find(particleName[GameDataManager.getVali(G_DataType.ROLEIDINGAME)-100]);
		if(modelTr!=null) modelTr.gameObject.SetActive(false);
		turialCantReset=true;
		StartCoroutine(delay_(position,alpha,attacktips[index].gameObject));
	}
	bool turialCantReset=false;
	/// <summary>
	/// After 0.5 s, snaps the guide back to its tween start position and alpha. After another 0.5
	/// s, plays both tweens forward and shows the trail again, so the guide loops.
	/// </summary>
	IEnumerator delay_(TweenPosition tp,TweenAlpha ap,GameObject obj)
	{
		yield return new WaitForSeconds(0.5f);
		obj.transform.localPosition =tp.from;
		obj.gameObject.GetComponent<UIWidget>().alpha=ap.from;
		obj.transform.localPosition =tp.from;
		yield return new WaitForSeconds(0.5f);
		tp.PlayForward();
		ap.PlayForward();
		Transform model1= obj.transform.Find(particleName[GameDataManager.getVali(G_DataType.ROLEIDINGAME)-100]);
		if(model1!=null) model1.gameObject.SetActive(true);
		turialCantReset=false;
	}
	
	/// <summary>
	/// An intro-start event plays the story audio, with the flag true for the NPC and false for the
	/// hero. An event with intro false and finish true from the NPC starts the hero animation. The
	/// same event from the hero shows the mission info.
	/// </summary>
	public void onAnimaEvent( LTAnimation target, bool intro, bool finish )
	{
		if ( target == npcAnima )
		{
			if ( intro && !finish )
			{
				UIMusicManager.instance.PlayStory(stroyIndex ,true,true);
			}else if ( !intro && finish )
			{
				roleAnima.startIntro(false);
			}
		}else if ( target == roleAnima )
		{
			if ( intro && !finish )
			{
				UIMusicManager.instance.PlayStory(stroyIndex,false,true);
			}else if ( !intro && finish )
			{
				MissionCheck.self.ShowMissionInfo();
			}
		}
	}
}
