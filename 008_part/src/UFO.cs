/*
 * Runs the UFO button on the level map. Update works out where the current time falls in a
 * repeating schedule of UFOShowMessage slots, measured from when the object started. It also keeps
 * the remainTime label hidden. UFOScript forwards animation events to TrueHidden and TrueIn;
 * TrueIn refreshes colliders and shows the button group. OnClickDropEgg picks a pet and opens the
 * egg screen with the fragment shortfall.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UFO : MonoBehaviour {
  public UILabel remainTime;
  public List<UFOShowMessage> messages;

  public GameObject other;
  public Animator ufoAnimator;

  private DateTime enterTime;
  private bool flag;
  private bool shouldHiddenUFO;

  void Start () {
    enterTime = DateTime.Now;
    flag = true;
    other.SetActive(false);
  }

  void OnEnable () {
    flag = true;
    shouldHiddenUFO = false;
  }

  void Update () {
    int totalTime = GetTotalTime(); //计算出总时间 
    // Cycle length in seconds. For example, slots (2,3) and (1,4) minutes give 600 seconds, so
    // after 650 seconds curTime is 50.
    int curTime = ((int)(DateTime.Now - enterTime).TotalSeconds) % totalTime;

    int i = 0;
    // Steps through the slots, subtracting each slot's length in seconds. With curTime 50 and a
    // first slot of 300 seconds, i stays at 0.
    while (curTime > (messages[i].continueTime + messages[i].distanceTime) * 60) {
      curTime = (int)(curTime - (messages[i].continueTime + messages[i].distanceTime) * 60);
      i++;
    }

    if (remainTime.gameObject.activeSelf) {
      remainTime.gameObject.SetActive(false);
    }
  }

  public void TrueHidden () {
    shouldHiddenUFO = true;
  }

  public void TrueIn () {
    ResetCollider();
    other.SetActive(true);
  }

  public void OnClickChannelActivity () {
    AldeniaManager.instance.logSender.SendPageLog(false, "关卡选择界面", "摇摇乐按钮", "");
  }

  public void OnClickDropEgg () {
    int currentRoleId = GameDataManager.getCurrentRoleId();
    int requireItemId = ModelLevel_ReadDatas.self.Data_interface.getInterface().getRolePet(currentRoleId);
    // If the role's own pet item is already owned, a random unowned pet from PetID_NanSi onward is
    // offered instead. When every pet is owned, the role's pet stays.
    if (ItemManager.instance.GetItem(requireItemId).Count > 0) {
      List<int> opt = new List<int>();
      int allPetCount = PetManager.SharedPetManager().GetPetTotalCount();
      for (int i = 0; i < allPetCount; i++) {
		    if (ItemManager.instance.GetItem((ItemID)((int)ItemID.PetID_NanSi + i)).Count <= 0) {
          opt.Add((int)ItemID.PetID_NanSi + i);
        }
      }
      if (opt.Count > 0) {
        requireItemId = opt[UnityEngine.Random.Range(0, opt.Count)];
      }
    }
		Pet requirePet = PetManager.SharedPetManager().getPet((ItemID)requireItemId);
		PayConfigItem temp = PayConfigManager.getPayConfig(requirePet.unlockPayConfigId);
		OpenEggParam param = new OpenEggParam();
    param.from = OpenEggFrom.HIDDEN_STARPOINT;
		param.requireItemId = requireItemId;
		// An owned pet sends -1. Otherwise the count is the price minus fragments held, so a price
		// of 30 with 12 held gives 18.
		if (ItemManager.instance.GetItem(requireItemId).Count > 0) {
		  param.fragmentCout = -1;
		} else {
		  param.fragmentCout = temp.priceInFragment - ItemManager.instance.GetItem(temp.buyInFragmentId).Count;
		}
		param.fragmentId = temp.buyInFragmentId;
		OpenEggUI.Show(param, -1, null);
  }

  private int GetTotalTime () {
    float totalTime = 0;
    foreach (UFOShowMessage message in messages) {
      totalTime = totalTime + message.continueTime + message.distanceTime;
    }
    return (int)(totalTime * 60);
  }

  private void ResetCollider () {
    // Turns the Button collider off and back on, then asks the level map to reset its level
    // colliders.
    BoxCollider collider = other.transform.Find("Button").GetComponent<BoxCollider>();
		collider.enabled = false;
		collider.enabled = true;
    ModelLevel_Gamelevel.self.ResetLittleLevelCollider();
  }
}

[System.Serializable]
public class UFOShowMessage {
  public float continueTime;
  public float distanceTime;
}
