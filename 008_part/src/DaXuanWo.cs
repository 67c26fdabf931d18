/*
 * Ramps the _BumpAmt float of a child's material from 0 up to 500 and back down, then destroys its
 * own object; callBack gets isFirstIn at the peak, and the descent starts 0.3 s later.
 */
using UnityEngine;
using System.Collections;

public class DaXuanWo : MonoBehaviour {

    public float constTime=3f;

    public CallBack_Void_B callBack;

    public bool isFirstIn=false;

	Material xuanzhuan;

	void Awake () {
		xuanzhuan=transform.Find("luoxuan02").GetComponent<Renderer>().material;
		xuanzhuan.SetFloat("_BumpAmt",0f);
	}

    public void ShowTween(){
		StartCoroutine(showIn());
    }

    IEnumerator showIn(){
        // With constTime 3, each 0.05 s step adds 500/60, about 8.3, so the climb lasts about
        // constTime seconds.
        float index=500f/(constTime*20f);
        while(xuanzhuan.GetFloat("_BumpAmt")<500f){
            xuanzhuan.SetFloat("_BumpAmt",xuanzhuan.GetFloat("_BumpAmt")+index);
            yield return new WaitForSeconds(0.05f);
        }
        //回调
        callBack(isFirstIn);
        yield return new WaitForSeconds(0.3f);
        StartCoroutine(showOut());
    }
    IEnumerator showOut(){
        // The divisor is doubled, so the descent takes about twice as long as the climb.
        float index=500f/(constTime*40f);
        while(xuanzhuan.GetFloat("_BumpAmt")>0f){
            xuanzhuan.SetFloat("_BumpAmt",xuanzhuan.GetFloat("_BumpAmt")-index);
            yield return new WaitForSeconds(0.05f);
        }
        DestroySelf();
    }

    void DestroySelf(){
        Destroy(gameObject);
    }
}
