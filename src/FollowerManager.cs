using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controls how a follower acts relative to its leading body.
/// </summary>
public class FollowerManager : MonoBehaviour
{
    public float FollowerRadius;

    [HideInInspector]
    public List<FollowerMovement> Followers;
    private PlayerMovement _player;

    private void Awake()
    {
        _player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>();
    }

    void FixedUpdate()
    {
        // The chain is updated back to front, so each follower targets the position its leader had
        // before this step moves.
        AssignNewPositions();

        if (Followers.Count == 0) return;

        //specific for the first in the squad because he has to follow the player
        Followers[0].NewPosition = _player.transform.position;
        // Followers within FollowerRadius hold still, which keeps them spaced instead of piling
        // onto the target.
        if (CheckRadius(Followers[0].transform.position, _player.transform.position))
        {
            Followers[0].Move = false;
        }
        else
        {
            Followers[0].Move = true;
        }
    }

    private void AssignNewPositions()
    {
        if (Followers.Count >= 2)
        {
            for (int i = Followers.Count - 1; i >= 1; i--)
            {
                Followers[i].NewPosition = Followers[i - 1].transform.position;

                if (CheckRadius(Followers[i].transform.position, Followers[i - 1].transform.position))
                {
                    Followers[i].Move = false;
                }
                else
                {
                    Followers[i].Move = true;
                }
            }
        }
    }

    /// <summary>
    /// Checks the distance between the follower and the next object in the squad and checks whether it needs to respect the minRadius
    /// </summary>
    /// <param name="p1">Position of follower</param>
    /// <param name="p2">Position of object to follow</param>
    /// <returns>True if the follower has no need to move</returns>
    private bool CheckRadius(Vector3 p1, Vector3 p2)
    {
        // Y counts too, as followers close a gap in Y as well as in X.
        float dx = p2.x - p1.x;
        float dy = p2.y - p1.y;
        float dz = p2.z - p1.z;
        float distanceSqr = dx * dx + dy * dy + dz * dz;

        if (distanceSqr <= FollowerRadius * FollowerRadius)
        {
            return true;
        }
        return false;
    }
}
