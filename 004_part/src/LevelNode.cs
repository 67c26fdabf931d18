/*
 * Lets the mouse drag level markers. A left press on a collider whose name starts with "Level"
 * selects it, and the marker follows the pointer until the button is released. Every frame, the
 * x/y local positions of all children under the instance's parent and specialParent are copied
 * into levelNodesPos and specialPos, and the lines are redrawn. Those arrays must be at least as
 * long as the child counts.
 */
using UnityEngine;
public class LevelNode : MonoBehaviour
{
    public Camera cam;
    public Transform selectedNode;
    public int layermask;
    public ModelLevelPosition instance;
    void OnEnable()
    {

    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, 1000))
            {
                if(hit.collider.gameObject.name.StartsWith("Level"))
                    this.selectedNode = hit.collider.transform;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            this.selectedNode = null;
        }
        if (this.selectedNode != null)
        {
            // Input.mousePosition has a z of 0, so the node is placed at the camera's own depth.
            this.selectedNode.position = cam.ScreenToWorldPoint(Input.mousePosition);
        }

        for (int i = 0; i < instance.parent.childCount; i++)
        {
            instance.levelNodesPos[i] = new Vector2(instance.parent.GetChild(i).localPosition.x, instance.parent.GetChild(i).localPosition.y);
        }
        for (int i = 0; i < instance.specialParent.childCount; i++)
        {
            instance.specialPos[i] = new Vector2(instance.specialParent.GetChild(i).localPosition.x, instance.specialParent.GetChild(i).localPosition.y);
        }
        instance.refreshLine();
    }
}
