/*
 * Spawns a hit effect where a bullet was destroyed, chosen by the tag of what it hit. Enemy and
 * Solid each have their own prefab; any other tag logs an error and spawns nothing.
 */
using UnityEngine;

/// <summary>
/// How an object collides with a bullet.
/// </summary>
public class OnBulletCollisionSpawnParticle : MonoBehaviour, IOnBulletCollision
{
    public GameObject EnemyCollisionParticle;
    public GameObject WallCollisionParticle;

    public void OnDestroyedByCollision(string tag)
    {
        string enemyString = "Enemy";
        string wallString = "Solid";

        GameObject particleToUse;

        if (tag == enemyString)
        {
            particleToUse = EnemyCollisionParticle;
        }
        else if(tag == wallString)
        {
            particleToUse = WallCollisionParticle;
        }
        else
        {
            Debug.LogError("Unrecognised layer");
            particleToUse = null;
        }

        // Nothing spawns either when the matching prefab is left unassigned.
        if (particleToUse == null)
        {
            return;
        }

        GameObject hitParticleGameObject = Instantiate(particleToUse);
        hitParticleGameObject.transform.position = transform.position;
    }
}
