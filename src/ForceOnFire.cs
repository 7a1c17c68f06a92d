/*
 * Recoil on firing: each pushback call gives the Rigidbody an instant impulse along the given
 * direction, scaled by PushbackStrength. Particle calls do nothing here.
 */
using UnityEngine;

/// <summary>
/// How an object reacts when it fires.
/// </summary>
public class ForceOnFire : MonoBehaviour, IOnFire
{
    [Tooltip("The strength of the pushback.")]
    public float PushbackStrength = 400f;

    private Rigidbody _rb;

    private void Awake()
    {
        _rb = GetComponent<Rigidbody>();
    }

    public void OnFireParticle(Vector3 origin, float amount)
    {
    }

    public void OnFirePushback(Vector3 impactDirection)
    {
        _rb.AddForce(impactDirection * PushbackStrength, ForceMode.Impulse);
    }
}
