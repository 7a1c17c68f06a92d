using UnityEngine;

/// <summary>
/// Controls how followers move in relation to the main body
/// </summary>
public class FollowerMovement : MonoBehaviour
{
    private FollowerManager _manager;

    private Vector3 _newPosition;

    public Vector3 NewPosition
    {
        get { return _newPosition; }
        set { _newPosition = value; }
    }

    private bool _move = true;
    public bool Move
    {
        get { return _move; }
        set { _move = value; }
    }

    private void Awake()
    {
        _manager = GameObject.FindGameObjectWithTag("FManager").GetComponent<FollowerManager>();
    }

    private void Start()
    {
        // Registration is in Start so the manager found in Awake has its list ready; list order is
        // join order and sets who follows whom.
        _manager.Followers.Add(this);
    }
    
    void Update()
    {
        if (!_move) return;

        // Casting to Vector2 drops z, so followers close only the XY gap.
        Vector2 stepDiff = _newPosition - transform.position;
        // Moving a fifth of the gap each 1/60 s eases in, whatever the frame rate.
        transform.Translate(stepDiff * (1f - Mathf.Pow(0.8f, 60f * Time.deltaTime)));
    }
}
