/*
 * Receives health changes; HealthComponent passes current health divided by maximum health.
 */
using UnityEngine;

interface IHealthUpdate
{
    void HealthUpdate(float amount);
}
