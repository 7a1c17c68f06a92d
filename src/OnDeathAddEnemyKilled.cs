/*
 * Increments the shared enemies-killed counter when the object dies.
 */
using UnityEngine;

public class OnDeathAddEnemyKilled : MonoBehaviour, IOnDeath
{
    public void OnDeath()
    {
        GameStats.Instance.EnemiesKilled++;
    }
}
