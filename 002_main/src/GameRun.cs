/*
 * Defines the in-game HUD bindings, and runs three pieces of HUD logic. Prop buttons are set up
 * from a PropShopItem, count their cooldown down by the elapsed time passed to updateTime, and
 * spend an item through ItemManager and the game interface. The pet skill button works out which
 * pet to use, reads its skill level config, and runs its own cooldown. LTScroller moves a content
 * transform toward a target position every frame, limits that position to the content range, and
 * reports each step to a Scrollable target. Most of the other classes only hold inspector
 * references.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemInfos {
	public GameObject rlContent;
	public LTAnimation anima;

	public ItemInfos(GameObject obj, LTAnimation anima){
		this.rlContent = obj;
		this.anima = anima;
	}
}

[System.Serializable]
public class PropButtInfoContent {
	public GameObject rlContent;
	public List<PropButtInfo> props;
}

[System.Serializable]
public class GameRunSkillButtonInfo {
	public GameObject rlContent;
	public UIButton btn;
	public UISprite spBackground;
	public Animator anima;
	public UISprite spLogo;
	public UISprite spTime; 
}


[System.Serializable]
public class PropButtInfo {
	public UIButton btn;
	public UISprite spLogo;
	public UILabel labName;
	public UISprite spPrgress;

	/// <summary>
	/// The base duration copied from PropShopItem.time. Each use scales it with
	/// BufferManager.CalcPropTime, and the scaled value becomes both the effect time and the
	/// cooldown length.
	/// </summary>
	private float oriTime;
	
	[HideInInspector]
	public float cdTime;
	[HideInInspector]
	public float timeRemain;
	[HideInInspector]
	public bool isInCDing;
	
	private int itemId;
	private int propId;

	/// <summary>
	/// The countdown only runs while timeRemain is above zero, and the fill shows the fraction
	/// left. For example, with cdTime 10 and 2.5 seconds elapsed, fill is 0.75. isInCDing stays
	/// true for the call that crosses zero and clears on the next call.
	/// </summary>
	public void updateTime(float time){
		if(timeRemain > 0){
			timeRemain -= time;
			spPrgress.fillAmount = timeRemain/cdTime;
			isInCDing = true;
		}else{
			isInCDing = false;
		}
	}

	public void UseProp(){
		if (isInCDing) {
			UIManager.instance.showAlertTip ("道具正在冷却中");
				return;
		}

		// Nothing happens, and no tip is shown, unless the YJBS tutorial is active or at least one
		// of the item is held.
		if (GameRunUI.instance.isYJBSTeach || ItemManager.instance.GetItem (itemId).Count >= 1) {
			float timeUse = BufferManager.CalcPropTime (oriTime);

			// Tutorial path. The game is unpaused and the item is used whatever UseItem returns.
			// The AddItem/UseItem pair leaves the held count unchanged, but the cost and the daily
			// count are still recorded. The tutorial flags are cleared and the cooldown starts.
			if (GameRunUI.instance.isYJBSTeach) {
				LTUIInterface.instance.setGameRunPause (false);
				
				// The game interface is given propId minus one.
				bool propRet = LTUIInterface.instance.getInterface ().UseItem (this.propId - 1, timeUse);
				ItemManager.instance.AddItem (this.itemId, 1);
				ItemManager.instance.UseItem (this.itemId, 1);
				GameDataManager.addCostItem ((ItemID)this.itemId, 1);
				DataController.AddTimesForDay (this.itemId);
				GameRunUI.instance.isYJBSTeach = false;
				GameRunUI.instance.isYJBSActivityGuide = false;
				GameRunUI.instance.HideGuide ();

				timeRemain = timeUse;
				cdTime = timeRemain;
				return;
			}

			// Normal path. The item is only deducted, and the cooldown only starts, when the game
			// interface accepts the use.
			if (LTUIInterface.instance.getInterface ().UseItem (this.propId - 1, timeUse)) {
				// The firecracker tutorial also unpauses the game and hides the guide after the
				// first accepted use.
				if (GameRunUI.instance.isFirecrackTeach) {
					GameRunUI.instance.isFirecrackTeach = false;

					LTUIInterface.instance.setGameRunPause (false);
					ItemManager.instance.UseItem (this.itemId, 1);
					GameDataManager.addCostItem((ItemID)this.itemId,1);
					DataController.AddTimesForDay(this.itemId);
					GameRunUI.instance.HideGuide();
				} else {
					ItemManager.instance.UseItem (this.itemId, 1);
					GameDataManager.addCostItem((ItemID)this.itemId,1);
					DataController.AddTimesForDay(this.itemId);
				}

				timeRemain = timeUse;
				cdTime = timeRemain;
			} else {
				UIManager.instance.showAlertTip ("道具暂时不可用");
			}
		}
	}

	/// <summary>
	/// In normal mode, once the daily use count for this item passes 30, the button is hidden.
	/// Otherwise the button shows the held count, such as "x3", and the item sprite.
	/// </summary>
	public void Refresh(){

		PropShopItem item = PropManager.getInstance ().getPropItem (propId);
		Item mItem = ItemManager.instance.GetItem (item.itemId);

		if ((DataController.instance.CurSelectGameMode == GameMode.GameMode_Normal) && (DataController.getTimesForDay (this.itemId) > 30)) {
			this.btn.gameObject.SetActive (false);
		} else {
			this.btn.gameObject.SetActive (true);
			this.labName.text = "x" + mItem.Count;
			this.spLogo.spriteName = mItem.spriteName;
		}
	}

	/// <summary>
	/// Clears the countdown and the fill. isInCDing clears on the next updateTime call.
	/// </summary>
	public void Reset(){
		timeRemain = 0;
		spPrgress.fillAmount = 0;
	}

	public void init(PropShopItem item){
		this.propId = item.id;
		this.itemId = item.itemId;
		this.oriTime = item.time;
	}
}

[System.Serializable]
public class TaskItemInfo {
	public GameObject rlContent;
	public UISprite spLogo;
	public UILabel labMsg;
	public LTAnimation anima;
}

[System.Serializable]
public class GameCombo {
	public GameObject comboContent;
	public UISprite ComboSprite;
	public UISprite firstNum;
	public UISprite secondNum;
}

[System.Serializable]
public class TopItems {
	public GameObject rlContent;
	public UISprite spLogo;
	public List<UISprite> lifes;
	public UILabel labKiller;
	public UILabel labCoin;
	public UIButton btnPause;
}

[System.Serializable]
public class TaskInfo {
	public GameObject rlCotnent;
	public GameObject rlMessage1;
	public GameObject rlMessage2;
	public UILabel labMessage1;
	public UILabel labMessage2;
	public UILabel labReward;

	public LTAnimation anima;

	/// <summary>
	/// Both methods do nothing when anima is null. A failure shows the first message panel, and a
	/// success shows the second panel with the reward text.
	/// </summary>
	public void showFailed(){
		if (anima != null) {
			rlMessage1.SetActive(true);
			rlMessage2.SetActive(false);
			anima.startIntro(false);
		}
	}

	public void showSuccess(string msg){
		if (anima != null) {
			rlMessage1.SetActive(false);
			rlMessage2.SetActive(true);
			labReward.text = msg;
			anima.startIntro(false);
		}
	}
}


[System.Serializable]
public class TaskNoteUI{
	public UISprite spShown;
	public LTAnimation spShownAnima;
	public UISprite spPickUp;
	public LTSlideScaleAnima spPickAnima;
}

[System.Serializable]
public class BossAttack{
	[HideInInspector]
	public bool isHurt = false;
	public GameObject bossBlood;
	public UISlider bossBloodSlider;
	public GameObject bossPower;
	public UISprite bossPowerSprite;
	public GameObject foreground;
	public UISlider slow_foreground;

	public float Fast_Speed;
	public float Slow_Speed;

	public TweenPosition tween;
	[HideInInspector]
	public float rate = 0.25f;

	/// <summary>
	/// Restarts the hurt tween from its start, so repeated hits replay the tween.
	/// </summary>
	public void GetHurt(){
		isHurt = true;
		tween.ResetToBeginning ();
		tween.PlayForward ();
	}
	/// <summary>
	/// Cancels the tween and moves the blood bar back to a fixed local position.
	/// </summary>
	public void Stop(){
		isHurt = false;
		tween.CancelInvoke ();
		tween.enabled = false;
		bossBlood.transform.localPosition = new Vector3 (262,43,0);
	}
}

[System.Serializable]
public class UISKillManager{
	public bool isCDing = false;
	private float timeRemain = 0;
	private float cdTime =0;
	private float duration =0;
	public UISprite spLogo;
	public UISprite spProgress;

	private PetSkill mSkill;
	private int petId;

	private bool hasEquipePet;

	private bool isPickUp = false;
	public void init(int petId, UIAtlas a){
		init (petId, false, a);
	}

	/// <summary>
	/// Picks the pet in this order: the argument if it is not negative, then the current pet, then
	/// the role's shown pet. Only the last case clears hasEquipePet. For example, init(-1) with no
	/// pet equipped shows the role's pet, but UseSkill then opens the buy notice instead of
	/// casting.
	/// </summary>
	public void init(int petId, bool pickup, UIAtlas atls){
		isPickUp = pickup;
		if (petId < 0) {
			petId = GameDataManager.getCurrentPetId ();
		}
		if (petId < 0) {
			hasEquipePet = false;
			petId = RoleConfig.getRoleShownConfig(GameDataManager.getCurrentRoleId()).petId;
		} else {
			hasEquipePet = true;
		}
		this.petId = petId;
		PetManager petManager = PetManager.SharedPetManager();
		mSkill = petManager.getPetSkill ((ItemID)petId);
		spLogo.atlas = atls;
		spLogo.spriteName = ItemManager.instance.GetItem (mSkill.itemId).spriteName;

		isCDing = false;
		timeRemain = 0;
		spProgress.fillAmount = 0;

		Pet pet = petManager.getPet ((ItemID)petId);
		// Duration and cooldown come from the config for the pet's current level.
		PetSkillLevelConfig levelCfg = petManager.getSkillLevelConfig(petId, pet.m_Level, false);

		duration = levelCfg.duration;
		cdTime = levelCfg.cdTime;
	}

	/// <summary>
	/// Reloads the config, for example after the pet levels up. A remaining time that is at least
	/// the new cooldown is capped to it: 8 seconds left with a new cooldown of 6 becomes 6.
	/// </summary>
	public void RefresCDTime(){
		PetManager petManager = PetManager.SharedPetManager();
		mSkill = petManager.getPetSkill ((ItemID)petId);
		Pet pet = petManager.getPet ((ItemID)petId);
		PetSkillLevelConfig levelCfg = petManager.getSkillLevelConfig(petId, pet.m_Level, false);
		
		duration = levelCfg.duration;
		cdTime = levelCfg.cdTime;
		if (timeRemain >= cdTime) {
			timeRemain = cdTime;
		}
	}

	/// <summary>
	/// Only ticks while cooling down. The time is clamped at 0 and the fill is updated from the
	/// remaining fraction.
	/// </summary>
	public void Refresh(float deltaTime){
		if (isCDing) {
			timeRemain -= deltaTime;
			if (timeRemain <= 0){
				timeRemain =0;
				isCDing = false;
			}
			this.spProgress.fillAmount = timeRemain/cdTime;
		}
	}

	/// <summary>
	/// The checks run in order: PauseGame must return true, the guide is hidden, a missing pet
	/// opens the buy notice, and an active cooldown shows a tip. The test branch neither unpauses
	/// the game nor records the item cost.
	/// </summary>
	public void UseSkill(){
		if (!LTUIInterface.instance.getInterface().PauseGame()) {
			return;
		}

		GameRunUI.instance.HideGuide ();
		
		if (!hasEquipePet && GameDataManager.getCurrentPetId() <= 0) {
			NoticeBuyPetUI.Show(this.petId, this.isPickUp);
			return ;
		}
		
		
		if (this.isCDing) {
			UIManager.instance.showAlertTip("技能恢复中");
			return;
		}
		if (GameRunUI.instance.test) {
			if(LTUIInterface.instance.getInterface().UseSkill(this.mSkill.m_Id, 1, 0, this.duration)){
				this.isCDing = true;
				this.timeRemain = this.cdTime;
			}else{
				UIManager.instance.showAlertTip("技能暂时不可用");
			}
		} else {
			LTUIInterface.instance.setGameRunPause(false);

			if(LTUIInterface.instance.getInterface().UseSkill(this.mSkill.m_Id, 1, 0, this.duration)){
				GameDataManager.addCostItem((ItemID)this.mSkill.itemId, 1);
				this.isCDing = true;
				this.timeRemain = this.cdTime;
			}else{
				UIManager.instance.showAlertTip("技能暂时不可用");
			}
		}
	}
}

public class LTScroller : MonoBehaviour {

	private Transform _trans;
	private Scrollable target;

	private BoxCollider mBoxCollider;
	private float panelSize;
	private bool isHorizon = false;
	private float maxSize = 0;
	private bool isFixed = false;

	/// <summary>
	/// The point the content eases toward. The z of -50 is kept until setPosition replaces it.
	/// </summary>
	private Vector3 targetPos = new Vector3(1, 1, -50);
	
	public void setTarget(Scrollable target){
		this.target = target;
	}
	
	private void Awake () {
		_trans = transform;
		mBoxCollider = _trans.GetComponent<BoxCollider>();
	}

	/// <summary>
	/// 生成碰撞器
	/// </summary>
	public void generalCollider(float height){
		// Sizes the collider to the content length along the scroll axis and offsets it so that it
		// starts at the panel edge. For example, vertically, with maxSize 1000 and a panel height
		// of 600, the collider is 1000 high and centred at y -200.
		this.maxSize = height;
		// Can be called before Awake has run, so the cached references are filled in on demand.
		if (_trans == null) Awake ();
		UIPanel panel = _trans.parent.gameObject.GetComponent<UIPanel> ();
		if (isHorizon) {
			panelSize = panel.width;
			mBoxCollider.size = new Vector3 (maxSize, mBoxCollider.size.y, 1);

			float panelW = mBoxCollider.size.x - panelSize;
			mBoxCollider.center = new Vector3 (panelW * 0.5f, 0, 0);
		} else {
			panelSize = panel.height;
			mBoxCollider.size = new Vector3 (mBoxCollider.size.x, maxSize, 1);
			
			mBoxCollider.center = new Vector3 (0, (-maxSize + panelSize) * 0.5f, 0);
		}
	}
	
	/// <summary>
	/// setTarget must already have been called, because the axis and the content size are read from
	/// the target here.
	/// </summary>
	private void Start () {
		isHorizon = target.isHorizon ();
		generalCollider (target.getContainerSize());
	}

	/// <summary>
	/// On release, targetPos is pulled back into range: x between -(maxSize-panelSize) and 0, or y
	/// between 0 and maxSize-panelSize. For example, with maxSize 1000 and panel 600, y 450 becomes
	/// 400. The check uses the current position, not targetPos.
	/// </summary>
	private void OnPress (bool isPressed) {
		if (!isPressed) {
			if (isHorizon){
				if (this._trans.localPosition.x > 0) {
					targetPos.x = 0;
				} else if (this._trans.localPosition.x < -maxSize + panelSize) {
					targetPos.x = -maxSize + panelSize;
				}
			} else {
				if (this._trans.localPosition.y < 0) {
					targetPos.y = 0;
				} else if (this._trans.localPosition.y > maxSize - panelSize) {
					targetPos.y = maxSize - panelSize;
				}
			}		
			target.onScroller(panelSize);
		}
	}

	/// <summary>
	/// Moves 10% of the remaining distance each frame. It then runs the release logic every frame,
	/// so the range limit and the target callback apply continuously.
	/// </summary>
	private void Update () {
		_trans.localPosition += (targetPos - this._trans.localPosition) * 0.1f;
		OnPress (false);
	}

	/// <summary>
	/// Only the delta on the scroll axis is added. The other axis of targetPos stays unchanged.
	/// </summary>
	private void OnDrag (Vector2 delta) {
		Vector3 pos = targetPos;

		if (isHorizon) {
			pos.x += delta.x;
		} else {
			pos.y += delta.y;
		}
		targetPos = pos;
	}

	/// <summary>
	/// 变换到不同位置
	/// </summary>
	/// <param name="pos">Position.</param>
	/// <param name="immediate">If set to <c>true</c> immediate.</param>
	public void setPosition(Vector2 pos, bool immediate = false){
		// Keeps the current z. Without immediate, the content eases to the new position through
		// Update.
		targetPos = new Vector3 (pos.x, pos.y, this._trans.localPosition.z);
		if (immediate) {
			this._trans.localPosition = targetPos;
		}
	}
}
