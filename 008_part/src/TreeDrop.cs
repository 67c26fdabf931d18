/*
 * Animates one dropped item. InitPos randomizes the start and landing points, the depth, launch
 * power, angle and gravity, then hides the object and schedules StartMove after a random delay.
 * FixedUpdate moves the item along a launched arc and bounces it at the landing height with
 * Damping-reduced speed until the bounce count runs out, then counts down tempStayTime. Update
 * starts the fade and slide tweens once bouncing ends. DestroySelf asks the main activity panel to
 * show its reward, for drops that had a sprite, before destroying the object.
 */
using UnityEngine;

public class TreeDrop : MonoBehaviour
{	
	public UISprite SpIcon;
	public TweenAlpha tweenAlpha;
	public TweenPosition tweenPos;
	public Transform from;
	public Transform to;

	//生成坐标随机数
	public int BegPosOffSetXMin;
	public int BegPosOffSetXMax ;
	public int BegPosOffSetYMin ;
	public int BegPosOffSetYMax ;

	public int EndPosOffSetYMin ;
	public int EndPosOffSetYMax ;

	private Vector3 v3BegPos;
	private Vector3 v3EndPos;
	
	public float fWaitTimeMinBase1000 = 40;
	public float fWaitTimeMaxBase1000 = 400;
	
	//动画曲线
	public float PowerMax = 0.5f;
	public float AngleMax = 15.0f;
	public float AngleOffset = 1.0f;
	public float GravitySet = -6.0f;
	public float GravityOffset = 1.0f;
	public float Damping = 0.6f;
	
	
	//反弹次数
	public int BounceCount = 3;

	private float Power = 0.5f;	
	private float Angle = 15.0f;
	private float Gravity = -6.0f;
	
	private Vector3 MoveSpeed ;
	private Vector3 GritySpeed = Vector3.zero;
	
	//动画计时器
	private float dTime ;
	//反弹段数
	private int tempCount ;
	//速度翻转标志
	private bool changeFlag = false;
	
	
	//运动状态标识
	private bool bounceFlag = true ;
	private bool startMoveFlag = false;
	
	private float startAngle ;
	private Quaternion tempAngle ;
	
	//播放回调函数
	private CallBack_Void aniEndCallback;
	
	private bool stayflag = false;
	[HideInInspector] public float tempStayTime ;
	private string tempSpriteName = "";
	
	void Start()
	{
	}
	
	//动画过程中的运动计算
	void FixedUpdate()
	{
		
		if(bounceFlag){
			
			//decrease bounce count but still large than 0. then keep animation continue
			if( tempCount > 0 )
			{	
				// The bounce triggers when the item reaches or passes the landing height;
				// changeFlag stops it from triggering again until the item rises back above that
				// height.
				if(		
				   transform.localPosition.y <= v3EndPos.y
				   && !changeFlag )
				{
					// The new velocity is the current fall speed times (1 - Damping), pointed
					// upward and turned by the launch tilt. For example, a fall speed of 4 with
					// Damping 0.6 gives 1.6.
					MoveSpeed = tempAngle * new Vector3(0,(-GritySpeed.y*( 1.0f - Damping )),0);
					dTime = 0;
					changeFlag = true;
					tempCount-=1;
					// A bounce slower than 0.5 while bounces remain ends the sequence early,
					// because tempCount is set to -1.
					if(MoveSpeed.y <= 0.5f && tempCount > 0){
						tempCount = -1;
					}
				}else{
					
					
					// Gravity speed grows with the time since launch or since the last bounce,
					// because dTime is reset at each bounce.
					GritySpeed.y = Gravity * ( dTime += Time.fixedDeltaTime );
					
					transform.Translate( MoveSpeed * Time.fixedDeltaTime );
					transform.Translate( GritySpeed * Time.fixedDeltaTime );
					
					// Rising back above the landing height re-arms the bounce check.
					if(transform.localPosition.y > v3EndPos.y){
						changeFlag = false;
					}
					
				}
			}else{ //the animation end
				
				bounceFlag = false ;
				
				stayflag = true;
			}//the animation end
		}
		
		
		
		
		
		//the small time over. then set the judge flag
		
		if(stayflag){
			// tempStayTime is set from outside; the countdown starts only after bouncing ends.
			tempStayTime -= Time.fixedDeltaTime;
			
			
			if(tempStayTime <= 0 ){
				stayflag = false;
				startMoveFlag = true;
			}
		}
		
		//bounce is end. then start to disappear
		
		if(startMoveFlag)
		{
			// The flag is cleared immediately, so the end hook runs once.
			startMoveFlag = false ;
			onBounceAniEnd();
		}
	}
	
	public void InitPos(Vector3 parentPosFix,string spriteName = "", UIAtlas atlas = null)
	{
		from.localPosition = parentPosFix;

		tempSpriteName = spriteName;
		if(spriteName != "")
		{
            if (null != atlas)
                this.SpIcon.atlas = atlas;
			SpIcon.spriteName = spriteName;
            UIPanel tempPanel = base.gameObject.GetComponent<UIPanel>();
            if (null != tempPanel) tempPanel.depth += 1;
		}
		int rndPosOffSetX ;
		int rndPosOffSetY ;

		int endRndPosOffSet = 0;

		// The integer Random.Range excludes its maximum, so the offsets fall in [Min, Max).
		rndPosOffSetX = Random.Range(BegPosOffSetXMin,BegPosOffSetXMax);
		rndPosOffSetY = Random.Range(BegPosOffSetYMin,BegPosOffSetYMax);

		endRndPosOffSet = Random.Range(EndPosOffSetYMin,EndPosOffSetYMax);
		// The result is at most -1 when Min is below Max. For example, with Min 0 and Max 50 it
		// ranges from -50 to -1.
		int tempZOffset = endRndPosOffSet - EndPosOffSetYMax;

		// The start point sits 100 further back in z than the landing offset.
		v3BegPos = from.localPosition + new Vector3(rndPosOffSetX,rndPosOffSetY,tempZOffset - 100);	
		Vector3 oldPos = this.from.localPosition;
		Vector3 oldendPos = this.to.transform.localPosition;
		this.from.transform.localPosition = new Vector3(oldPos.x + rndPosOffSetX, oldPos.y + rndPosOffSetY, tempZOffset - 100);
		this.transform.localPosition = this.from.transform.localPosition ;

		this.transform.localScale = Vector3.one;
		this.SpIcon.transform.localPosition = new Vector3(0,0,tempZOffset);

        this.SpIcon.transform.localScale = (spriteName != "" ? new Vector3(2, 2, 2) : Vector3.one);

		this.SpIcon.transform.localRotation = Quaternion.EulerRotation(new Vector3(0,0,0));
        // Sprite drops use the fixed depth EndPosOffSetYMax/2; other drops vary with the random
        // offset. For example, Max 50 with offset -10 gives a depth of 20.
        this.transform.gameObject.GetComponent<UIPanel>().depth = (spriteName != "" ? EndPosOffSetYMax/2 : (EndPosOffSetYMax + tempZOffset)/2);
        // Sprite drops land EndPosOffSetYMax below the target; other drops land lower by the
        // random offset.
        this.to.transform.localPosition = new Vector3(oldendPos.x, oldendPos.y - (spriteName != "" ? EndPosOffSetYMax : endRndPosOffSet), tempZOffset);
		//random the power args of momentum equations
		Power = Random.Range(0.1f, PowerMax);
		Angle = Random.Range(-AngleMax, AngleMax);
		Gravity = GravitySet + Random.Range(-GravityOffset, GravityOffset);
		
		//set the show end flag
		isShowEnd = false;

		// The float Random.Range includes both ends, so the defaults of 40 and 400 give a delay of
		// 0.04 to 0.4 seconds.
		float fWaitTime = ((float)Random.Range(fWaitTimeMinBase1000, fWaitTimeMaxBase1000) / 1000.0f);

        this.gameObject.SetActive(false);
		base.Invoke("StartMove",fWaitTime);
    }
	
	private void StartMove()
	{
        this.gameObject.SetActive(true);
		ResetAni();
	}
	
	//reset the ani
	public void ResetAni()
	{
		// Restores the bounce state so the animation can be replayed from the start point.
		bounceFlag = true ;
		startMoveFlag = false ;
		stayflag = false;
		aniEndCallback = null;

		Vector3 beginPos = v3BegPos;
		v3EndPos = to.localPosition;
		tempCount = BounceCount;
		

		transform.localPosition = beginPos ;
		//calculate momentum equations
		float offsetAngle = Random.Range(-AngleOffset, AngleOffset);
		startAngle = Angle + offsetAngle;
		// The initial velocity is the up vector turned by startAngle around z and scaled by Power.
		MoveSpeed = Quaternion.Euler( new Vector3(0, 0, startAngle) ) * Vector3.up * Power ;
		
		dTime = 0;
		
		// Keeping the launch tilt here makes every bounce leave at the same angle as the launch.
		tempAngle = Quaternion.Euler( new Vector3(0,0,startAngle) );
	}
	
	
	void onBounceAniEnd(){
	}
	
	void Update(){
		// Update plays the disappear tweens as soon as bouncing ends, while the stay countdown in
		// FixedUpdate is still running.
		if(bounceFlag)return;
		
		PlayDisappear();
		

	}

	private bool isShowEnd = false;
	public void PlayDisappear(){
		// isShowEnd makes the per-frame call start the tweens only once; InitPos resets it.
		if(isShowEnd) return;
		Vector3 oldfrom = tweenPos.from;
		Vector3 oldto = tweenPos.to;
		isShowEnd = true;
		// Keeping the current z moves the tween only in x and y between its preset endpoints.
		tweenPos.from = new Vector3(oldfrom.x, oldfrom.y, transform.localPosition.z);
		tweenPos.to = new Vector3(oldto.x, oldto.y, transform.localPosition.z);

		tweenAlpha.PlayForward();
		tweenPos.PlayForward();
	}
	
	public void DestroySelf()
	{
		if(tempSpriteName != "")
		{
			ActivityChristmasMainPanel.instance.ShowYuanBaoReward();
		}
		
		Destroy(base.gameObject);
	}
}
