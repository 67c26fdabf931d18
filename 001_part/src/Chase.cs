/*
 * Drives a pursuer behind the player on a CharacterController, moved once per Logic call. Init
 * must run first, after WriteName has supplied the "jump", "run" and "slide" clip names and
 * SetAnimation the Animation component. Each Logic frame scales the model by
 * GameConfig.GetEnemyDistance, steps through the chaseMode phases and sets forward speed. It then
 * combines lane shifting, jumping and sliding into a single Move. The Chase*Event methods only
 * queue a jump, slide or lane change, which later Logic frames play out. Once the distance turns
 * negative, the pursuer counts a chase and disables itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class Chase : MonoBehaviour {

    /// <summary>
    /// SetState only acts on JUMP, SLIDE and ROAD; any other value is merely stored in curState.
    /// </summary>
    public const int STATE_NONE = 0;
    public const int STATE_JUMP = 1;
    public const int STATE_SLIDE = 2;
    public const int STATE_ROAD = 3;
    public const int STATE_SPRING = 4;
    public const int STATE_SPEEDUP = 5;

    public const string ANIMATION_JUMP_NAME = "jump";
    public const string ANIMATION_RUN_NAME = "run";
    public const string ANIMATION_SLIDE_NAME = "slide";
    private string jumpName;
    private string runName;
    private string slideName;

    private CharacterController controller;
    public float jumpHeight;

    public float startDistance;
	public float maxDistance;

    public float disMultiple;

    public float modelScale;

	public Transform textPoint;
    public float changeSpeedReduce=20.0f;

    /// <summary>
    /// Phases are used in order. Logic leaves a phase after its duration or on its critical
    /// distance, and the last entry is never left.
    /// </summary>
    public ChaseMode[] chaseMode;

    private Animation ani;
    private Transform trans;
    private int curState;
    private float totalAniTime;
    private Vector3 moveDirection;
    private float startSpeed;
    private float gravity;
    private float doingJumpTime;
    [HideInInspector]
    public bool doingJump;
    [HideInInspector]
    public float downLastTime;

    /// <summary>
    /// Current lane, reset to 1 by Init; the lane offset in AdjustPosition() is measured from lane
    /// 1.
    /// </summary>
    private int roadIndex;

    private PlayerShift playerShift;
    private float curShiftDistance;
    private bool isLeft;
    private Vector3 initPosition;
    private int roadCount;
    private float shiftDelay;

    private bool startGame;
    private int chaseIndex;
    private float curChaseTime;

    [HideInInspector]
    public float naviShift;
    [HideInInspector]
    public bool isFlyStop;
    [HideInInspector]
    public AirCrossChase airCross;
    [HideInInspector]
    public ChaseAccelerate chaseAccelerate;
    [HideInInspector]
    public float speedMultiple;
    private void Awake() {
        controller = GetComponent<CharacterController>();
        trans = transform;
        playerShift = new PlayerShift(0.2f);
        chaseAccelerate = new ChaseAccelerate();
    }

    public void Init() {
        doingJump = false;
        roadIndex = 1;
        naviShift = 0.0f;
        playerShift.Reset();
        playerShift.showAnimation = false;
        ReadAnimationName();
        isFlyStop = false;
        airCross = new AirCrossChase();
        chaseAccelerate.Reset();
        startGame = true;
        chaseIndex = 0;
        curChaseTime = 0.0f;
    }

    private void ReadAnimationName() {
        jumpName = dict[ANIMATION_JUMP_NAME];
        runName = dict[ANIMATION_RUN_NAME];
        slideName = dict[ANIMATION_SLIDE_NAME];
    }

    public void SetStartPosition() {
        initPosition = Player.self.transform.position + Player.self.transform.forward * startDistance;
        trans.position = initPosition;
    }

    private void SetState(int newState) {
        curState = newState;
        switch (newState) {
            case STATE_JUMP:
                // Opens a 0.1 s window. ApplyJump starts the jump on the first grounded frame
                // inside it; otherwise the request lapses.
                doingJumpTime = 0.1f;
                break;
            case STATE_SLIDE:
                doingJump = false;
                PlayAnimation(slideName);
                // Holds the run clip back for the slide clip's full length.
                downLastTime = totalAniTime;
                break;
            case STATE_ROAD:
                InitShift();
                break;
        }
    }
    public void Logic() {
        if (startGame) {
            float enemyDistance = GameConfig.GetEnemyDistance(null, trans);
            if (enemyDistance > 0) {
                // With modelScale 0.05 and distance 10 the scale is 1.5; a zero or negative
                // distance gives scale 1.
                trans.localScale = Vector3.one * (1 + enemyDistance * modelScale);
            } else {
                trans.localScale = Vector3.one;
            }
            // A negative distance ends the chase: the count goes up, the object is hidden and -1
            // clears the on-screen marker.
            if (enemyDistance < 0) {
                Player.self.attribute.ChaseCount++;
                startGame = false;
                gameObject.SetActive(false);
                GameConfig.gameInterface.SetChasePosition(Vector3.zero,-1);

            } else {
					GameConfig.gameInterface.SetChasePosition(textPoint.position, (int)(enemyDistance * disMultiple));
                if (isFlyStop) {
                    ApplyShift();
                    airCross.Logic();
                } else {
                    // Read before the index may advance, so a new phase's speed applies from the
                    // next frame.
                    ChaseMode chaseMode = this.chaseMode[chaseIndex];
                    int curChaseIndex = chaseIndex;
                    bool isTime;
                    if (chaseIndex < this.chaseMode.Length - 1) {
                        isTime = false;
                        if (chaseMode.duration > 0) {
                            if (curChaseTime < chaseMode.duration) {
                                curChaseTime += Time.deltaTime;
                            } else {
                                curChaseTime = 0.0f;
                                // Both checks write curChaseIndex + 1, so the index moves at most
                                // one step per frame even if both fire.
                                chaseIndex = curChaseIndex + 1;
                                isTime = true;
                            }
                        }

                        // A disCritical of zero or less disables the distance test for this phase.
                        if (chaseMode.disCritical > 0) {
                            if (CheckCriticalDistance(chaseMode, enemyDistance)) {
                                curChaseTime = 0.0f;
                                chaseIndex = curChaseIndex + 1;
                                isTime = true;
                            }
                        }
                        if(isTime)
                        Debug.LogError ("chaseIndex: "+chaseIndex);
                    }

                    chaseAccelerate.Logic();

                    // With the shape-change item active and no acceleration effect, the speed
                    // follows the player's speed less changeSpeedReduce.
                    if(ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_SHAPECHANGED) && !chaseAccelerate.CheckEffect()) {
                        moveDirection.z = Player.self.playerSpeed-changeSpeedReduce;
                    }
                    else {
                        // Example: speed 2, playTime 5 and speedMultiple 1 give 2 * (5 + 0) = 10
                        // units per second.
                        moveDirection.z = chaseMode.speed *(Player.self.playTime + (speedMultiple - 1));
                    }
                    ApplyShift();
                    ApplyJump();
                    ApplyDown();
                    Vector3 deltaPosition = trans.TransformDirection(moveDirection) * Time.deltaTime;
                    deltaPosition += trans.right * curShiftDistance;
                    // Pulls the step back along forward, so the pursuer never ends up more than
                    // maxDistance from the player.
                    deltaPosition -= trans.forward * AdjustPosition(trans.position + deltaPosition);
                    controller.Move(deltaPosition);
                }
                if (!ani.isPlaying && !doingJump && downLastTime <= 0.0f) {
                    ani.Play(runName);
                }
            }

        }
    }

    /// <summary>
    /// Returns how far position lies beyond maxDistance from the player, or zero; maxDistance 10
    /// and distance 12 give 2.
    /// </summary>
    private float AdjustPosition(Vector3 position) {
        float distance = GameConfig.GetEnemyDistance(Player.self.transform.position,position);
        if (distance > maxDistance) {
            return distance - maxDistance;
        }
        return 0.0f;
    }

    /// <summary>
    /// Type_Down phases end once the distance has shrunk to disCritical or below; other phases end
    /// once it has grown to disCritical or above.
    /// </summary>
    private bool CheckCriticalDistance(ChaseMode chaseMode, float distance) {
        if (chaseMode.chaseType == ChaseMode.ChaseType.Type_Down) {
            if (distance <= chaseMode.disCritical) {
                return true;
            }
        } else {
            if (distance >= chaseMode.disCritical) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// While a shift animates, its delta is taken each frame. When it stops, the next queued lane
    /// starts; with none left, the sideways position is snapped once.
    /// </summary>
    private void ApplyShift() {
        if (playerShift.showAnimation) {
            playerShift.Update();
            curShiftDistance = playerShift.deltaDistance;
            naviShift += curShiftDistance;
        } else {
            if (roadCount > 0) {
                InitShift();
            } else {
                if (curShiftDistance != 0) {
                    AdjustPosition();
                    curShiftDistance = 0.0f;
                }
            }
        }
    }

    private void AdjustPosition() {
        // Target lane offset minus the accumulated shift: lane 2 with shiftDistance 3 and
        // naviShift 2.8 moves 0.2 along right.
        float distance = (roadIndex - 1) * (Mathf.Abs(Player.self.shiftDistance)) - naviShift;
        trans.position += trans.right * distance;
    }

    private void InitJump() {
        PlayAnimation(jumpName);
        // Deceleration reaches zero speed at half the clip length. With jumpHeight 2 and a 1 s
        // clip, startSpeed is 8 and gravity -16, so the peak of 2 comes after 0.5 s.
        startSpeed = 2 * jumpHeight / (totalAniTime / 2);
        gravity = -startSpeed / (totalAniTime / 2);
    }

    private void ApplyJump() {
        // Landing is checked before a new jump starts, so a jump begun this frame is not cleared
        // at once.
        if (doingJump && controller.isGrounded) {
            doingJump = false;
        }
        if (controller.isGrounded && doingJumpTime > 0) {
            doingJumpTime = -1.0f;
            doingJump = true;
            InitJump();
        }
        if (doingJumpTime > 0) {
            doingJumpTime -= Time.deltaTime;
        }
        if (doingJump) {
            // Uses the mean velocity over the frame, then lowers the speed by a full frame of
            // gravity.
            moveDirection.y = startSpeed + gravity * Time.deltaTime / 2;
            startSpeed += gravity * Time.deltaTime;
        } else if (!controller.isGrounded) {
            moveDirection.y += Player.self.jumpGravity * Time.deltaTime;
        } else {
            moveDirection.y = 0.0f;
        }
    }

    private void ApplyDown() {
        if (downLastTime > 0) {
            downLastTime -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Starts one lane step per call; shiftDelay applies only to the first step and is then
    /// cleared.
    /// </summary>
    private void InitShift() {
        if (roadCount > 0) {
            roadCount--;
            float distance = Mathf.Abs(Player.self.shiftDistance) * (isLeft ? -1 : 1);
            playerShift.StartShift(distance, Player.self.totalShiftTime, 0, shiftDelay);
            playerShift.Reset();
            shiftDelay = 0.0f;
        }
    }

    public void SetShiftDistance(int roadIndex) {
        // Moving from lane 1 to 3 gives roadCount 2, isLeft false and no delay; a one-lane move
        // passes totalShiftTime as the delay.
        roadCount = Mathf.Abs(this.roadIndex - roadIndex);
        if (roadCount > 0) {
            isLeft = roadIndex < this.roadIndex;
            this.roadIndex = roadIndex;
            shiftDelay = roadCount == 1 ? Player.self.totalShiftTime : 0.0f;
        }
    }

    public void ChaseJumpEvent() {
        if (!isFlyStop) {
            SetState(STATE_JUMP);
        }
    }

    public void ChaseSlideEvent() {
        if (!isFlyStop) {
            SetState(STATE_SLIDE);
        }
    }

	public void ChaseRoadEvent(int roadIndex) {
        // Lane requests that arrive while a shift is still animating are dropped.
        if (!playerShift.showAnimation) {
            SetShiftDistance(roadIndex);
            SetState(STATE_ROAD);
        }
	}

    private void PlayAnimation(string animationName) {
        ani.Play(animationName);
        totalAniTime = ani[animationName].length;
    }

    public void SetAnimation(Animation ani) {
        this.ani = ani;
    }

    public void PauseAnimation() {
        foreach(AnimationState state in ani) {
            state.speed = 0.0f;
        }
    }

    public void ResumeAnimation() {
        // Sets every state to speed 1, whatever speed it had before pausing.
        foreach (AnimationState state in ani) {
            state.speed = 1.0f;
        }
    }

    private Dictionary<string, string> dict = new Dictionary<string, string>();

    public void WriteName(string key, string value) {
        dict[key] = value;
    }
}

[System.Serializable]
public class ChaseMode {
    public ChaseType chaseType;
    public float duration;
    public float disCritical;
    public float speed;

    public enum ChaseType {
        Type_Up,
        Type_Down
    }

}
