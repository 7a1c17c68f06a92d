/*
 * Knocks the object back when it is hit, with an impulse of ImpulseStrengthBase plus damage times
 * ImpulseStrengthDamageRatio along the impact direction. For example, base 2, ratio 0.1 and 30
 * damage give 5. A zero direction gives no push.
 */
using UnityEngine;

/// <summary>
/// How an object reacts when it receives damage.
/// </summary>
public class ForceOnReceiveDamage : MonoBehaviour, IOnTakeDamage
{
    [Tooltip("The impulse strength that's applied regardless of damage done.")]
    public float ImpulseStrengthBase;
    [Tooltip("The impulse that's multiplied with the damage done.")]
    public float ImpulseStrengthDamageRatio;

    private Rigidbody _rb;

    private void Awake()
    {
        _rb = GetComponent<Rigidbody>();
    }

    public void OnTakeDamage(float amount, Vector3 impactDirection)
    {
        _rb.AddForce((ImpulseStrengthBase + ImpulseStrengthDamageRatio * amount) * impactDirection, ForceMode.Impulse);
    }
}
