/*
 * Base of a boss-battle fighter. SetModelControl places a role model under modelControl and an
 * optional pet under petRoot, then fills modelControl from the role's XML data. Subclasses
 * override the hurt, finish and rate hooks. startShake and Update jitter modelControl's local
 * position for shakeTime seconds, then put it back.
 */
using UnityEngine;

/// <summary>
/// A fighter of the boss battle: its model (animation data from the role model XML), its pet,
/// the run toward moveTarget when it attacks (scaled from fOriginScale to fTargetScale), and the
/// shake when it is hit.
/// </summary>
public class BattleRoleBase : MonoBehaviour
{
    public ModelControl modelControl;
    public PetControl petControl;
    public Transform petRoot;
    public Transform moveTarget;
    public float fOriginScale = 1;
    public float fTargetScale = 1;
    public float shakeTime = 0.3f;
    public float shakeRange = 2f;

    protected bool isAttackState;
    protected bool playSkill;
    protected bool startAttack;
    protected bool isCrit;
    protected float[] keyFrameTimes;

    /// <summary>
    /// -1 means no shake is running; otherwise it holds the seconds since the shake started.
    /// </summary>
    private float curShakeTime = -1;
    private Vector3 shakePosition;

    public virtual void SetModelControl(Transform roleTrans, string data, GameObject pet)
    {
        // The scale is read before reparenting and written back afterwards, so the model keeps its
        // own local scale under the new parent.
        Vector3 scale = roleTrans.localScale;
        roleTrans.parent = modelControl.transform;
        roleTrans.localPosition = Vector3.zero;
        roleTrans.localRotation = Quaternion.identity;
        roleTrans.localScale = scale;

        ModelControlArray.ImportModelXMLData(data).Deserialize(modelControl);
        modelControl.ani = roleTrans.GetComponent<Animation>();

        if (pet != null)
        {
            scale = pet.transform.localScale;
            pet.transform.parent = petRoot;
            pet.transform.localPosition = Vector3.zero;
            pet.transform.localRotation = Quaternion.identity;
            pet.transform.localScale = scale;
            pet.SetActive(true);
            petControl = pet.GetComponent<PetControl>();
            petControl.Initalization();
        }
    }

    protected virtual void OnFinished()
    {
    }

    protected virtual void OnHurt()
    {
    }

    public virtual bool OnSelfHurt(int lostBlood, bool isCrit)
    {
        // Reports false unless a subclass overrides it.
        return false;
    }

    public virtual void UpdateRateInfo()
    {
    }

    protected void startShake()
    {
        // Only a shake started from rest records the rest position. A restart during a shake
        // resets the timer but keeps that position, so a jittered position is never taken as rest.
        if (curShakeTime < 0)
        {
            shakePosition = modelControl.transform.localPosition;
        }
        curShakeTime = 0;
    }

    protected void Update()
    {
        if (curShakeTime >= 0)
        {
            curShakeTime += Time.deltaTime;
            if (curShakeTime >= shakeTime)
            {
                curShakeTime = -1;
                modelControl.transform.localPosition = shakePosition;
            }
            else
            {
                // Each frame picks fresh x and y offsets within ±shakeRange; z is left unchanged.
                modelControl.transform.localPosition = shakePosition + new Vector3(Random.Range(-shakeRange, shakeRange), Random.Range(-shakeRange, shakeRange), 0);
            }
        }
    }
}
