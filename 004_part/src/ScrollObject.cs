/*
 * Scrolls an assigned transform vertically. Drags that do not start on a "Level" object move a
 * target y by the drag delta times dragSpeed. Each frame the position eases toward that target,
 * and the target snaps back to 0 or -maxHight once the position passes either bound.
 */
using UnityEngine;

public class ScrollObject : MonoBehaviour {

    public static ScrollObject instance;

	// Use this for initialization
	void Awake () {
        instance = this;
	}
	
	void Start () {
	}

    public GameObject ItemPrefab;
    public float dragSpeed;
    public float moveSpeed;
    public Transform transform;
    public Camera cam;

    private Vector3 targetPos = Vector3.zero;
    public float maxHight;


    void OnEnable()
    {
        targetPos = new Vector3(0, 0, 0);
    }

    public int maxItem = 20;
    void Update()
    {
        // Each frame covers a fraction of the gap; for example, moveSpeed 10 at 60 fps closes
        // about a sixth of it.
        transform.localPosition += (targetPos - transform.localPosition) * moveSpeed * Time.deltaTime;
        Vector3 _local = transform.localPosition;
        if (_local.y > 0)
        {
            targetPos.y = 0;

        }
        else if (transform.localPosition.y < -maxHight)
        {
            targetPos.y = -maxHight;
        }
    }

    void OnDrag(Vector2 alt)
    {
        RaycastHit hit;
        if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, 1000))
        {
            // Drags that start on level markers are left alone so they do not scroll the view.
            if (!hit.collider.gameObject.name.StartsWith("Level"))
            {
                Vector3 _target = targetPos;
                _target.y += alt.y * dragSpeed;
                targetPos = _target;
                Debug.Log("I AM DRAG  " + targetPos);
            }
        }
    }
}
