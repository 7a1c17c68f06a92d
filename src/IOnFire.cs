/*
 * PlayerWeapon notifies it on each shot, for particles and recoil pushback.
 */
using UnityEngine;

interface IOnFire
{
    void OnFirePushback(Vector3 impactDirection);
    void OnFireParticle(Vector3 origin, float fireCooldown);
}
