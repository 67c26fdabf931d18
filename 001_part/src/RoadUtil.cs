/*
 * Holds a road segment's start and end markers for chaining segments and placing icons, and
 * forwards display requests to the ObjectUtil found in Awake.
 */
using UnityEngine;

public class RoadUtil : MonoBehaviour {
	
	public RecycleObjects m_recycleObjectDelegate;
	public delegate void RecycleObjects();
	
	public Transform m_start;//第一张地板起始位置
	public Transform m_end;//最后张地板终点
	
	private ObjectUtil objUtil;
	
	[HideInInspector]
	public bool isRoadUsed = false;
	[HideInInspector]
	public int obstructId;
	
	[HideInInspector]
	public bool isLoadResource=false;

	private void Awake(){
		objUtil = GetComponent<ObjectUtil>();

	}

	// Use this for initialization
	void Start () {
		m_recycleObjectDelegate += new RecycleObjects(recycle);	
	}

	/// <summary>
	/// Returns where the root must go so that m_start lands on v: with start at (0,0,5), root at
	/// the origin and v at (0,0,20), it gives (0,0,15).
	/// </summary>
	public Vector3 translateToParentPosition(Vector3 v){
		return v-m_start.position+transform.position;	
	}
	
	public Vector3 getNextPosition(){
	
		return m_end.position;	
	}
	
	public Quaternion getNextRotation(){
	
		return m_end.rotation;	
	}
	
	public void ShowSkill(NewRoadInfo nri,int index){
		objUtil.ShowSkill(nri,index);
	}
	
	public void ShowBoss(int id){
		objUtil.ShowBoss(id);
	}
	
	public void ShowTreasure(bool flag){
		objUtil.ShowTreasure(flag);
	}
	
	/**
	 * 显示路面上的工具
	 */
	public void ShowWeaponIcon(int value){
		// The icon goes at the first child of m_end when there is one, otherwise at m_end itself.
		Vector3 postion=m_end.childCount>0?m_end.GetChild(0).position:m_end.position;
		objUtil.ShowWeaponIcon(value,postion,-1,null);
	}
	
	public void ShowSafe(){
		objUtil.ShowSafe();
	}
	
	public void ShowTrap(){
		objUtil.ShowTrap();
	}
	
	private void recycle(){
		// nothing to remove anymore...		
	}
	
	
}
