/*
 * Rolling snowball: Update spins the model while the game runs. Once IsScrollBall is set, it also
 * moves the ball backwards along its forward axis until GameConfig reports that it has passed the
 * hero. The ball then clears its slot in the parent's SnowballMoveTrigger array and returns to
 * ObjectPool. Enabling the ball stops the rolling movement.
 */
using UnityEngine;

public class SnowRotate : MonoBehaviour 
{
    public float distance; 
    public Transform model;

    private float rotateSpeed;
    public float moveSpeed = 100f;

    private Transform trans;
    private bool isScrollBall;

    private Vector3 initPosition;
    private Quaternion rotate;

    public bool IsScrollBall
    {
        set
        {
            isScrollBall = value;
        }
    }

    void Awake()
    {
        float range = transform.GetComponent<Collider>().bounds.extents.y;
        // range is the collider's half height; with moveSpeed 100 and range 1 this gives
        // 100*180/(1*π)/2, about 2865.
        rotateSpeed = moveSpeed *180/ (Mathf.Pow(range,2) * Mathf.PI) / 2;

        trans = transform;

        initPosition = transform.localPosition;
        rotate = transform.localRotation;
    }

    void Update()
    {
        if (GameConfig.IsGamePause()) return;

        model.RotateAroundLocal(Vector3.left, Time.deltaTime * rotateSpeed);

        if (isScrollBall)
        {
            trans.Translate(-Vector3.forward * Time.deltaTime * moveSpeed);

            if (GameConfig.IsMissPlayer(trans.position))
            {
                isScrollBall = false;

                ResetSnowBall();

                ObjectPool.self.addObject(this.gameObject);
            }
        }
    }

    private void ResetSnowBall()
    {
        SnowballMoveTrigger temp = trans.parent.GetComponent<SnowballMoveTrigger>();

        if (temp != null)
        {
            // Only the first matching slot is set to null, so the trigger stops holding a ball
            // that has gone back to the pool.
            for (int index = 0; index < temp.snowball.Length; index++)
            {
                if (gameObject == temp.snowball[index])
                {
                    temp.snowball[index] = null;
                    break;
                }
            }
        }
    }

    void OnEnable()
    {
        Reset();
    }

    public void Reset()
    {
        isScrollBall = false;
    }

}
