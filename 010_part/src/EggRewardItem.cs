using UnityEngine;

/// <summary>
/// One reward of a draw: its icon and count. ShowAnima flies it from a start to its place,
/// starting after a delay at startSpeed (units a second) and speeding up by accelerate each second.
/// </summary>
public class EggRewardItem : MonoBehaviour
{
	public UISprite spIcon;
	public UILabel labCount;

	private Vector3 mEndPos;
	private float mSpeed;
	private float mAccelerate;
	private float mDelay;
	private bool mMoving = false;

	public void BindData(Item item, UIAtlas atlas)
	{
		spIcon.atlas = atlas;
		spIcon.spriteName = item.spriteName;
		labCount.text = "x" + item.Count;
	}

	public void ShowAnima(Vector3 startPos, Vector3 endPos, float startSpeed, float accelerate, float delay)
	{
		transform.localPosition = startPos;
		mEndPos = endPos;
		mSpeed = startSpeed;
		mAccelerate = accelerate;
		mDelay = delay;
		mMoving = true;
	}

	void Update()
	{
		if (!mMoving)
			return;
		if (mDelay > 0)
		{
			mDelay -= Time.deltaTime;
			return;
		}
		mSpeed += mAccelerate * Time.deltaTime;
		transform.localPosition = Vector3.MoveTowards(transform.localPosition, mEndPos, mSpeed * Time.deltaTime);
		if (transform.localPosition == mEndPos)
			mMoving = false;
	}
}
