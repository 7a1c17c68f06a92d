/*
 * Steers a Rigidbody enemy in the XY plane toward the target that AIData chose. Raycasts against
 * the Solid layer bend its heading away from obstacles, and the enemy then faces and moves along
 * that heading. While the target is within attack range, it calls GoalReached each frame on every
 * IOnGoalReached component on the same object.
 */
using UnityEngine;

/// <summary>
/// Makes an AI continously get closer to the nearest player from its current position.
/// Attacks too once close enough.
/// </summary>
[RequireComponent(typeof(Rigidbody), typeof(AIData))]
public class BehaviorChargeNearest : MonoBehaviour
{
    public Rigidbody RB => _rb;

    [SerializeField]
    private float _movementSpeed = 1f;

    private AIData _data;
    private Rigidbody _rb;

    private LayerMask _mask;

    private float _timer;
    private Vector3 dir;

    private void Awake()
    {
        _data = GetComponent<AIData>();
        // This is set in Awake so that AIData, whose Start checks this flag, begins its repeating
        // search for a target.
        _data.ShouldQueryNearestTarget = true;
        _rb = GetComponent<Rigidbody>();
        _mask = LayerMask.GetMask("Solid");
    }

    private void Update()
    {
        if (_data.NearestTarget == null)
            return;

        _timer -= Time.deltaTime;
        // The heading is aimed at the target again only after the timer has run out; a side-ray
        // hit below sets the timer to 0.1–0.3 s, so the bent heading is kept for that long. The
        // Vector2 casts drop Z, which keeps the chase in the XY plane.
        if (_timer < 0f)
            dir = ((Vector2)_data.NearestTarget.transform.position - (Vector2)transform.position).normalized;

        RaycastHit hit;
        if (Physics.Raycast(transform.position, dir, out hit, 1f, _mask))
        {
            dir = (dir + hit.normal).normalized;
        }

        float h = 0.55f;
        // These two origins sit 0.55 units to either side of the body, offset by amounts taken
        // from the heading's components, and they feed the two side rays.
        Vector3 obsticleDetectionOrigin = transform.position + new Vector3(-Mathf.Sin(dir.y) * h, Mathf.Sin(dir.x) * h, 0f);
        Vector3 obsticleDetectionOrigin2 = transform.position + new Vector3(Mathf.Sin(dir.y) * h, -Mathf.Sin(dir.x) * h, 0f);

        if (Physics.Raycast(obsticleDetectionOrigin, transform.forward, out hit, 1f, _mask))
        {
            dir = (dir + hit.normal).normalized;
            _timer = Random.Range(0.1f, 0.3f);
        }
        if (Physics.Raycast(obsticleDetectionOrigin2, transform.forward, out hit, 1f, _mask))
        {
            dir = (dir + hit.normal).normalized;
            _timer = Random.Range(0.1f, 0.3f);
        }

        float rotZ = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(rotZ - 270f, 270f, 90f);

        _rb.velocity = dir * _movementSpeed;

        // Beyond DetectionRange the body is held still, even though the target may stay set until
        // AIData next refreshes it.
        if ((_data.NearestTarget.transform.position - transform.position).magnitude > _data.DetectionRange)
        {
            _rb.velocity = Vector3.zero;
        }

        if ((_data.NearestTarget.transform.position - transform.position).magnitude < _data.AttackRange)
        {
            foreach(IOnGoalReached goalReacher in GetComponents<IOnGoalReached>())
            {
                goalReacher.GoalReached();
            }
        }
    }
}
