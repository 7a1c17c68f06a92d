/*
 * On death, spawns the death effect prefab at the object's position with the same rotation angles.
 */
using UnityEngine;

/// <summary>
/// How an object reacts when it dies.
/// </summary>
public class OnDeathSpawnParticle : MonoBehaviour, IOnDeath
{
    public GameObject DeathPartlcle;

    public void OnDeath()
    {
        GameObject deathParticleGameObject = Instantiate(DeathPartlcle);
        deathParticleGameObject.transform.position = transform.position;
        deathParticleGameObject.transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z);
    }
}
