/*
 * Receives damage and its impact direction; NormalBullet calls it on trigger contact.
 */
using UnityEngine;

interface IOnTakeDamage
{
    void OnTakeDamage(float amount, Vector3 impactDirection);
}
