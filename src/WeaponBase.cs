/*
 * Abstract weapon with a settable fire cooldown and a fire method.
 */
using UnityEngine;

public abstract class WeaponBase : MonoBehaviour
{
	public abstract float FireCooldown { get; set; }

	public abstract void Fire(Vector3 origin, Vector3 direction, float strength);
}
