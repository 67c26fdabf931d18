/*
 * Opens the activity panel, passing 1200, and then sets the LTUIInterface state to 20.
 */
using UnityEngine;

public class ActivityCenterTest : MonoBehaviour
{

    public void OnActivity()
    {
		UIManager.instance.ShowPanel ("ActivityUI",1200);
		LTUIInterface.instance.setState (20);
    }
}
