/*
 * Manages the player's trail. It keeps the ordered list of follower nodes behind its own node,
 * spawns new ones behind the last, and steps each node on every physics update. Removing a
 * follower reattaches the node behind it to the one in front. When the head itself dies, it moves
 * to the first follower and uses that follower up; if none are left, it disables the player and
 * shows the end screen.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(FreeTrailNode))]
public class FreeTrailHead : MonoBehaviour
{
    private FreeTrailNode _ownNode;

    private List<FreeTrailNode> _nodes = new List<FreeTrailNode>();

    public RandomSFX NewNodeSFX;

    private void Awake()
    {
        _ownNode = GetComponent<FreeTrailNode>();
    }

    public void AddNode(GameObject nodePrefab)
    {
        GameObject newNodeGameObject = Instantiate(nodePrefab);
        var newNode = newNodeGameObject.GetComponent<FreeTrailNode>();

        FreeTrailNode prevNode = _nodes.Count > 0 ? _nodes[_nodes.Count - 1] : _ownNode;

        // New nodes appear behind the last node, opposite its XY velocity, at the larger of the
        // two connection distances. A node that is standing still gives a zero offset, so the new
        // node spawns right on top of it.
        Vector3 dist = ((Vector2)prevNode.GetComponent<Rigidbody>().velocity).normalized;
        dist = -dist * Mathf.Max(newNode.ConnectionDistance, prevNode.ConnectionDistance);

        Vector3 newPos = prevNode.transform.position + dist;
        newPos.z = transform.position.z;
        newNode.transform.position = newPos;

        _nodes.Add(newNode);
        newNode.AttachTo(_nodes.Count > 1 ? _nodes[_nodes.Count - 2] : _ownNode);

        NewNodeSFX.PlaySFX(1.0f);
    }

    public void RemoveNode(FreeTrailNode node)
    {
        if (node != _ownNode)
        {
            int nodeIdx = _nodes.IndexOf(node);
            if (nodeIdx < 0) return;
            _nodes[nodeIdx].gameObject.SetActive(false);
            _nodes.RemoveAt(nodeIdx);
            // Only a removed node that had one behind it needs relinking; removing the tail leaves
            // nothing to reattach.
            if (nodeIdx < _nodes.Count)
                _nodes[nodeIdx].AttachTo(nodeIdx >= 1 ? _nodes[nodeIdx - 1] : _ownNode);
        }
        else
        {
            if (_nodes.Count > 0)
            {
                // The head takes the first follower's place with full health, and that follower is
                // then removed through the branch above.
                transform.position = _nodes[0].transform.position;
                HealthComponent hc = GetComponent<HealthComponent>();
                hc.ReviveHealth(GetComponent<HealthComponent>().MaxHealth);
                hc.UpdateHealth();
                RemoveNode(_nodes[0]);
            }
            else
            {
                foreach (Renderer rend in GetComponentsInChildren<Renderer>())
                    rend.enabled = false;
                foreach (Collider col in GetComponentsInChildren<Collider>())
                    col.enabled = false;
                GetComponent<WeaponBase>().enabled = false;
                FindObjectOfType<CrosshairCursor>().gameObject.SetActive(false);
                FindObjectOfType<LevelComponent>().gameObject.SetActive(false);
                Debug.Log("Errything ded");
                GameObject.Find("Canvas").GetComponent<UIManager>().ShowEndScreen();
            }
        }
    }

    private void FixedUpdate()
    {
        foreach (var node in _nodes)
            node.UpdateNode();
    }
}
