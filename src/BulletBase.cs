/*
 * Abstract bullet component: subclasses report their damage and launch themselves from an origin
 * along a direction.
 */
using UnityEngine;

public abstract class BulletBase : MonoBehaviour
{
    public abstract float Damage { get; }

    public abstract void FireBullet(Vector3 origin, Vector3 direction, float strength);
}
