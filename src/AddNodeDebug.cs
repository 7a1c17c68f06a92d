/*
 * Pressing Space adds one trail node, built from NodePrefab, to the assigned player head on each
 * press.
 */
using UnityEngine;

/// <summary>
/// Used for testing purposes.
/// </summary>
public class AddNodeDebug : MonoBehaviour
{
    public FreeTrailHead Player;
    public GameObject NodePrefab;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Player.AddNode(NodePrefab);
        }
    }
}
