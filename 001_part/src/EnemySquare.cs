using UnityEngine;

/// <summary>
/// The enemies shown standing on a skill or weapon square of a road piece.
/// </summary>
public class EnemySquare : MonoBehaviour
{
    public GameObject[] enemyModels;

    public void SetEnemyModel()
    {
        for (int i = 0; i < enemyModels.Length; i++)
        {
            enemyModels[i].SetActive(true);
        }
    }
}
