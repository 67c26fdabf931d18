/*
 * Keeps one object alive across scene loads and registers both interface bridges in Awake. Because
 * Awake runs before Start, both bridges exist before Start opens the mode-select panel and sends
 * step 4. Context-menu entries let the editor rebuild default config sets.
 */
using UnityEngine;

public class GameTranslate : MonoBehaviour {

	void Awake () 
	{
		DontDestroyOnLoad(gameObject);
        LTUIInterface.RegisterGameInterface(new Interface_connector());
        GameConfig.RegisterGameInterface(new GameInterface());
	}    
	
	void Start () 
	{
        // The "SelectModePanel" panel opens at index 0, after both bridges from Awake are
        // registered.
        UIManager.instance.ShowPanel("SelectModePanel", 0);
		//新手引导 开始点击开始游戏
		StepLoggerManager.Instance.SendStep(4);
	}
	[ContextMenu("initRoleLevelConfig")]
	public void initRoleLevelConfig()
	{
		RoleConfig.initRoleLevelConfig(false);
	}
	[ContextMenu("initWeaponConfig")]
	public void initWeaponConfig()
	{
		WeaponConfig.createDefaultConfig();
	}
	[ContextMenu("initNoticeConfig")]
	public void initNoticeConfig()
	{
		NoticeManager.createDefaultConfig();
	}
	[ContextMenu("initPropConfig")]
	public void initPropConfig()
	{
		PropManager.getInstance().createDefaultConfig ();
	}
	[ContextMenu("initSkillConfig")]
	public void initSkillConfig()
	{
		SkillConfig.getInstance().createDefaultConfig ();
	}
	[ContextMenu("initPaymentConfig")]
	public void initPaymentConfig()
	{
	}
	[ContextMenu("initShopConfig")]
	public void initShopConfig()
	{
		ShopUI.InitShopConfig ();
	}
	[ContextMenu("initExchangeConfig")]
	public void initExchangeConfig()
	{
		ExchangeUI.crateDeaultConfig ();
	}
	[ContextMenu("initUpdateConfig")]
	public void initUpdateConfig()
	{
	}
	[ContextMenu("initConfigs")]
	public void initConfigs()
	{
		// Runs the builders in sequence, skipping initShopConfig; initPaymentConfig and
		// initUpdateConfig have empty bodies.
		initRoleLevelConfig ();
		initWeaponConfig ();
		initNoticeConfig ();
		initPropConfig ();
		initSkillConfig ();
		initPaymentConfig ();
		initExchangeConfig ();
	}
}
