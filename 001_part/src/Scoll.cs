/*
 * Reads player input every frame and turns it into commands for the Player singleton. Desktop
 * builds get keyboard shortcuts and mouse drags, while Android and iPhone use single touches.
 * GameTouchLogic classifies a touch as a tap or as an up, down, left or right swipe.
 * FingerSlideLogic raycasts the pointer into the scene and hurts the enemy or boss collider being
 * dragged across. Both methods share the mouse field as the previous pointer sample, and
 * direction, isFingerExit and preJumpEnemy carry hit state between frames. When no Player exists
 * but a PVEBoss does, only a mouse release is handled, as a raycast hit on the boss.
 */
using UnityEngine;
using static Tutorial;

public class Scoll : MonoBehaviour
{
    /// <summary>
    /// Previous pointer sample in screen pixels; Vector2.zero means there is no previous sample, so
    /// the next call only records a baseline.
    /// </summary>
    private Vector2 mouse = Vector2.zero;
    /// <summary>
    /// Reference axis for the dot products that sort a swipe segment into the vertical or
    /// horizontal band.
    /// </summary>
    private Vector2 mouseUp = Vector2.up;

    /// <summary>
    /// Threshold compared against the cosine between a swipe segment and straight up; 0.7 accepts
    /// segments within roughly 45 degrees of vertical as up or down.
    /// </summary>
    public float angleValue = 0.7f;//角度值
    /// <summary>
    /// Pixel distance used twice: the least travel along an axis for a swipe, and the largest
    /// start-to-end distance still counted as a tap.
    /// </summary>
    float length = 15f;			  //触发距离
    /// <summary>
    /// Least pointer movement in pixels between samples before a slide hit test runs.
    /// </summary>
    float length1 = 1f;
    /// <summary>
    /// True while a drag may land a fresh hit. It is cleared by a hit and set again on release, on
    /// lifting all fingers, or when the pointer leaves the last enemy hit.
    /// </summary>
    bool isFingerExit = true;

    /// <summary>
    /// Chooses the mouse path over the touch path in Update; set once in Awake.
    /// </summary>
    private bool openMouseEvent;
    /// <summary>
    /// Set when a touch begins and cleared once a tap or swipe is recognized, so one touch yields
    /// at most one gesture.
    /// </summary>
    private bool isFirstPressed;
    /// <summary>
    /// Touch-down position, measured against the end position for the tap test.
    /// </summary>
    private Vector2 startPoint;
    /// <summary>
    /// Whether the pointer is currently over a Jump-layer or boss collider, refreshed in
    /// FingerSlideLogic.
    /// </summary>
    private bool isFlyEnemyPressed;
    /// <summary>
    /// Drag vector at the moment of the last hit; a later segment pointing against it counts as a
    /// reverse stroke.
    /// </summary>
    private Vector2 direction;
    /// <summary>
    /// Object hit most recently; moving onto a different object re-arms isFingerExit.
    /// </summary>
    private GameObject preJumpEnemy = null;

    //true 代表滑动屏幕事件关闭
    public static bool isGameTouchClosed = false;


    void Awake()
    {
        // Every platform other than Android and iPhone, including the editor, uses the mouse path.
        openMouseEvent = Application.platform != RuntimePlatform.Android
                    && Application.platform != RuntimePlatform.IPhonePlayer
            ;
    }

    // Update is called once per frame
    void Update()
    {
        // A Player means the main run is active; otherwise input goes to the PVE boss fight, if
        // one exists.
        if (Player.self != null)
        {
            // Input is ignored during the start animation and while superSkillStatus is positive.
            if (StartManager.self == null || Player.self == null || StartManager.self.startAnimation
                                || Player.self.superSkillStatus > 0)
                return;

            // While paused, the touch effect is hidden in enemy-road mode so it does not stay on
            // screen.
            if (Player.self.CheckGamePause())
            {
                if (Player.self.isEnemyRoadTouchMode)
                {
                    GameConfig.gameInterface.SetEffectionActive(false);
                }

                return;
            }

            // Keyboard shortcuts mirror the swipe gestures. Because of the else-if chain, only the
            // first listed key pressed this frame is handled.
            if (isGameTouchClosed == false)
            {
                if (Input.GetKeyDown(KeyCode.A))
                {

                    // Left, right, up and click are suppressed in enemy-road touch mode, while S,
                    // I, the keypad items and the skill keys are not.
                    if (Player.self.isEnemyRoadTouchMode == false)
                    {
                        // The tutorial step is recorded only when the tutorial is waiting for this
                        // move.
                        if (Player.self.tutorialManager.IsTutorial(TutorialType.TYPE_PLAYER_LEFT))
                            Player.self.tutorialManager.AddTutorialType(TutorialType.TYPE_PLAYER_LEFT);
                        Player.self.SetGestureId(Gesture.left);

                        Player.self.SetChooseRoad(ChooseRoad.left);
                    }
                }
                else if (Input.GetKeyDown(KeyCode.W))
                {
                    if (Player.self.isEnemyRoadTouchMode == false)
                    {
                        if (Player.self.tutorialManager.IsTutorial(TutorialType.TYPE_PLAYER_UP))
                            Player.self.tutorialManager.AddTutorialType(TutorialType.TYPE_PLAYER_UP);
                        Player.self.SetGestureId(Gesture.up);
                    }

                }
                else if (Input.GetKeyDown(KeyCode.S))
                {
                    if (Player.self.tutorialManager.IsTutorial(TutorialType.TYPE_PLAYER_DOWN))
                        Player.self.tutorialManager.AddTutorialType(TutorialType.TYPE_PLAYER_DOWN);
                    Player.self.SetGestureId(Gesture.down);
                }
                else if (Input.GetKeyDown(KeyCode.D))
                {
                    if (Player.self.isEnemyRoadTouchMode == false)
                    {
                        if (Player.self.tutorialManager.IsTutorial(TutorialType.TYPE_PLAYER_RIGHT))
                            Player.self.tutorialManager.AddTutorialType(TutorialType.TYPE_PLAYER_RIGHT);
                        Player.self.SetGestureId(Gesture.right);

                        Player.self.SetChooseRoad(ChooseRoad.right);
                    }
                }
                else if (Input.GetKeyDown(KeyCode.J))
                {
                    // 变身技能攻击			
                    if (Player.self.isEnemyRoadTouchMode == false)
                        Player.self.SetGestureId(Gesture.click);
                }
                else if (Input.GetKeyDown(KeyCode.I))
                {
                    Player.self.SetGestureId(Gesture.change);
                }
                else if (Input.GetKeyDown(KeyCode.Keypad0))
                {
                    //主角无敌
                    ItemsFactory.factory.UseItem(ItemType.ITEM_PROTECT, 10);
                }
                else if (Input.GetKeyDown(KeyCode.Keypad1))
                {
                    //双倍攻击
                    ItemsFactory.factory.UseItem(ItemType.ITEM_DOUBLEATTACK, 10);
                }
                else if (Input.GetKeyDown(KeyCode.Keypad2))
                {
                    //一击必杀
                    ItemsFactory.factory.UseItem(ItemType.ITEM_MUSTKILL, -1f);
                }
                else if (Input.GetKeyDown(KeyCode.Keypad3))
                {
                    //双倍金币
                    ItemsFactory.factory.UseItem(ItemType.ITEM_DOUBLECOIN, 10);
                }
                else if (Input.GetKeyDown(KeyCode.Keypad4))
                {
                    //鞭炮
                    ItemsFactory.factory.UseItem(ItemType.ITEM_FIRECRACKER, 0);
                }
                else if (Input.GetKeyDown(KeyCode.Alpha1))
                {
                    // Each character owns two skill slots, CharacterIndex*2 and
                    // CharacterIndex*2+1; for example, character 1 uses skills 2 and 3.
                    Player.self.skillManager.CharacterSkillEvent(Player.self.CharacterIndex * 2, 3, 0.5f, 0, false, false);

                }
                else if (Input.GetKeyDown(KeyCode.Alpha2))
                {
                    //角色二技能
                    Player.self.skillManager.CharacterSkillEvent(Player.self.CharacterIndex * 2 + 1, 3, 0.5f, 0, false, false);
                }
                else if (Input.GetKeyDown(KeyCode.Alpha3))
                {
                    //宠物技能
                    Player.self.petControl.ReleaseSkill(false, true, 0, 0f, 0f);
                }
                else if (Input.GetKeyDown(KeyCode.F))
                {
                }
            }

            if (openMouseEvent)
            {

                if (Input.GetMouseButtonDown(0))
                {
                    // Recording the press point gives the first drag frame a baseline for
                    // FingerSlideLogic.
                    mouse = Input.mousePosition;

                    if (Player.self.isEnemyRoadTouchMode)
                    {
                        // Turning the effect off and then on restarts it at the new press.
                        GameConfig.gameInterface.SetEffectionActive(false);
                        GameConfig.gameInterface.SetEffectionActive(true);
                    }
                }

                if (Input.GetMouseButtonUp(0))
                {
                    // Clearing the drag state on release lets the next press start with a fresh
                    // hit.
                    mouse = Vector2.zero;
                    direction = Vector2.zero;
                    isFlyEnemyPressed = false;

                    isFingerExit = true;

                    GameConfig.gameInterface.SetEffectionActive(false);
                }
                else if (Input.GetMouseButton(0))
                {
                    // On the mouse path, slide hit tests run in every mode while the button is
                    // held; the touch path runs them only in enemy-road mode.
                    FingerSlideLogic(Input.mousePosition);
                }

                if (Player.self.isEnemyRoadTouchMode)
                {
                    // Maps screen pixels to the interface's resource resolution; with wh = {1280,
                    // 720} on a 1920x1080 screen, the point (960, 540) becomes (640, 360).
                    int[] wh = GameConfig.gameInterface.GetResoureWH();

                    float x = Input.mousePosition.x * wh[0] / Screen.width;
                    float y = Input.mousePosition.y * wh[1] / Screen.height;

                    GameConfig.gameInterface.SetEffectionPosition(new Vector3(x, y, -100));
                }
            }
            else
            {
                //touch event
                int count = Input.touchCount;
                if (count == 0)
                {
                    // With no fingers down, all drag and gesture state is reset.
                    mouse = Vector2.zero;
                    isFirstPressed = false;
                    isFlyEnemyPressed = false;
                    isFingerExit = true;

                    if (openMouseEvent == false)
                    {
                        GameConfig.gameInterface.SetEffectionActive(false);
                    }
                }
                else if (count == 1)
                {
                    // Only single-finger input is handled; with two or more touches nothing is
                    // read and the state is left unchanged.
                    Touch touch = Input.GetTouch(0);

                    // Order matters here. FingerSlideLogic first moves mouse to the current
                    // position, so in this mode GameTouchLogic sees a zero-length segment and
                    // recognizes no swipe.
                    if (Player.self.isEnemyRoadTouchMode)
                        FingerSlideLogic(touch.position);

                    if (!isGameTouchClosed)
                        GameTouchLogic(touch);

                    //函数滑动
                    if (Player.self.isEnemyRoadTouchMode)
                    {
                        // A new touch restarts the effect, and a finished touch hides it.
                        if (touch.phase == TouchPhase.Began)
                        {
                            GameConfig.gameInterface.SetEffectionActive(false);
                            GameConfig.gameInterface.SetEffectionActive(true);
                        }

                        if (touch.phase == TouchPhase.Ended)
                        {
                            GameConfig.gameInterface.SetEffectionActive(false);
                        }

                        int[] wh = GameConfig.gameInterface.GetResoureWH();

                        float x = touch.position.x * wh[0] / Screen.width;
                        float y = touch.position.y * wh[1] / Screen.height;

                        GameConfig.gameInterface.SetEffectionPosition(new Vector3(x, y, -100));
                    }
                }
            }
        }
        else if (PVEBoss.instance != null)
        {
            // In the boss fight, a hit is tested once, at the release point.
            if (Input.GetMouseButtonUp(0))
            {
                GameObject jumpEnemy = null;
                Vector3 hitPoint = default(Vector3);
                jumpEnemy = GetPVEBoss(Input.mousePosition, out hitPoint);

                if (jumpEnemy != null)
                {
                    BattlePVEManager.self.SkillFingerHitBoss(hitPoint);
                }
            }
        }

    }

    /// <summary>
    /// Compares the current pointer position with the previous sample, hurts whatever collider is
    /// under it, and then advances the sample and the re-arm state.
    /// </summary>
    private void FingerSlideLogic(Vector2 position)
    {
        Vector3 hitPoint = Vector3.zero;

        // The first call after a reset only records the position and whether something is under
        // it.
        if (mouse != Vector2.zero)
        {
            // Moves of 1 pixel or less are not hit-tested, but the baseline still advances below.
            if (Vector2.Distance(mouse, position) > length1)
            {
                GameObject jumpEnemy = null;

                if (Player.self != null)
                {
                    jumpEnemy = GetJumpEnemy(position, out hitPoint);
                }
                else if (PVEBoss.instance != null)
                {
                    jumpEnemy = GetPVEBoss(position, out hitPoint);
                }

                if (jumpEnemy != null)
                {
                    // isLeft is true when the drag has a leftward component; from (100,50) to
                    // (80,60) the normalized x is negative, so it is true.
                    bool isLeft = Vector2.Dot(Vector2.right, (position - mouse).normalized) < 0;


                    if (isFingerExit == true)
                    {
                        // The collider name selects the handler, and the owning component sits at
                        // different depths: two parents up for the protected boss, three for the
                        // stone.
                        if (jumpEnemy.name.Equals("protectedCollider"))
                        {
                            ProtectedBoss enemyBase = jumpEnemy.transform.parent.parent.GetComponent<ProtectedBoss>();
                            enemyBase.OnHurt();
                            isFingerExit = false;
                        }
                        else if (jumpEnemy.name.Equals("StoneCollider"))
                        {
                            BossStone enemyBase = jumpEnemy.transform.parent.parent.parent.GetComponent<BossStone>();
                            enemyBase.OnHurt();
                            isFingerExit = false;
                        }
                        else if (jumpEnemy.name.Equals("SpringCollider"))
                        {
                            Player.self.springBoss.OnTouchHurt();
                            isFingerExit = false;
                        }
                        else if (jumpEnemy.name.Equals("ReverseCollider"))
                        {
                            // This branch does not clear isFingerExit here, because
                            // OnReverseEnemyHurt does it.
                            OnReverseEnemyHurt(jumpEnemy, hitPoint, isLeft);
                        }
                        else
                        {
                            OnEnemyHurt(jumpEnemy, position, hitPoint, isLeft);
                            isFingerExit = false;
                        }

                        // Storing the stroke direction and target enables the reverse-stroke test
                        // and the leave test.
                        direction = position - mouse;
                        preJumpEnemy = jumpEnemy;

                    }
                    else if (Vector2.Dot((position - mouse), direction) < 0)
                    {
                        //反方向伤害
                        if (jumpEnemy.name.Equals("protectedCollider"))
                        {
                            // This branch is reached only after the fresh hit is used up and the
                            // segment opposes the stored direction. For example, direction (20,0)
                            // and a segment of (-5,0) give a dot product of -100, so slashing back
                            // and forth hits again.
                            ProtectedBoss enemyBase = jumpEnemy.transform.parent.parent.GetComponent<ProtectedBoss>();
                            enemyBase.OnHurt();
                        }
                        else if (jumpEnemy.name.Equals("StoneCollider"))
                        {
                            BossStone enemyBase = jumpEnemy.transform.parent.parent.parent.GetComponent<BossStone>();
                            enemyBase.OnHurt();
                        }
                        else if (jumpEnemy.name.Equals("SpringCollider"))
                        {
                            Player.self.springBoss.OnTouchHurt();
                        }
                        else if (jumpEnemy.name.Equals("ReverseCollider"))
                        {
                            OnReverseEnemyHurt(jumpEnemy, hitPoint, isLeft);
                        }
                        else
                        {
                            OnEnemyHurt(jumpEnemy, position, hitPoint, isLeft);
                        }

                        direction = position - mouse;
                        preJumpEnemy = jumpEnemy;
                    }

                }
            }

            // The baseline advances whenever a previous sample existed, even after a move too
            // small to test.
            mouse = position;

            // Rechecks what is under the pointer; being over nothing, or over a different object
            // than the last hit, re-arms a fresh hit.
            GameObject obj = GetJumpEnemy(mouse, out hitPoint);
            isFlyEnemyPressed = obj != null;

            if (!isFlyEnemyPressed || obj != preJumpEnemy)
            {
                isFingerExit = true;
            }
        }
        else
        {
            // First sample: only the baseline and the over-target flag are set.
            mouse = position;

            if (Player.self != null)
                isFlyEnemyPressed = GetJumpEnemy(mouse, out hitPoint) != null;
            else if (PVEBoss.instance != null)
                isFlyEnemyPressed = GetPVEBoss(mouse, out hitPoint) != null;
        }
    }

    /// <summary>
    /// Plays the hit sound, uses up the fresh hit, and passes the hit point and side to the
    /// ReverseEnemy two parents above the collider.
    /// </summary>
    private void OnReverseEnemyHurt(GameObject jumpEnemy,Vector3 hitPoint,bool isLeft)
    {
        Player.self.modelControl.HitSound();

        isFingerExit = false;

        ReverseEnemy enemy = jumpEnemy.transform.parent.parent.GetComponent<ReverseEnemy>();
        enemy.OnHurt(hitPoint,isLeft);
    }

    private void OnEnemyHurt(GameObject jumpEnemy, Vector2 position, Vector3 hitPoint, bool isLeft)
    {
        // EnemyBase sits three parents above the collider. A dead enemy gets neither the player
        // attack nor damage.
        Transform enemyTransform = jumpEnemy.transform.parent.parent.parent;
        EnemyBase enemyBase = enemyTransform.GetComponent<EnemyBase>();
        if (!enemyBase.CheckEnemyDead())
        {
            Player.self.attack();

            //对怪物造成伤害，怪物受伤逻辑
            enemyBase.OnHurt(isLeft);
        }
    }

    /// <summary>
    /// Tracks one touch from Began to Ended, emitting a click for a short tap or one directional
    /// swipe judged frame by frame against the previous sample.
    /// </summary>
    private void GameTouchLogic(Touch touch)
    {
        if (touch.phase == TouchPhase.Began)
        {
            // A new touch arms gesture detection and discards any earlier baseline.
            startPoint = touch.position;
            isFirstPressed = true;
            mouse = Vector2.zero;
        }
        else if (touch.phase == TouchPhase.Ended)
        {
            if (isFirstPressed)
            {
                isFirstPressed = false;
                // A tap ends fewer than length pixels from its start point and only counts if no
                // swipe was recognized first.
                if (Vector2.Distance(startPoint, touch.position) < length)
                {
                    if (Player.self.isEnemyRoadTouchMode == false)
                        Player.self.SetGestureId(Gesture.click);

                    return;
                }
            }
            // A long drag that ends without a gesture just clears the baseline.
            mouse = Vector2.zero;
        }

        // After a swipe has been recognized, the rest of the touch is ignored until the next
        // Began.
        if (isFirstPressed == false)
            return;

        if (mouse != Vector2.zero)
        {
            Vector2 deltap = touch.position;
            // A zero-length segment normalizes to zero, giving 0; it falls into the horizontal
            // band with no travel, so nothing fires.
            float resutl = Vector2.Dot(mouseUp, (deltap - mouse).normalized);
            // Example: previous sample (100,100) and current (105,120) give a dot of about 0.97
            // and a rise of 20, so with length 15 the swipe is up.
            if (resutl >= angleValue)
            {
                if (deltap.y - mouse.y >= length)
                {
                    isFirstPressed = false;
                    if (Player.self.isEnemyRoadTouchMode == false)
                    {
                        if (Player.self.tutorialManager.IsTutorial(TutorialType.TYPE_PLAYER_UP))
                            Player.self.tutorialManager.AddTutorialType(TutorialType.TYPE_PLAYER_UP);
                        Player.self.SetGestureId(Gesture.up);
                    }
                }
            }
            else if (resutl <= -angleValue)
            {
                // A downward swipe needs at least length pixels of drop within one frame's
                // segment.
                if (mouse.y - deltap.y >= length)
                {
                    isFirstPressed = false;

                    if (Player.self.isEnemyRoadTouchMode == false)
                    {
                        if (Player.self.tutorialManager.IsTutorial(TutorialType.TYPE_PLAYER_DOWN))
                            Player.self.tutorialManager.AddTutorialType(TutorialType.TYPE_PLAYER_DOWN);
                        Player.self.SetGestureId(Gesture.down);
                    }
                }
            }
            else if (resutl > -angleValue && resutl < angleValue)
            {
                // Horizontal band: a segment of (-20,5) has a dot of about 0.24 and moves 20
                // pixels left, so it is a left swipe.
                if (mouse.x - deltap.x >= length)
                {
                    isFirstPressed = false;
                    if (Player.self.isEnemyRoadTouchMode == false)
                    {
                        if (Player.self.tutorialManager.IsTutorial(TutorialType.TYPE_PLAYER_LEFT))
                            Player.self.tutorialManager.AddTutorialType(TutorialType.TYPE_PLAYER_LEFT);
                        Player.self.SetGestureId(Gesture.left);

                        Player.self.SetChooseRoad(ChooseRoad.left);
                    }
                }
                else if (deltap.x - mouse.x >= length)
                {
                    isFirstPressed = false;
                    if (Player.self.isEnemyRoadTouchMode == false)
                    {
                        if (Player.self.tutorialManager.IsTutorial(TutorialType.TYPE_PLAYER_RIGHT))
                            Player.self.tutorialManager.AddTutorialType(TutorialType.TYPE_PLAYER_RIGHT);
                        Player.self.SetGestureId(Gesture.right);

                        Player.self.SetChooseRoad(ChooseRoad.right);
                    }

                }
            }

            // The baseline moves every frame, so travel is measured per frame and not from the
            // touch start.
            mouse = touch.position;
        }
        else
        {
            mouse = touch.position;
        }
    }

    /// <summary>
    /// Casts a ray up to 1000 units from the start camera against the Jump layer only. It returns
    /// the collider's object and hit point, or null with a zero point.
    /// </summary>
    public GameObject GetJumpEnemy(Vector3 position,out Vector3 hitPoint)
    {
        hitPoint = Vector3.zero;
        Ray ray = smoothfollow.self.startCamera.GetComponent<Camera>().ScreenPointToRay(position);
        RaycastHit hit;
        if (Physics.Raycast(ray,out hit,1000,(1 << LayerMask.NameToLayer("Jump"))))
        {
            hitPoint = hit.point;
            return hit.collider.gameObject;
        }

        return null;
    }

    /// <summary>
    /// Same raycast, using the PVE boss's 3D camera and the PVEBoss layer.
    /// </summary>
    public GameObject GetPVEBoss(Vector3 position, out Vector3 hitPoint)
    {
        hitPoint = Vector3.zero;
        Ray ray = PVEBoss.instance.camera3D.ScreenPointToRay(position);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 1000, (1 << LayerMask.NameToLayer("PVEBoss"))))
        {
            hitPoint = hit.point;
            return hit.collider.gameObject;
        }

        return null;
    }

    /// <summary>
    /// Like GetJumpEnemy, but it also marks the owning EnemyManager as pressed. It returns false
    /// for an enemy already marked, so each enemy reports true once until IsPressed is reset.
    /// </summary>
    public bool CheckJumpEnemy(Vector3 position, out Vector3 hitPoint)
    {
        GameObject obj = GetJumpEnemy(position,out hitPoint);


        if (obj != null)
        {
            EnemyManager enemyManager = GameConfig.GetRoadInScene(obj, typeof(EnemyManager)) as EnemyManager;
            if (enemyManager.IsPressed)
            {
                return false;
            }
            else
            {
                enemyManager.IsPressed = true;
            }
        }

        return obj != null;
    }
}
