/*
 * Offers a mech gift pack, showing a model of the selected role's mech above all open panels. It
 * closes itself as soon as the player owns the item behind the offer, which is read from item 110
 * through a lazily cached reference.
 */
using UnityEngine;

public class UIPackageMech : UIPackageBase
{
	public const string c_name = "UIPackageMech";
    private static UIPackageMech instance;
    private static Item _item;
    public Transform m_transformParent;
    public void Awake()
    {
        instance = this;
    }
    public static Item s_item
    {
        get
        {
            // Looked up once and cached in a static field for all later calls.
            if (_item == null)
            {
                _item = ItemManager.instance.GetItem(110);
            }
            return _item;
        }
    }
    override protected bool isGet()
    {
        // Any owned count above zero counts as bought, so Refresh closes the panel instead of
        // building the model.
        return s_item.Count > 0;
    }

    GameObject m_objectModel = null;
    void RefreshModel()
    {
        if (m_objectModel != null)
        {
            GameObject.Destroy(m_objectModel);
            m_objectModel = null;
        }
        m_objectModel = LTUIInterface.instance.getInterface().createMechByRoleID(m_transformParent, RolePropertyPanel.GetRoleID(), false);
        m_objectModel.SendMessage("PlayStand");
        ParticleSystem particle;
        ParticleSystem[] particles = m_objectModel.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particles.Length; i++)
        {
            particle = particles[i];
            // Particle size, speed and start rotation are multiplied by the parent's world x scale
            // times 0.18 on each new model, so a scale of 1 gives 0.18.
            particle.startSize *= m_transformParent.transform.lossyScale.x * 0.18f;
            particle.startSpeed*= m_transformParent.transform.lossyScale.x * 0.18f;
            particle.startRotation *= m_transformParent.transform.lossyScale.x * 0.18f;
            particle.Clear();
            particle.Play();
        }
    }
    override protected void Refresh()
    {
        base.Refresh();
        if (isGet())
        {
            OnClose();
        }
        else
            RefreshModel();
    }

    public static void Show()
    {
        // Placing the panel 1500 above the top panel puts it over panels raised by 1000, such as
        // UIBuyInGame.
        UIManager.instance.ShowPanel(c_name, UIManager.instance.GetTopPanelZ() + 1500);
		instance.init(c_name, false, 462, "mechgift",null);
    }
}
