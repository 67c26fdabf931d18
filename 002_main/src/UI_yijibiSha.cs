/*
 * Shows a four-character banner. Each frame Update polls LTUIInterface, and when the flag is set
 * it clears it and starts CoroutineYiJiBiSha. The coroutine pops Yi, Ji, Bi and Sha in one by one,
 * each shrinking from five times its size and sliding left. It then hides them all and restores
 * the rest positions recorded in Start. reset hides them at once and restores the same positions.
 */
using UnityEngine;
using System.Collections;

public class UI_yijibiSha : MonoBehaviour
{
    public GameObject YiJiBiSha;
    public float YJBS_delayTime = 2f;
    public float YJBS_ComeOutTime = 0.05f;
    public float YJBS_AppearTime = 0f;

    public static UI_yijibiSha instance;
    Vector3 Yi_p, Ji_p, Bi_p, Sha_p;
    void Start()
    {
        instance = this;
        StopCoroutine("CoroutineYiJiBiSha");
        {
            GameObject Yi = YiJiBiSha.transform.FindChild("Yi").gameObject;
            GameObject Ji = YiJiBiSha.transform.FindChild("Ji").gameObject;
            GameObject Bi = YiJiBiSha.transform.FindChild("Bi").gameObject;
            GameObject Sha = YiJiBiSha.transform.FindChild("Sha").gameObject;

            // Rest positions are read once here. Every run tweens relative to them, so offsets do
            // not add up across runs.
            Yi_p = Yi.transform.localPosition;
            Ji_p = Ji.transform.localPosition;
            Bi_p = Bi.transform.localPosition;
            Sha_p = Sha.transform.localPosition;

        }
    }

    void Update()
    {
        CheckYiJiBiSha();
    }

    void CheckYiJiBiSha()
    {
        bool flag = LTUIInterface.instance.GetYiJiBiSha();
        if (flag)
        {
            // Clearing the flag first makes one request start exactly one run; a new request
            // during a run starts a second, overlapping one.
            LTUIInterface.instance.SetYiJiBiSha(false);
            StartCoroutine(CoroutineYiJiBiSha(YiJiBiSha));
        }
    }


    IEnumerator CoroutineYiJiBiSha(GameObject YJBS_Obj)
    {
        GameObject Yi =YJBS_Obj.transform.FindChild("Yi").gameObject;
        GameObject Ji = YJBS_Obj.transform.FindChild("Ji").gameObject;
        GameObject Bi = YJBS_Obj.transform.FindChild("Bi").gameObject;
        GameObject Sha = YJBS_Obj.transform.FindChild("Sha").gameObject;

        Vector3 p1 = Yi_p;
        Vector3 p2 = Ji_p;
        Vector3 p3 = Bi_p;
        Vector3 p4 = Sha_p;

        Yi.transform.localScale = 5 * Vector3.one;
        Ji.transform.localScale = 5 * Vector3.one;
        Bi.transform.localScale = 5 * Vector3.one;
        Sha.transform.localScale = 5 * Vector3.one;
        // Each character's shrink and its 80-unit slide take 0.08 s.
        float times = 0.08f;

        Yi.SetActive(true);
        // With the defaults, AppearTime 0 and ComeOutTime 0.05, the characters start at 0, 0.05,
        // 0.10 and 0.15 s. All of them hide at 0.15 + 2 + 0.05 = 2.2 s.
        yield return new WaitForSeconds(YJBS_AppearTime);
        TweenScale.Begin(Yi, times, Vector3.one);
        TweenPosition.Begin(Yi, times, new Vector3(p1.x - 80, p1.y, p1.z));
        yield return new WaitForSeconds(YJBS_ComeOutTime);

        Ji.SetActive(true);
        yield return new WaitForSeconds(YJBS_AppearTime);
        TweenScale.Begin(Ji, times, Vector3.one);
        TweenPosition.Begin(Ji, times, new Vector3(p2.x - 80, p2.y, p2.z));
        yield return new WaitForSeconds(YJBS_ComeOutTime);

        Bi.SetActive(true);
        yield return new WaitForSeconds(YJBS_AppearTime);
        TweenScale.Begin(Bi, times, Vector3.one);
        TweenPosition.Begin(Bi, times, new Vector3(p3.x - 80, p3.y, p3.z));
        yield return new WaitForSeconds(YJBS_ComeOutTime);

        Sha.SetActive(true);
        yield return new WaitForSeconds(YJBS_AppearTime);
        TweenScale.Begin(Sha, times, Vector3.one);
        TweenPosition.Begin(Sha, times, new Vector3(p4.x - 80, p4.y, p4.z));
        yield return new WaitForSeconds(YJBS_delayTime +YJBS_ComeOutTime);

        Yi.SetActive(false);
        Ji.SetActive(false);
        Bi.SetActive(false);
        Sha.SetActive(false);

        // Restoring positions after hiding leaves each character ready for the next run; each run
        // sets the scale again at its start.
        Yi.transform.localPosition = p1;
        Ji.transform.localPosition = p2;
        Bi.transform.localPosition = p3;
        Sha.transform.localPosition = p4;
    }

    /// <summary>
    /// Hides the characters and restores their rest positions without waiting for the coroutine's
    /// timing.
    /// </summary>
    public void reset()
    {
        GameObject Yi = YiJiBiSha.transform.FindChild("Yi").gameObject;
        GameObject Ji = YiJiBiSha.transform.FindChild("Ji").gameObject;
        GameObject Bi = YiJiBiSha.transform.FindChild("Bi").gameObject;
        GameObject Sha = YiJiBiSha.transform.FindChild("Sha").gameObject;
        Yi.SetActive(false);
        Ji.SetActive(false);
        Bi.SetActive(false);
        Sha.SetActive(false);

        Yi.transform.localPosition = Yi_p;
        Ji.transform.localPosition = Ji_p;
        Bi.transform.localPosition = Bi_p;
        Sha.transform.localPosition = Sha_p;

    }


}
