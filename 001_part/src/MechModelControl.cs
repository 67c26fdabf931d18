/*
 * Spawns a mech model from resources under a given parent, mounts a role model at the mech's
 * descendant named "Player", and drives the mech's Animator triggers alongside the role's legacy
 * Animation. initModel has to come first, because it runs init, which caches the Animator and the
 * mount point. initModelForUI replaces any mounted role and stores the ModelControl that PlayStand
 * later calls.
 */
using UnityEngine;

public class MechModelControl : MonoBehaviour
{
    private Animator m_aniamtor;
    private Animation m_animationRole;
    private Transform m_transformParent;
    private GameObject m_objectRole;
    private ModelControl m_modelControl;

    /// <summary>
    /// 寻找子节点 
    /// </summary>
    /// <returns>The child by name.</returns>
    /// <param name="tf">Tf.</param>
    /// <param name="Name">Name.</param>
    private Transform FindChildByName(Transform tf, string Name)
    {
    	// Depth-first search: each child is checked by name before its own subtree, so the first
    	// match in that order wins; null is returned if nothing matches.
    	for(int i = 0, imax = tf.childCount; i < imax; ++i)
    	{
    		Transform trans = tf.GetChild(i);

    		if(trans.name == Name)
    		{
    			return trans;
    		}

    		Transform childFind = FindChildByName(trans, Name);

    		if(childFind != null)
    		{
    			return childFind;
    		}
    	}
    	return null;
    }
    
    /// <summary>
    /// 初始化
    /// init
    /// </summary>
    private void init()
    {
        m_aniamtor = GetComponentInChildren<Animator>();
        // If no descendant is named "Player", the mount point stays null and mounted roles end up
        // at the scene root.
        m_transformParent = FindChildByName(transform, "Player");
    }
    #region public
    /// <summary>
    /// 创建机械模型
    /// </summary>
    /// <returns></returns>
    public static MechModelControl initModel(Transform tfParent)
    {
        GameObject obj = Instantiate(Resources.Load("Mech/Mech_1")) as GameObject;
        // The component is added at runtime rather than taken from the prefab, so init must be
        // called explicitly below.
        MechModelControl mech = obj.AddComponent<MechModelControl>();
        // Scale, rotation and position are reset after parenting so the mech sits exactly at
        // tfParent's origin.
        mech.transform.parent = tfParent;
        mech.transform.localScale = Vector3.one;
        mech.transform.localRotation = Quaternion.identity;
        mech.transform.localPosition = Vector3.zero;
        mech.init();
        return mech;
    }
    /// <summary>
    /// 装载角色模型
    /// </summary>
    /// <param name="obj"></param>
    public void initModelPlayer(GameObject obj)
    {
        // Unlike initModelForUI, this does not destroy a previously mounted role before replacing
        // the reference.
        obj.transform.parent = m_transformParent;
        obj.transform.localScale = Vector3.one;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localPosition = Vector3.zero;
        m_objectRole = obj;
        m_animationRole = obj.GetComponentInChildren<Animation>();
        RoleModelManager.instance.PlayMechAnimation(m_animationRole, 5f);
    }

    public void initModelForUI(GameObject obj, ModelControl model)
    {
        DestroyRole();
        obj.transform.parent = m_transformParent;
        // The role is scaled to 0.18 of its size for UI display.
        obj.transform.localScale = new Vector3(0.18f, 0.18f, 0.18f);
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localPosition = Vector3.zero;
        m_objectRole = obj;
        m_modelControl = model;
        m_animationRole = obj.GetComponentInChildren<Animation>();
        RoleModelManager.instance.PlayMechAnimation(m_animationRole, 5f);
    }

    private void DestroyRole()
    {
        if (m_objectRole != null)
        {
            Destroy(m_objectRole);
            m_objectRole = null;
        }
    }
    /// <summary>
    /// 播放技能动画
    /// </summary>
    public void PlaySkill()
    {
        m_aniamtor.SetTrigger("ShowSkill");
    }
    /// <summary>
    /// 播放待机动画
    /// </summary>
    public void PlayStand()
    {
        m_aniamtor.SetTrigger("Stand");
        RoleModelManager.instance.PlayMechAnimation(m_animationRole, 5f);
        // m_modelControl is only set by initModelForUI, so PlayStand relies on that call having
        // happened.
        m_modelControl.SetUIVisible();
    }
    #endregion
}
