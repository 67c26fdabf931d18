/*
 * Moves the camera rig during a run. Each level picks a CameraAttribute preset. UpdateFollow is a
 * public method rather than a Unity message. It eases height, distance and sideways shift toward
 * the preset plus the public target offsets that classes such as AirCross write, then NormalFollow
 * places the rig behind and above the followed transform and aims it. LateUpdate handles fog
 * separately. In fog mode it eases the fog end and colour alpha into RenderSettings and the start
 * camera, and otherwise it switches fog off. Start calls Reset then StartRun, which points the rig
 * at the player's head.
 */
using UnityEngine;

/// <summary>
/// 相机控制.
/// </summary>
public class smoothfollow : MonoBehaviour
{
    //**************************************************

    public static smoothfollow self;

    public CameraAttribute attribute1;
    public CameraAttribute attribute2;
    public CameraAttribute attribute3;
    public CameraAttribute attribute4;

    public CameraAttribute forestAttribute;

    /// <summary>
    /// The active preset, chosen by SetCurAttribute and read by UpdateFollow, NormalFollow and
    /// LateUpdate.
    /// </summary>
    public CameraAttribute curAttribute;
    public Transform wanderTarget;
    public CameraRound winCamera;

    private bool isWander;
    private float wanderTime;
    /// <summary>
    /// UpdateFollow does nothing while this is false. Reset clears it and StartRun sets it.
    /// </summary>
    public bool iflook = false;
    public float wanderSpeed = 0.05f;

    /// <summary>
    /// Camera object driven by the rig. StartManager and ShowWinCamera toggle it, and LateUpdate
    /// writes the fog colour and far plane to it.
    /// </summary>
    public Transform startCamera;

    //--------------------------------------------------
    // 相机跟随
    private Transform target;
    private Transform tr;

    // 相机位移参数
    private float curHeight;
    private float curDistance;
    private float curShift;

    // 调整迷雾
    private float curFogStart;
    public float curFogEnd;
    private float curCameraFar;
    private Color curFogColor;
    private Color curBackgroundColor;

    public float fogSpeed;

    // 增量参数
    public float targetShift;
    /// <summary>
    /// Together with targetShift and targetDistance, this is an additive offset written by other
    /// classes. SetCurAttribute, ClearTarget and Reset set all three to zero.
    /// </summary>
    public float targetHeight;
    public float targetDistance;

    //**************************************************
    private float wantedHeight;
    private float currentHeight;

    [HideInInspector]
    public Vector3 skillPosition;
    [HideInInspector]
    public Vector3 enemyPosition;
    public bool isBossAttack;

    private int curLevel;

    /// <summary>
    /// Point the rig looks at. NormalFollow eases it toward the target each frame so turns are
    /// smoothed.
    /// </summary>
    public Vector3 lookPosition;

    public GameObject sky;

	public bool isCameraFreeMove; // 相机自由漫游
	public  bool isPauseCamera; // 暂停相机
	public  bool isStopCamera; // 停止相机

    public bool isForestBoss;
    public bool isForestBossDead;

    //--------------------------------------------------
    // 4级肉鸽相机转向调整
    public float extraHeight;

    //**************************************************

    /// <summary>
    /// 初始化相机中心.
    /// </summary>
    void Awake()
    {
        self = this;
        tr = transform;
    }

    // Use this for initialization
    void Start()
    {
        Reset();
        StartRun();
    }

    void LateUpdate()
    {
        if (Player.self.isFogMode)
        {
            RenderSettings.fog = true;
            curFogStart = curAttribute.fogStart;
            // The fog end eases toward the preset's target instead of jumping. With fogSpeed 2 at
            // 60 fps, about 3.3% of the gap closes per frame.
            curFogEnd = Mathf.Lerp(curFogEnd, curAttribute.targetFogEnd, Time.deltaTime * fogSpeed);
            curFogColor = curAttribute.fogColor;
            curBackgroundColor = curAttribute.backgroudColor;
            curCameraFar = curAttribute.cameraFarValue;

            // curFogColor was just copied from the preset, so this moves the preset alpha one step
            // toward 1 each frame rather than accumulating. The background colour behaves the same
            // way.
            curFogColor.a = Mathf.Lerp(curFogColor.a, 1, Time.deltaTime * fogSpeed);
            curBackgroundColor.a = Mathf.Lerp(curBackgroundColor.a, 1, Time.deltaTime * fogSpeed);

            RenderSettings.fogStartDistance = curFogStart;
            RenderSettings.fogEndDistance = curFogEnd;
            RenderSettings.fogColor = curFogColor;
            startCamera.GetComponent<Camera>().backgroundColor = curBackgroundColor;
            startCamera.GetComponent<Camera>().farClipPlane = curCameraFar;
        }
        else
        {
            // The check avoids rewriting RenderSettings.fog every frame once fog is already off.
            if (RenderSettings.fog)
            {
                RenderSettings.fog = false;
            }

        }
    }

    public void UpdateFollow()
    {
        if (iflook && !isCameraFreeMove)
        {
            if (Player.self.superSkillStatus > 0)
            {
                // During a super skill the rig takes the skill's position and aim only when
                // SuperSkill asks for rotation. Otherwise it stays where it is.
                if (SuperSkill.self.CheckRotateCamera())
                {
                    tr.position = SuperSkill.self.GetCameraPosition();
                    tr.LookAt(SuperSkill.self.m_skillTransform);
                }
            }
            else
            {
                // A paused or stopped camera freezes here without easing its offsets.
                if (isPauseCamera || isStopCamera)
                {
                    return;
                }

                Vector3 extraOffset = Vector3.zero;
                // Each value closes 5*deltaTime of its gap per frame, so curHeight 2 heading for 4
                // at 60 fps becomes about 2.17. curShift has no preset term and eases toward
                // targetShift alone.
                curHeight = Mathf.Lerp(curHeight, targetHeight + curAttribute.height + extraOffset.y, Time.deltaTime * 5.0f);
                curDistance = Mathf.Lerp(curDistance, targetDistance + curAttribute.distance + extraOffset.z, Time.deltaTime * 5.0f);
                curShift = Mathf.Lerp(curShift, targetShift + extraOffset.x, Time.deltaTime * 5.0f);

                NormalFollow();

            }
        }
    }

    /// <summary>
    /// 奔跑模式下相机跟随.
    /// </summary>
    private void NormalFollow()
    {
        // Height is eased separately with the preset's heightDamping and then forced into the
        // final position, so vertical lag can differ from horizontal lag.
        wantedHeight = target.position.y + curHeight;
        currentHeight = transform.position.y;
    
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, curAttribute.heightDamping * Time.deltaTime);
     
        Vector3 targetPosition = target.position;
   
        // While a skill waits to play, curDistance is not applied either.
        if (Player.self.skillManager.waitPlaySkill)
        {
            // 相机的z轴保持原来不动
            targetPosition = new Vector3(targetPosition.x, targetPosition.y, transform.position.z);
        }
        else
        {
            targetPosition -= target.forward * curDistance;
        }
     
        targetPosition += target.right * curShift;

        targetPosition = new Vector3(targetPosition.x, currentHeight, targetPosition.z);
       
        // Follow speed scales with speedMultiple and with the ratio of move speed to m_winSpeed,
        // so a faster or boosted player pulls the rig along harder.
        float rate = Player.self.m_moveSpeed / Player.self.m_winSpeed;
        transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * 10f * Player.self.speedMultiple * rate);
        lookPosition = Vector3.Lerp(lookPosition, target.position, Time.deltaTime * 10f * Player.self.speedMultiple * rate);
        tr.LookAt(lookPosition);
        // In enemy-road touch mode, the view is tilted about world x by extraHeight degrees after
        // LookAt.
        if(Player.self.isEnemyRoadTouchMode)
        {
            tr.Rotate(Vector3.right, extraHeight, Space.World);
        }
    }

    /// <summary>
    /// 导航模式下相机跟随.
    /// </summary>
    private void NaviFollow()
    {
        // Aims at Player.self.naviLookPoint instead of the target. The position is raised by five
        // times curHeight, but the look point only by curHeight.
        Vector3 targetPosition = Player.self.naviLookPoint;
        targetPosition -= target.forward * curDistance;
        targetPosition += target.up * curHeight * 5.0f;
        targetPosition += target.right * curShift;

        transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * 5f);

        lookPosition = Player.self.naviLookPoint + target.up * curHeight;
        tr.LookAt(lookPosition);
    }

    /// <summary>
    /// 设置相机位置.
    /// </summary>
    /// <param name="target"></param>
    public void SetCameraPosition(Transform target)
    {
        this.target = target;
    }

    /// <summary>
    /// 判断是否相机位置一致.
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public bool CheckCameraPosition(Transform target)
    {
        return this.target == target;
    }

    /// <summary>
    /// 根据等级设置相机参数.
    /// </summary>
    /// <param name="_level"></param>
    public void SetCurAttribute(int _level)
    {
        curLevel = _level;
        // Copied into Player.self.curLevel as well, so both hold the same level.
        Player.self.curLevel = curLevel;

        // Levels 1 to 3 hide the sky and level 4 shows it. Any other value, including 0 or a
        // negative, uses the forest preset with the sky shown.
        switch (_level)
        {
            case 1:
                curAttribute = attribute1;

				sky.SetActive(false);

                break;
            case 2:
                curAttribute = attribute2;

				sky.SetActive(false);

                break;
            case 3:
                curAttribute = attribute3;

				sky.SetActive(false);

                break;
            case 4:
                curAttribute = attribute4;

				sky.SetActive(true);

                break;

            default:
                curAttribute = forestAttribute;	
				sky.SetActive(true);

                break;
        }

		// Offsets are cleared and height and distance snap to the preset, so a level change does
		// not ease in from the old values. curShift keeps its current value and eases from there.
		targetShift = 0f;
        targetHeight = 0.0f;
        targetDistance = 0.0f;

        curHeight = curAttribute.height;
        curDistance = curAttribute.distance;
    }

    /// <summary>
    /// 清除偏移.
    /// </summary>
    public void ClearTarget()
    {
        // Writes through self rather than this, so it acts on the registered instance.
        smoothfollow.self.targetShift = 0;
        smoothfollow.self.targetHeight = 0;
        smoothfollow.self.targetDistance = 0;
    }

    /// <summary>
    /// 跑酷初始化相机参数.
    /// </summary>
    public void Reset()
    {
        // The camera stays idle until StartRun sets iflook again.
        iflook = false;
        isWander = true;
        wanderTime = 0;
        ClearTarget();

        startCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Skybox;
    }

    /// <summary>
    /// 跑酷开始.
    /// </summary>
    public void StartRun()
    {
        iflook = true;
        isWander = false;

        // Distance and shift start at zero with the rig placed at the head, so the first frames
        // ease outward to the preset offsets. curHeight is left as it was.
        curDistance = 0;
        curShift = 0;
        target = Player.self.m_headTransform;
        lookPosition = target.position;

        transform.position = target.position;

        isBossAttack = false;

        isCameraFreeMove = false;

        isForestBoss = false;

        isPauseCamera = false;
        isStopCamera = false;

        // Puts the start camera back at the rig's origin with no local rotation, so it views along
        // the rig's aim.
        startCamera.transform.localPosition = Vector3.zero;
        startCamera.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    public void ShowWinCamera()
    {
        winCamera.transform.parent.gameObject.SetActive(true);
        startCamera.gameObject.SetActive(false);
        // The win camera takes the start camera's far plane, so visible range stays the same after
        // the switch.
        winCamera.GetComponent<Camera>().farClipPlane = startCamera.GetComponent<Camera>().farClipPlane;
        
        //春天深坑boss领路者关卡
        if (RoadManager.self.levelManager.IsSpringBossLevel())
        {
            this.winCamera.PlayCameraAni();
        }
    }
}
