/*
 * A trail link that, on each physics step, moves toward its predecessor by only the distance
 * beyond the spacing, so it comes to rest at that spacing. On death it asks the head on the object
 * named Player to unlink it.
 */
using UnityEngine;

/// <summary>
/// This is the behavior of each node in a trail. Each node follows the previous node.
/// </summary>
public class FreeTrailNode : MonoBehaviour, IOnDeath
{
    public float ConnectionDistance = 1f;
    public float NodeCloseness = 5f;

    private FreeTrailNode _previous;

    private Rigidbody _rb;

    private void Awake()
    {
        _rb = GetComponent<Rigidbody>();
    }

    public void UpdateNode()
    {
        float minDist = Mathf.Max(ConnectionDistance, _previous.ConnectionDistance);

        Vector3 to = (_previous.transform.position - transform.position);
        float dist = to.magnitude;
        if (dist <= minDist)
        {
            to = Vector3.zero;
        }
        else
        {
            // For example, a spacing of 1 and a distance of 3 give a 2-unit move vector. Lerping
            // by deltaTime times NodeCloseness then covers part of it each step; 0.02 × 5 covers
            // 10%.
            to = to * (dist - minDist) / dist;
        }

        _rb.velocity = Vector3.zero;
        _rb.MovePosition(_rb.position + Vector3.Lerp(Vector3.zero, to, Time.deltaTime * NodeCloseness));
    }

    public void AttachTo(FreeTrailNode previous)
    {
        _previous = previous;
    }

    public void OnDeath()
    {
        GameObject.Find("Player").GetComponent<FreeTrailHead>().RemoveNode(GetComponent<FreeTrailNode>());
    }
}
