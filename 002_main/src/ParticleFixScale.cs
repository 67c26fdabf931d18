using UnityEngine;

/// <summary>
/// Keeps a particle effect of a role model in scale with the model: the particles' start size
/// follows FollowScale's scale, taken as 1 when that scale equals oriScaleValue.
/// </summary>
public class ParticleFixScale : MonoBehaviour
{
    public float oriScaleValue = 1;
    public Transform FollowScale;
    ParticleSystem particle;
    float oriStartSize;

    void Start()
    {
        particle = GetComponent<ParticleSystem>();
        oriStartSize = particle.startSize;
    }

    void Update()
    {
        particle.startSize = oriStartSize * FollowScale.lossyScale.x / oriScaleValue;
    }
}
