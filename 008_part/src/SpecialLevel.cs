/*
 * Shows a timed special level on the map and keeps its state in PlayerUtils under keys built from
 * the level id. showLevel must run first, because it sets data and reads a completion flag that
 * picks the path: 1 means the level is done, -1 means the player entered it, and anything else
 * shows it after a meteor delay. When an EnterSpecialLevel event arrives for this level, the flag
 * becomes -1. On the next showing, the shrink tween plays, and OnDestroyTweenFinish sets the flag
 * to 1. It then either destroys the object or reveals the gas station. Clicking the station hides
 * the level map, opens a pet, role or weapon screen, and restores the map in that screen's close
 * callback.
 */
using UnityEngine;
using System;

public class SpecialLevel : MonoBehaviour {

  /// <summary>
  /// Key prefix. The level id is appended to store the end-time ticks, and "Completed?" is added
  /// after that to store the flag (0 unset, -1 entered, 1 finished).
  /// </summary>
  const string EndTime = "Special_Level_EndTime";

  public UILabel levelName;
  public UISprite levelSprite;
  public GameObject liuxing_right;
  public GameObject liuxing_left;
  public GameObject body;
  public GameObject gasStation;
  public GameObject xingxi;

  public TweenScale tweenScale;
  public TweenScale gasTween;

  //这个Flag用来判断战斗中没有出去就直接下载了游戏，为了处理这种情况。
  [HideInInspector]
  public bool isDestroy = false;

  /// <summary>
  /// Set only in showLevel, and read by almost every other method, so nothing here works before
  /// showLevel.
  /// </summary>
  ModelLevel_SpecialData data;
  /// <summary>
  /// On the first showing this is computed as now plus data.time minutes. Later showings read it
  /// back from the saved ticks.
  /// </summary>
  DateTime endTime;

  /// <summary>
  /// Optional overlay passed to showLevel. When it is present, a click hides it and destroys this
  /// object.
  /// </summary>
  private GameObject shader;

  /// <summary>
  /// Cleared by PlayDestroyTween so clicks are ignored while the level shrinks away.
  /// </summary>
  private bool canClick;
  private bool isShowXingxi;

  /// <summary>
  /// Hides every visual so nothing appears until TrueShow, PlayDestroyTween or RefreshGasStation
  /// enables the right parts.
  /// </summary>
  void Awake () {
    liuxing_right.SetActive(false);
    liuxing_left.SetActive(false);
    body.SetActive(false);
    gasStation.SetActive(false);
    xingxi.SetActive(false);
    canClick = true;
    isShowXingxi = true;
    isDestroy = false;
  }

  public void showLevel (ModelLevel_SpecialData data, float xPosition, GameObject shader = null) {
    if (shader != null) {
      this.shader = shader;
      // With an overlay, the "hit" child under body is turned on and xingxi starts hidden.
      body.transform.Find("hit").gameObject.SetActive(true);
      xingxi.SetActive(false);
    }
    this.data = data;
    if (PlayerUtils.GetInt(EndTime + data.levelId + "Completed?", 0) == 1) {
      // A value of 0 removes the level for good. Any other value keeps it as a gas station.
      if (data.isDestory == 0) {
        DestroySelf();
      } else {
        RefreshGasStation();
      }
    } else if (PlayerUtils.GetInt(EndTime + data.levelId + "Completed?", 0) == -1) {
      // The player entered the level and the removal has not finished, so the tween plays again.
      PlayDestroyTween();
    } else {
      string strEndTime = PlayerUtils.GetString(EndTime + data.levelId, "0");
      // A first showing needs no saved end time and this must be the last level index. The meteor
      // side follows xPosition: zero or positive uses the left meteor, negative uses the right.
      if (strEndTime == "0" && ModelLevel_ReadDatas.Alldata.lastLevelIndex() == data.levelId) {
        if (xPosition >= 0) {
          liuxing_left.SetActive(true);
        } else {
          liuxing_right.SetActive(true);
        }
        // The longer delay lets the meteor play before the body appears.
        Invoke("TrueShow", 0.5f);
        // For example, data.time 30 at 12:00 gives an end time of 12:30.
        endTime = DateTime.Now.AddMinutes(data.time);
      } else {
        Invoke("TrueShow", 0.1f);
        endTime = new DateTime(long.Parse(strEndTime));
      }

      // Saved on every showing, so the end time computed first stays fixed across reloads.
      PlayerUtils.Save(EndTime + data.levelId, endTime.Ticks.ToString());
      // Registered only in this branch. Finished or entered levels do not listen. OnDestroy
      // removes it.
      GameEventDispatcher.addListener(EnterSpecialLevel._TAG, OnEnterSpecialGame);
    }
    
  }

  /// <summary>
  /// typeId 0 and 1 set the name and sprite. Other values keep whatever the prefab shows. It also
  /// hides both meteors, whichever one was played.
  /// </summary>
  public void TrueShow() {
    switch (data.typeId) {
      case 0:
        levelName.text = "远古遗迹";
        levelSprite.spriteName = "special_1";
        break;
      case 1:
        levelName.text = "欧克瑟的宝藏";
        levelSprite.spriteName = "special_2";
        break;
    }
    body.SetActive(true);
    liuxing_right.SetActive(false);
    liuxing_left.SetActive(false);
  }

  void Update () {
    // While the body is visible, xingxi shows at world y 0.6 or below and hides above it. This
    // stops once the destroy tween or the gas station clears isShowXingxi.
    if (isShowXingxi) {
      if (this.transform.position.y > 0.6 && body.activeSelf && xingxi.activeSelf) {
        xingxi.SetActive(false);
      } else if (this.transform.position.y <= 0.6 && body.activeSelf && !xingxi.activeSelf){
        xingxi.SetActive(true);
      }
    }

  }

  void OnDestroy () {
    GameEventDispatcher.removeListener(EnterSpecialLevel._TAG, OnEnterSpecialGame);
  }

  public void OnEnterSpecialGame (object sender, GameEvent evt) {
    EnterSpecialLevel evts = (EnterSpecialLevel)evt;
    // Marks the level as entered, so the next showLevel plays the removal tween instead of the
    // normal display.
    if (evts.fromLevel == data.levelId) {
      PlayerUtils.Save(EndTime + data.levelId + "Completed?", -1);
    }
  }

  public void OnClickButton () {
    if (canClick) {
      // An active station takes the click. Otherwise a typeId of 0 or more opens the level
      // description for enterLevelId, after storing it as the selected level and resetting
      // _Normal3_Stage to 0.
      if (gasStation.activeSelf) {
        OnClickGasStation();
      } else {
        if (data.typeId >= 0) {
          ModelLevel_Gamelevel.self.curSelectLevelId = data.enterLevelId;
          GameDataManager.setVal(G_DataType._Normal3_Stage, 0);
          GameLevelDescUI.Show(data.enterLevelId, data.levelId);
        }
      }

      // Overlay case: hide it, bring back BtnChristmas unless LayerActivity is showing, clear
      // isInForce, and remove this instance.
      if (shader != null) {
        shader.SetActive(false);
        if (!ModelLevel_Gamelevel.self.LayerActivity.activeSelf) ModelLevel_Gamelevel.self.BtnChristmas.SetActive(true);
        ModelLevel_Gamelevel.self.isInForce = false;
        GameObject.Destroy(this.gameObject);
      }
    }
  }

  /// <summary>
  /// Fills in the name and sprite, then replays tweenScale from its start. Clicks, xingxi updates
  /// and the isDestroy flag are all set for removal.
  /// </summary>
  public void PlayDestroyTween() {
    TrueShow();
    body.SetActive(true);
    tweenScale.ResetToBeginning();
    tweenScale.PlayForward();
    xingxi.SetActive(false);
    canClick = false;
    isShowXingxi = false;
    isDestroy = true;
  }

  [ContextMenu("改变星系")]
  public void ChangeXingxi () {
    xingxi.SetActive(!xingxi.activeSelf);
  }

  public void DestroySelf () {
    // Saving 1 makes every later showLevel take the finished branch at once.
    PlayerUtils.Save(EndTime + data.levelId + "Completed?", 1);
    isDestroy = true;
    Destroy(this.gameObject);
  }

  public void OnDestroyTweenFinish () {
    // Same choice as the finished branch in showLevel, but the station is revealed with a tween
    // rather than snapped in place.
    if (data.isDestory == 0) {
      DestroySelf();
    } else {
      PlayerUtils.Save(EndTime + data.levelId + "Completed?", 1);
      ShowGasStationTween();
    }
  }

  public void ShowGasStationTween() {
    // Reset before activating, so the station grows from the tween's first frame.
    gasTween.ResetToBeginning();
    gasStation.SetActive(true);
    gasTween.PlayForward();
    canClick = true;
  }

  public void RefreshGasStation() {
    canClick = true;
    this.gameObject.SetActive(true);
    // Sets the final scale directly instead of tweening, for levels that were already finished
    // when loaded.
    gasStation.transform.localScale = Vector3.one;
    gasStation.SetActive(true);
    isShowXingxi = false;
  }

  public void OnClickGasStation () {
    SpecialEnterType type = (SpecialEnterType)data.enterType;
    // enterType 0 picks at random with Random.Range over 0 to 1. For example, 0.2 gives Pet, 0.5
    // gives RoleUpdate and 0.9 gives Weapon. Any other enterType is cast straight to
    // SpecialEnterType.
    if (data.enterType == 0) { //Random go to
      float index = UnityEngine.Random.Range(0, 1.0f);
      if (index < 0.33f) {
        type = SpecialEnterType.Pet;
      } else if (index < 0.66f) {
        type = SpecialEnterType.RoleUpdate;
      } else {
        type = SpecialEnterType.Weapon;
      }
    }
    switch (type) {
      case SpecialEnterType.Pet:
        GotoPetPage();
        break;
      case SpecialEnterType.RoleUpdate:
        GotoRolePage();
        break;
      case SpecialEnterType.Weapon:
        GotoWeaponPage();      
        break;
    }
  }

  void GotoPetPage ()
  {
    int roleId = GameDataManager.getCurrentRoleId();
    int petId = PetManager.SharedPetManager().m_ActivePetId;
    // With no active pet, the id comes from the role. For example, roleId 102 gives PetID_NanSi +
    // 2.
    if (petId <= 0)
      petId = roleId - 100 + (int)ItemID.PetID_NanSi;
    // The level map is hidden while the pet screen is open, and the close callback shows it again.
    if(null != ModelLevel_Gamelevel.self && ModelLevel_Gamelevel.self.gameObject.active)	ModelLevel_Gamelevel.self.gameObject.SetActive(false);
    UIPetMain.Show(EnterPetFrom.GasStation, petId, roleId, 1500, false, () => {
      if(null != ModelLevel_Gamelevel.self)	ModelLevel_Gamelevel.self.gameObject.SetActive(true);
      CallBackSetValue();
    }, null);
  }

  void GotoRolePage ()
  {
    // Same hide-and-restore pattern as the pet page, here around the role level-up screen.
    if(null != ModelLevel_Gamelevel.self && ModelLevel_Gamelevel.self.gameObject.active)	ModelLevel_Gamelevel.self.gameObject.SetActive(false);
    ModelLevel_ReadDatas.self.Data_interface.getInterface().ShowRoleLevelUpUI("Game_LevelPanel", () => {
      if(null != ModelLevel_Gamelevel.self)	ModelLevel_Gamelevel.self.gameObject.SetActive(true);
      CallBackSetValue();
    });
  }

  void GotoWeaponPage () {
    if(null != ModelLevel_Gamelevel.self && ModelLevel_Gamelevel.self.gameObject.active)	ModelLevel_Gamelevel.self.gameObject.SetActive(false);
    // Same hide-and-restore pattern, around the weapon screen.
    ModelLevel_ReadDatas.self.Data_interface.getInterface().ShowWeaponUIFromGasStation("Game_LevelPanel", () => {
      if(null != ModelLevel_Gamelevel.self)	ModelLevel_Gamelevel.self.gameObject.SetActive(true);
      CallBackSetValue();
    });
  }

  public void CallBackSetValue () {
  }
}

/// <summary>
/// Event carrying a level id. Each listening SpecialLevel compares fromLevel with its own
/// data.levelId.
/// </summary>
public class EnterSpecialLevel : GameEvent {
  public const string _TAG = "EnterSpecialLevel";
  public int fromLevel;
  public EnterSpecialLevel(int fromLevel) : base (_TAG) {
    this.fromLevel = fromLevel;
  }
}
