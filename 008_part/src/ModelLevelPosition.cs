/*
 * Keeps level node positions and refreshes each child's line toward the next node.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModelLevelPosition : MonoBehaviour {

    public List<Vector2> levelNodesPos;
	public List<Vector2> specialPos;

	public int Special_Length;

	public Transform parent;

	public Transform specialParent;

	public GameObject star;

	public void refreshLine(){
		// Child i gets node i+1, so the last child is skipped.
		for(int i=0;i<parent.childCount-1;i++){
			Transform child=parent.GetChild(i);
			child.GetComponent<TextingLevel>().RefreshLine(levelNodesPos[i+1]);
		}
	}
}
