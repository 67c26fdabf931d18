/*
 * Shows an in-game mech gift offer above every open panel and closes itself once the offer counts
 * as owned. While open it displays a model of the current role's mech with its particles rescaled.
 * Disabling the panel always resumes the game run and the boss battle.
 */
using UnityEngine;

public class UIBuyInGame : UIPackageBase
{
    static UIBuyInGame instance;
    private GameObject m_objectModel;
	
	public const string c_name = "UIBuyInGame";
	
    public Transform m_transformParent;
    public void Awake()
    {
        instance = this;
    }
	
    public static void Show(CallBack_Void_B callback)
    {
        // Placed 1000 above the current top panel so it covers whatever is showing.
        UIManager.instance.ShowPanel(c_name, UIManager.instance.GetTopPanelZ() + 1000);
		instance.init(c_name,true, 462, "mechgift", callback);
    }
    protected override void Refresh()
    {
        base.Refresh();
        if (isGet())
        {
            OnClose();
        }
        else
            RefreshModel();
    }

    void RefreshModel()
    {
        if (m_objectModel != null)
        {
            GameObject.Destroy(m_objectModel);
            m_objectModel = null;
        }
        m_objectModel=LTUIInterface.instance.getInterface().createMechByRoleID(m_transformParent, GameDataManager.getCurrentRoleId(), true);
        m_objectModel.SendMessage("PlayStand");
        ParticleSystem particle;
        ParticleSystem[] particles = m_objectModel.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particles.Length; i++)
        {
            particle = particles[i];
            // Each particle's size, speed and start rotation is multiplied by the parent's world x
            // scale times 0.18, so a parent scale of 2 gives a factor of 0.36. Clear and Play then
            // restart the effect with these values.
            particle.startSize *= m_transformParent.transform.lossyScale.x * 0.18f;
            particle.startSpeed *= m_transformParent.transform.lossyScale.x * 0.18f;
            particle.startRotation *= m_transformParent.transform.lossyScale.x * 0.18f;
            particle.Clear();
            particle.Play();
        }
    }

    public override void OnClose()
    {
        base.OnClose();

    }
    void OnDisable()
    {
        LTUIInterface.instance.setGameRunPause(false);
        BossBattleManager.instance.GamePause(false);
    }

}
