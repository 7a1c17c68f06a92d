/*
 * Melee attack for an AI. Each GoalReached call casts a Player-layer ray toward AIData's nearest
 * target. If the ray hits and the cooldown is over, it deals AttackDamage to every IOnTakeDamage
 * on the object hit. On death it shakes the camera and destroys itself.
 */
using UnityEngine;

/// <summary>
/// Add quick melee attack damage to the object once the goal is reached.
/// </summary>
public class BehaviorStabMelee : MonoBehaviour, IOnDeath, IOnGoalReached
{
    public float AttackDamage => _attackDamage;

    [SerializeField, Tooltip("The attack damage of the enemy.")]
    private float _attackDamage = 1f;
    [SerializeField, Tooltip("The delay between each attack.")]
    private float _attackCooldown = 1f;

    private AIData _data;

    private float _timer;

    private void Awake()
    {
        _data = GetComponent<AIData>();
    }

    public void GoalReached()
    {
        Vector3 origin = transform.position;
        Vector3 target = _data.NearestTarget.transform.position;
        Vector3 dir = (target - transform.position).normalized;
        Stab(origin, dir);
    }

    private void Stab(Vector3 origin, Vector3 direction)
    {
        RaycastHit hit;
        bool hitTarget = Physics.Raycast(origin, direction, out hit, Mathf.Infinity, LayerMask.GetMask("Player"));
        if (hitTarget)
        {
            // The cooldown only counts down on calls where the ray hits. GoalReached arrives once
            // per frame while the target is in range, so a cooldown of 1 needs about a second of
            // hits before the next stab.
            _timer -= Time.deltaTime;
            if (_timer > 0f)
                return;
            GameObject target = hit.collider.gameObject;
            Vector3 impact = (target.transform.position - transform.position).normalized;
            foreach (IOnTakeDamage onTakeDamage in target.GetComponents<IOnTakeDamage>())
            {
                onTakeDamage.OnTakeDamage(_attackDamage, impact);
            }
            _timer = _attackCooldown;
        }
    }

    public void OnDeath()
    {
        CameraEffects shaker = FindObjectOfType<CameraEffects>();
        if (shaker != null)
            shaker.Shake();
        gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
