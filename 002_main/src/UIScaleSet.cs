/*
 * On start, sets this object's scale to m_UISize when DataController reports Is_HairtailScreen.
 */
using UnityEngine;

public class UIScaleSet : MonoBehaviour {

    public Vector3 m_UISize = new Vector3(0.9f, 1f, 1f);
    void Start()
    {
        if (DataController.instance.Is_HairtailScreen)
        {
            transform.localScale = m_UISize;
        }
    }
}
