/*
 * Called on each implementing component when HealthComponent drops to zero health.
 */
using UnityEngine;

interface IOnDeath
{
    void OnDeath();
}
