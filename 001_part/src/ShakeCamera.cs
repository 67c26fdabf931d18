/*
 * Defines ShakeData, a serializable offset-and-speed pair, and StartManager, which runs the
 * opening sequence before a run. OnEnable brings the opening camera forward and restores its field
 * of view. StartAnimation loads the chosen hero and starts building roads, then either hands off
 * to the hero's intro movie or calls StartAction. StartAction picks the protected/boss or default
 * camera clip by level type and shows any level story. StartGame ends the opening: it hides the
 * opening camera, enables the follow camera and run panel, and applies level-specific setup such
 * as countdowns, defend waves and wing effects.
 */
using UnityEngine;

/// <summary>
/// 每个wave都有一组震动数据，每个数据中包含震动的位置和速度
/// 记录左右即可
/// </summary>
[System.Serializable]
public class ShakeData
{
    public Vector2 offset;
    public float speed;
}

public class StartManager : MonoBehaviour
{
    ///************************************
    public static StartManager self;

    public string defaultName;
    public string protectedName;
    public Camera startCamera;

    private ModelControl otherCharacterController;

    private bool firstGame;

    public GameObject follow;

    [HideInInspector]
    public bool startAnimation;

    [HideInInspector]
    public bool isMainMenu;

    /// <summary>
    /// Set while a protected or boss intro keeps the hero standing, and cleared by StartMove.
    /// </summary>
    [HideInInspector]
    public bool isRunStop;

    /// <summary>
    /// Captured in Awake so that every OnEnable restores the opening camera's original field of
    /// view.
    /// </summary>
    private float initFieldOfView;

    ///************************************
    void Awake()
    {
        self = this;

        //获取开场用的相机初始化的fov
        initFieldOfView = startCamera.GetComponent<Camera>().fieldOfView;
    }

    void OnEnable()
    {
        // Hides the follow rig's camera so only the opening camera renders. The null check covers
        // the case where smoothfollow has not set self yet.
        if (smoothfollow.self != null)
        {
            smoothfollow.self.startCamera.gameObject.SetActive(false);
        }

        startCamera.depth = 0.1f;
        startCamera.gameObject.SetActive(true);

        if (initFieldOfView != 0)
        {
            startCamera.GetComponent<Camera>().fieldOfView = initFieldOfView;
        }

        Player.self.attribute.ResetAttribute();

        startAnimation = true;
        isMainMenu = true;
    }

    public void ChangePlayer()
    {
        // The stored hero id is offset by 100 from the character index, so a stored 103 selects
        // index 3.
        Player.self.CharacterIndex = GameDataManager.getVali(G_DataType.HERO_ID, false) - 100;
        Player.self.SetModel(Player.self.CharacterIndex);
        Player.self.attribute.CurHp = Player.self.attribute.MaxHp;
    }

    /// <summary>
    /// 换角色
    /// </summary>
    void ChangeCharacter()
    {
    }

    /// <summary>
    /// 开始动画.
    /// </summary>
    public void StartAnimation()
    {
        ChangePlayer();

		// 恢复英雄默认年龄
		Player.self.EnterNavi (false,null,0);

        //隐藏阴影,避免影子遮挡
        if (Player.self.shadow != null)
        {
            Player.self.shadow.SetActive(false);
        }
       
        // 开始初始化场景
        MapManager.self.StartInitRoads();

        isMainMenu = false;
        Player.self.m_playerState = PlayerState.normal;

		// 判断boss启动入场动画
		if (Player.self.movie != null) 
		{
			// When the hero has an intro movie, the opening camera is hidden and the movie takes
			// over. Otherwise StartAction runs at once.
			startCamera.gameObject.SetActive (false);
			Player.self.movie.gameObject.SetActive (true);
			
			Player.self.movie.Initalization();
		}
		else
			StartAction ();

    }

    public void StartAction()
    {
        if (RoadManager.self.levelManager.IsProtectedLevel() || RoadManager.self.levelManager.IsBossLevel())
        {
            // Rewinding to time 0 before Play makes the clip start from the beginning even if it
            // ran before.
            GetComponent<Animation>()[protectedName].time = 0;
            GetComponent<Animation>().Play(protectedName);

            // QTE boss levels start the bus through OnQteStart, and the other protected and boss
            // levels use OnStart.
            if (RoadManager.self.levelManager.IsQTEBossLevel())
            {
                Player.self.schoolBus.OnQteStart();
            }
            else
            {
                Player.self.schoolBus.OnStart();
            }

            Player.self.modelControl.PlayStand();
            // The hero stays in the stand pose until StartMove clears this.
            isRunStop = true;
        }
        else
        {
            GetComponent<Animation>()[defaultName].time = 0;
            GetComponent<Animation>().Play(defaultName);

            Player.self.modelControl.PlaySelected();
            isRunStop = false;
        }

        Player.self.isRestart = false;

        Player.self.isEnemyRoadTouchMode = RoadManager.self.levelManager.IsEnemyRoadTouchMode();

        if (RoadManager.self.levelManager.CheckStoryExist())
        {
            LevelAttribute levelAttribute = RoadManager.self.levelManager.GetLevelAttribute();

            int storyId = levelAttribute.storyId;

            GameConfig.gameInterface.ShowStory(storyId);

            RoadManager.self.levelManager.SaveStoryId(storyId);
        }
    }


   

    void OtherCharacterReady()
    {
        Player.self.SetModel(Player.self.CharacterIndex);
    }

    /// <summary>
    /// 不进行动画直接开始游戏.
    /// </summary>
    public void DirectStart()
    {
        // 换角色
        ChangeCharacter();

        // Skips the opening animation and just reapplies the model for the current CharacterIndex.
        OtherCharacterReady();
    }

    /// <summary>
    /// 开始游戏.
    /// </summary>
    void StartGame()
    {
        GetComponent<Animation>().Stop();
        // A negative depth puts the opening camera behind the follow camera, which is given depth
        // 0.1 below.
        startCamera.depth = -1.0f;
        startCamera.gameObject.SetActive(false);
        startAnimation = false;

        //开启阴影
        if (Player.self.shadow != null)
        {
            Player.self.shadow.SetActive(true);
        }

        follow.SetActive(true);

        //设置相机
        smoothfollow.self.startCamera.gameObject.SetActive(true);
        follow.GetComponent<smoothfollow>().startCamera.GetComponent<Camera>().depth = 0.1f;

        //显示运行界面
        GameConfig.gameInterface.ShowGameRunPanel();
        GameConfig.gameInterface.ShowBusPrompt(false);

        // 数值保护关启动倒计时
        if (RoadManager.self.levelManager.IsProtectedLevel())
		{
			RoadManager.self.levelManager.StartCountdown();
		}

        if (Player.self.schoolBus != null)
        {
            // The bus health display is shown except on QTE boss levels.
            if (!RoadManager.self.levelManager.IsQTEBossLevel())
            {
                Player.self.schoolBus.blood.SetActive(true);
            }
        }

        //防守波次初始化
        if (RoadManager.self.levelManager.IsWaveDefendLevel())
        {
            Player.self.waveDefend = new WaveDefend();
        }

        // 内存宝箱数值保护关需要自动延时小怪出现
        if (RoadManager.self.levelManager.IsRewardLevel())
        {
            Player.self.SetCountdown(3.0f);
        }

        //开启获得翅膀特效
        if (Player.self.modelControl.wingAni != null)
        {
            // The hero's wake-up id is cast to a wing type. For a rush wing, StartGame returns
            // early when ObjectPool disables wing effects and on defend, boss, spring boss,
            // protected and chest levels, so SetWingType is skipped there. These returns come last
            // in StartGame, so no other setup is lost.
            WingType type = (WingType)RoleConfig.getWakeupID(Player.self.CharacterIndex);
            if (type == WingType.WING_RUSH)
            {
                if (!ObjectPool.self.isWingEffect) return;

                if (RoadManager.self.levelManager.IsDefendLevelAll()) return;

                if (RoadManager.self.levelManager.IsBossLevel() || RoadManager.self.levelManager.IsSpringBossLevel()) return;

                if (RoadManager.self.levelManager.IsProtectedLevel()) return;

                if (RoadManager.self.levelManager.IsChastLevel()) return;
            }

            Player.self.wingControl.SetWingType(type, GameConfig.gameInterface.GetWingValue());
        }
    }

    void StartMove()
    {
        isRunStop = false;

        //钢琴英雄武器类型不同需要设置不同的待机动作
        if (Player.self.CharacterIndex == 4 && Player.self.modelControl.GetWeaponId() == 2)
        {
            // selectedName[1] is used only for character 4 with weapon 2. Every other pairing
            // falls back to PlaySelected.
            Player.self.modelControl.PlayAnimation(Player.self.modelControl.selectedName[1]);
        }
        else
        {
            Player.self.modelControl.PlaySelected();
        }
    }
}
