/*
 * When a collider tagged "playercollider" enters and the scene container has no child whose name
 * starts with "scene" other than RoadManager.scene3[1], it clears RoadManager's
 * isLoadResourceEvent flag and gives ChangeScene to MapManager, which reaches
 * ObjectPool.LoadNewResources.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 资源加载触发器
/// </summary>
public class LoadResourceTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("playercollider") && CheckSceneEmpty())
        {
            if (RoadManager.self.isLoadResourceEvent)
            {
                // The flag is cleared before the callback is registered, so entering again does
                // not register ChangeScene a second time.
                RoadManager.self.isLoadResourceEvent = false;
                MapManager.self.SetChangeScene(ChangeScene);
            }
        }
    }

    void ChangeScene()
    {
        ObjectPool.self.LoadNewResources();
    }

    //校验scene是否有残留
    public bool CheckSceneEmpty()
    {
        int sceneNum = RoadManager.self.scene.transform.childCount;
        List<Vector3> EnableList = new List<Vector3>();
        for (int i = 0; i < sceneNum; i++)
        {
            Transform curScene = RoadManager.self.scene.transform.GetChild(i);
            if (curScene.name.StartsWith("scene"))
            {
                if (!curScene.name.Equals(RoadManager.self.scene3[1]))
                    return false;
            }
        }
        return true;
    }
}
