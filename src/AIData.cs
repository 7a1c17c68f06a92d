using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
/// Stores all necessary data for AI to chase and attack the player.
/// </summary>
public class AIData : MonoBehaviour
{
    [SerializeField]
    private float _detectionRange = 5f;
    public float DetectionRange => _detectionRange;

    [SerializeField]
    private float _attackRange = 1.2f;
    public float AttackRange => _attackRange;

    public GameObject NearestTarget { get; private set; }

    // For retrieving a list of all nearby players.
    private Collider[] _players;

    // For ensuring that only the player gets detected.
    private LayerMask _mask;

    public Delay RefreshDelay;

    [HideInInspector]
    public bool ShouldQueryNearestTarget;

    private void Awake()
    {
        _mask = LayerMask.GetMask("Player");
    }

    private void Start()
    {
        if (ShouldQueryNearestTarget)
        {
            StartCoroutine(UpdateTarget());
        }
    }

    /// <summary>
    /// Constantly updates the closest target to follow, if any.
    /// </summary>
    private IEnumerator UpdateTarget()
    {
        while (true)
        {
            NearestTarget = DetermineClosestTarget();
            // Each wait is drawn fresh from [Min, Max], so enemies spawned together drift apart in
            // when they re-pick a target; Min should not exceed Max.
            yield return new WaitForSeconds(Random.Range(RefreshDelay.Min, RefreshDelay.Max));
        }
    }

    /// <summary>
    /// Query the closest target to follow, aka the player. If none found, returns null.
    /// </summary>
    private GameObject DetermineClosestTarget()
    {
        // Only colliders on the "Player" layer are gathered, so followers and the leader both
        // count as targets when they use that layer.
        _players = Physics.OverlapSphere(transform.position, DetectionRange, _mask);

        if (_players.Length == 0)
            return null;

        // Starting at DetectionRange means only hits strictly closer than the sphere radius can
        // move the index; if none qualify, index stays 0 and the first overlap is returned.
        float minDist = DetectionRange;
        int index = 0;
        for (int i = 0; i < _players.Length; i++)
        {
            float dist = (transform.position - _players[i].transform.position).magnitude;
            if (dist < minDist)
            {
                minDist = dist;
                index = i;
            }
        }
        return _players[index].gameObject;
    }

    [System.Serializable]
    public struct Delay
    {
        public float Min;
        public float Max;
    }
}
