/*
 * Every time the object is enabled, shows the PackagePushManage package for m_type after 0.1
 * seconds.
 */
using UnityEngine;

public class PackagePushHelper : MonoBehaviour
{
    public TypePos m_type = TypePos.None;

    public void OnEnable()
    {
        Invoke("invoke_show", 0.1f);
    }

    void invoke_show()
    {
        PackagePushManage.Show(m_type);
    }
}
