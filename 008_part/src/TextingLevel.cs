/*
 * Draws a dotted line from this object's local position toward a target point by reusing pooled
 * dot sprites inside a rotated container. createDot sizes the pool and hides spare dots. It then
 * rotates effectContainer by GetAngle and places the dots along its negative x axis. Each dot gets
 * the opposite rotation, which cancels the container's turn.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TextingLevel : MonoBehaviour {	
  public Transform effectContainer;
  public GameObject Dot_Prefab;

  private List<UISprite> dot_effect;

  /// <summary>
  /// Spacing between dots in the container's local units.
  /// </summary>
  public int DISTANCE_BETWEEN_DOT = 50;  //线段之间的间距

  void Awake () {
    dot_effect = new List<UISprite>();
  }

  void Update () {
  }

  public void RefreshLine(Vector2 end) {
    Vector2 from = new Vector2(transform.localPosition.x, transform.localPosition.y);
    float mag = Vector2.Distance(from, end); //计算线段的长度
    createDot(from, end, "red_line");
  }

  private void createDot( Vector2 from, Vector2 end, string dotName){
    //创建线段上分布的个数
    int dotCount=Mathf.CeilToInt(Vector2.Distance(from,end)/DISTANCE_BETWEEN_DOT);
    dotCount--;

    //如果点不够，则进行补充
    if(dot_effect.Count < dotCount){
      for(int i = dot_effect.Count; i < dotCount; ++i){
        GameObject g = NGUITools.AddChild(effectContainer.gameObject, Dot_Prefab);
        dot_effect.Add(g.GetComponent<UISprite>());
      }
    }  
    
    for (int i = 0; i < dot_effect.Count; ++i) {
      if (i < dotCount) {
        dot_effect[i].gameObject.SetActive(true);
        dot_effect[i].depth = 0;
        dot_effect[i].spriteName = dotName;
      } else {
        dot_effect[i].gameObject.SetActive(false);
      }
    }
        
    //设定容器的旋转角度
    float angle=GetAngle(from,end);
    effectContainer.localEulerAngles=new Vector3(0,0,angle);
    
    //设定每个点的位置,和，起到资源回收的作用
    for(int i = 0; i < dotCount; ++i){
      dot_effect[i].transform.localPosition = new Vector3(-DISTANCE_BETWEEN_DOT*i,0,0);
      dot_effect[i].transform.localEulerAngles=new Vector3(0, 0, -angle);
    }
  }

  //求两点连线和X正半轴（水平方向）的夹角
  private float GetAngle(Vector2 start, Vector2 end) { 
    float k = Mathf.Atan((end.y - start.y) / (end.x - start.x)); 
    k = (k / Mathf.PI) * 180 ; 
    float angle;
    if  (end.y >= start.y && end.x > start.x) {
      angle = -(180 - k);
    } else if (end.y > start.y && end.x < start.x) {
      angle = k;
    } else if (end.y < start.y && end.x > start.x) { 
      angle = 180 + k;
    } else if (end.y < start.y && end.x < start.x) {
      angle = k;
    } else if (end.x == start.x && end.y < start.y) {
      angle = 90;
    } else if (end.y == start.y && end.x < start.x) {
      angle = 0;
    } else {
      angle = -90;
    }
    return angle; 
  }
}
