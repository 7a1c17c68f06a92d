/*
 * A pick-up that jumps around a rectangular area. When the player touches its trigger, it adds a
 * trail node to the scene's FreeTrailHead, counts the follower and moves away. New spots are
 * sampled until one is at least RespawnMinDist from the current position and has no collider
 * inside a 2×2×2 box.
 */
using UnityEngine;

/// <summary>
/// A pick-up that a player must run over in order to be picked-up.
/// </summary>
public class BehaviorPickUp : MonoBehaviour
{
    [Tooltip("The center of the area in which the cursor has to be positioned.")]
    public Vector3 ConfinesCenter;
    [Tooltip("The size of the area in which the cursor has to be positioned.")]
    public Vector2 ConfinesSize;

    public GameObject NodePrefab;

    public float RespawnMinDist = 5f;

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.cyan;
        // Draws the confinement rectangle in the editor. The Vector2 size becomes a Vector3 with
        // zero Z, so the rectangle lies at ConfinesCenter's Z.
        Vector3 halfSize = ConfinesSize / 2f;
        Vector3 lowerLeft = ConfinesCenter - halfSize;
        Vector3 lowerRight = lowerLeft;
        lowerRight.x += ConfinesSize.x;
        Vector3 upperRight = ConfinesCenter + halfSize;
        Vector3 upperLeft = upperRight;
        upperLeft.x -= ConfinesSize.x;

        Gizmos.DrawLine(lowerLeft, lowerRight);
        Gizmos.DrawLine(upperLeft, upperRight);
        Gizmos.DrawLine(lowerLeft, upperLeft);
        Gizmos.DrawLine(lowerRight, upperRight);
    }


    private void OnTriggerEnter(Collider other)
    {
        // Only the player picks it up; a knight or anything else passing through leaves it be.
        if (other.tag != "Player")
            return;
        FreeTrailHead head = GameObject.FindObjectOfType<FreeTrailHead>();
        if (head)
        {
            head.AddNode(NodePrefab);
            GameStats.Instance.FollowersCollected++;
        }
        ChooseRandomLoc();
    }

    private void Start()
    {
        Vector3 pos = transform.position;
        // Zeroing X and Y first makes the distance check measure from the origin, so the first
        // spot is at least RespawnMinDist away from (0,0).
        pos.x = 0;
        pos.y = 0;
        transform.position = pos;
        ChooseRandomLoc();
    }

    private void ChooseRandomLoc()  
    {
        Vector2 curPos = transform.position;
        while (true)
        {
            Vector2 rndLoc = ConfinesCenter;
            // Halving the random range keeps each spot within half the size on either side of the
            // centre; for example, a size of 20 gives offsets from -10 to 10.
            rndLoc.x += Random.Range(-ConfinesSize.x, ConfinesSize.x) / 2;
            rndLoc.y += Random.Range(-ConfinesSize.y, ConfinesSize.y) / 2;
            if ((rndLoc - curPos).sqrMagnitude < RespawnMinDist * RespawnMinDist)
                continue;

            Vector3 worldSpaceLoc = new Vector3(rndLoc.x, rndLoc.y, transform.position.z);
            if (Physics.OverlapBox(worldSpaceLoc, new Vector3(1f, 1f, 1f)).Length > 0)
                continue;

            transform.position = worldSpaceLoc;
            break;
        }
    }
}
