/*
 * Stores itself and its Camera component in static fields during Awake, so callers elsewhere can
 * reach both.
 */
using UnityEngine;

public class RoleCamera : MonoBehaviour {
    public static RoleCamera instance;
    public static Camera cam;
    public void Awake() {
        RoleCamera.instance = this;
        RoleCamera.cam = this.GetComponent<Camera>();
    }

    public bool back(int depth = 2) {
        return false;
    }

    public void front(int depth = 4) {
    }
}
