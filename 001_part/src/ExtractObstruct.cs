using UnityEngine;

/// <summary>
/// The obstacles of a road piece, taken out of the piece as data: Create hands the obstacles of
/// the chosen enemy group to MapObstructManager, which builds them under this object when the
/// player comes near; Recycle returns what was built to the pool.
/// </summary>
public class ExtractObstruct : MonoBehaviour
{
    public ObstructDataGroup[] groups;
    [HideInInspector]
    public Vector3[] collectPoint;

    public void Create(ObjectUtil objectUtil, int index)
    {
        collectPoint = null;
        if (index < 0 || index >= groups.Length)
        {
            return;
        }
        ObstructDataGroup group = groups[index];
        collectPoint = group.collectPoint;
        for (int i = 0; i < group.obstructs.Length; i++)
        {
            MapObstructManager.self.AddObstruct(transform, group.obstructs[i]);
        }
    }

    public void Recycle()
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            ObjectPool.self.addObject(transform.GetChild(i).gameObject);
        }
    }
}
