/*
 * Relays animation events to UFO: clears the isIdle, isOut and isIn bools first, and TrueIn then
 * sets isIdle.
 */
using UnityEngine;

public class UFOScript : MonoBehaviour {
  public UFO script;
  private Animator mAnimator;

  void Awake () {
    mAnimator = GetComponent<Animator>();
  }

  public void TrueHidden () {
    ResetValue();
    script.TrueHidden();
  }

  public void TrueIn () {
    ResetValue();
    script.TrueIn();
    mAnimator.SetBool("isIdle", true);
  }

  private void ResetValue () {
    mAnimator.SetBool("isIdle", false);
    mAnimator.SetBool("isOut", false);
    mAnimator.SetBool("isIn", false);
  }
}
