/*
 * Spins one reel of three icons and stops on a chosen sprite. While Enabel is set, FixedUpdate
 * drives the speed negative until it reaches -MaxSpeed, then back up toward zero. The icons slide
 * down and wrap to the top with random sprites. The middle icon takes targetName instead while the
 * spin is fast. At zero speed the reel hides its parent, snaps the icons to their rest slots and
 * disables itself.
 */
using UnityEngine;

public class UISlotMachine : MonoBehaviour
{
    public static UISlotMachine self;

    public float BasicspeedUp_Ay;            //加速度
    public float BasicspeedDown_Ay;            //加速度
    private float cur_Speed = 0;       //当前速度
    public float MaxSpeed;              //最大速度
    public bool Enabel;
    GameObject child0;
    GameObject child1;
    GameObject child2;
    Vector3 child_p1;                   //待机位置 位置
    Vector3 child_p2;                   //待机位置 位置
    Vector3 child_p3;                   //待机位置 位置

    /// <summary>
    /// Spacing of the rest slots, which Start sets at y 116, 0 and -116.
    /// </summary>
    float iconGap = 116;
    bool isbackturn = false;

    string targetName;
    float speedDown_ay;
    float speedUp_ay;

    string[] itemall = new string[] { "1heroskill1", "1heroskill2", "2heroskill1", "2heroskill2", "3heroskill1", "3heroskill2", "4heroskill1", "4heroskill2", "skillall1", "skillall2" };

    void Awake()
    {
        self = this;
    }

    void Start()
    {
        child0 = transform.FindChild("icon0").gameObject;
        child1 = transform.FindChild("icon1").gameObject;
        child2 = transform.FindChild("icon2").gameObject;



        child_p1 = new Vector3(0, iconGap, 0);
        child_p2 = new Vector3(0, 0, 0);
        child_p3 = new Vector3(0, -iconGap, 0);

        speedDown_ay = BasicspeedDown_Ay;
        speedUp_ay = BasicspeedUp_Ay;
        isbackturn = false;
    }

    public void setEnable(bool enable)
    {
        Enabel = enable;
        if (Enabel)
        {

        }
    }

    /// <summary>
    /// Clears the speed and the turnaround latch and shows the parent again; spinning starts only
    /// once Enabel is set.
    /// </summary>
    public void Reset()
    {
        isbackturn = false;
        cur_Speed = 0;
        gameObject.transform.parent.gameObject.SetActive(true);
    }

    public void setTargetName(string name)
    {
        targetName = name;

    }



    void FixedUpdate()
    {
        if (Enabel == false) return;

        // Once the speed reaches -MaxSpeed the latch stays set, so from then on the reel only
        // slows.
        if (cur_Speed <= -MaxSpeed)
        {
            isbackturn = true;
        }

        if (isbackturn == true)
        {
            // With the default 0.02 s fixed step, 50 * deltaTime is 1, so the speed changes by one
            // acceleration per step.
            cur_Speed = cur_Speed + speedUp_ay * 50 * Time.deltaTime;
        }
        else
        {
            cur_Speed = cur_Speed - speedDown_ay * 50 * Time.deltaTime;
        }

        // The C# remainder keeps the speed's sign, so distance lies in (-116, 0]. A speed of -130
        // gives -14, and each icon below moves three times that.
        float distance = cur_Speed % iconGap;


        //--child0 ---------------
        Vector3 childPos = child0.transform.localPosition;
        childPos.y += distance;
        childPos.y += distance;
        childPos.y += distance;

        child0.transform.localPosition = childPos;
        if (childPos.y < child_p3.y - iconGap)
        {
            // Below -232 an icon wraps to the top slot and keeps its overshoot: y -240 becomes 116
            // - 8 = 108.
            childPos.y = child_p1.y + (childPos.y - (child_p3.y - iconGap));
            child0.transform.localPosition = childPos;
            child0.GetComponent<UISprite>().spriteName = itemall[Random.Range(0, itemall.Length)];
        }
        //--child0 ---------------

        //--child1 ---------------
         childPos = child1.transform.localPosition;
        childPos.y += distance;
        childPos.y += distance;
        childPos.y += distance;
        child1.transform.localPosition = childPos;
        if (childPos.y < child_p3.y - iconGap)
        {
            childPos.y = child_p1.y + (childPos.y - (child_p3.y - iconGap));
            child1.transform.localPosition = childPos;
            // The middle icon takes the target sprite only while the speed is at least two thirds
            // of MaxSpeed; otherwise it keeps its last sprite.
            if (-cur_Speed >= MaxSpeed*2/3)
            {
                child1.GetComponent<UISprite>().spriteName = targetName;
            }
        }
        //--child1 ---------------

        //--child2 ---------------
        childPos = child2.transform.localPosition;
        childPos.y += distance;
        childPos.y += distance;
        childPos.y += distance;
        child2.transform.localPosition = childPos;
        if (childPos.y < child_p3.y - iconGap)
        {
            childPos.y = child_p1.y + (childPos.y - (child_p3.y - iconGap));
            child2.transform.localPosition = childPos;
            child2.GetComponent<UISprite>().spriteName = itemall[Random.Range(0, itemall.Length)]; 
        }
        //--child2 ---------------

        if (cur_Speed >= 0)
        {
            gameObject.transform.parent.gameObject.SetActive(false);
            child0.transform.localPosition = child_p1;
            child1.transform.localPosition = child_p2;
            child2.transform.localPosition = child_p3;
            Enabel = false;
        }


    }


}
