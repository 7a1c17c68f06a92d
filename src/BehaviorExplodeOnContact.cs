/*
 * Turns an entity into a bomb. Reaching its goal makes it deal 100 damage to itself. When it dies,
 * it damages every other Enemy- or Player-layer collider within the radius, shakes the camera if
 * there is one, and is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes an entity (enemy/player) explode in an AOE on contact with another entity.
/// </summary>
public class BehaviorExplodeOnContact : MonoBehaviour, IOnDeath, IOnGoalReached
{
    [SerializeField]
    private float _explosionRadius = 2f;
    [SerializeField]
    private float _explosionDamage = 50f;

    public void GoalReached()
    {
        GetComponent<IOnTakeDamage>().OnTakeDamage(100f, Vector3.zero);
    }

    private void Explode()
    {
        LayerMask mask = LayerMask.GetMask("Enemy") | LayerMask.GetMask("Player");
        Collider[] entities = Physics.OverlapSphere(transform.position, _explosionRadius, mask);
        List<Collider> entitiesToDamage = new List<Collider>(entities);
        // The entity's own collider is taken out of the list so the blast skips it; the entity
        // damages itself separately at the end.
        entitiesToDamage.Remove(GetComponent<Collider>());
        for (int i = 0; i < entitiesToDamage.Count; i++)
        {
            Collider collider = entitiesToDamage[i];
            foreach(IOnTakeDamage onTakeDamage in collider.GetComponents<IOnTakeDamage>())
            {
                onTakeDamage.OnTakeDamage(_explosionDamage, Vector3.zero);
            }
        }
        CameraEffects shaker = FindObjectOfType<CameraEffects>();
        if (shaker != null)
            shaker.Shake();
        GetComponent<IOnTakeDamage>().OnTakeDamage(100f, Vector3.zero);
    }

    public void OnDeath()
    {
        Explode();
        // The object is deactivated before Destroy, which only takes effect at the end of the
        // frame, so it stops acting right away.
        gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
