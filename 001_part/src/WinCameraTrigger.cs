/*
 * On any trigger entry, sets Scoll.isGameTouchClosed and has smoothfollow show the win camera.
 */
using UnityEngine;


public class WinCameraTrigger : MonoBehaviour {


    void OnTriggerEnter()
    {
        Scoll.isGameTouchClosed = true;
        smoothfollow.self.ShowWinCamera();
    }

}
