// Stand-in for the iTween library's iTween.ShakePosition (not the original library): a small
// component shakes the target's localPosition, then puts it back.
using UnityEngine;

public static class iTween
{
	// Shakes target's localPosition randomly within +-amount on each axis for `time` seconds
	// (scaled time). A new shake of an object that is already shaking replaces the old one and
	// keeps the position it started from.
	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		if (target == null) return;
		iTweenShake shake = target.GetComponent<iTweenShake>();
		if (shake == null)
		{
			shake = target.AddComponent<iTweenShake>();
			shake.origin = target.transform.localPosition;
		}
		shake.amount = amount;
		shake.remaining = time;
	}
}

// The shaking component ShakePosition adds; it removes itself when done.
internal class iTweenShake : MonoBehaviour
{
	internal Vector3 origin;
	internal Vector3 amount;
	internal float remaining;

	void Update()
	{
		remaining -= Time.deltaTime;
		if (remaining <= 0f)
		{
			transform.localPosition = origin;
			Destroy(this);
			return;
		}
		transform.localPosition = origin + new Vector3(
			Random.Range(-amount.x, amount.x),
			Random.Range(-amount.y, amount.y),
			Random.Range(-amount.z, amount.z));
	}
}
