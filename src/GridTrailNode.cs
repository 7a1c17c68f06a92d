using UnityEngine;

/// <summary>
/// Carries no behaviour; it can only serve as a marker component.
/// </summary>
public class GridTrailNode : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
