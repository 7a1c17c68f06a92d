/*
 * Moves this object to where the mouse ray meets a plane at its starting z, kept inside a
 * rectangle, and turns it in that plane relative to the object named Player. Awake records the
 * depth, the player and the starting rotation. The editor draws the rectangle when the object is
 * selected.
 */
using UnityEngine;

public class CrosshairCursor : MonoBehaviour {

	[Tooltip("The center of the area in which the cursor has to be positioned.")]
	public Vector3 ConfinesCenter;
	[Tooltip("The size of the area in which the cursor has to be positioned.")]
	public Vector2 ConfinesSize;
	
	float _distanceFromPlane;
	GameObject _player;

	Quaternion _baseRot;

	// Use this for initialization
	void Awake () {
		_distanceFromPlane = transform.position.z;
		_player = GameObject.Find("Player");

		_baseRot = transform.rotation;
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.cyan;
		
		Vector3 delta = ConfinesSize / 2;
		
		Vector3 bl = ConfinesCenter - delta;
		Vector3 br = bl;
		br.x += ConfinesSize.x;
		Vector3 tr = ConfinesCenter + delta;
		Vector3 tl = tr;
		tl.x -= ConfinesSize.x;
		
		Gizmos.DrawLine(bl, br);
		Gizmos.DrawLine(tl, tr);
		
		Gizmos.DrawLine(bl, tl);
		Gizmos.DrawLine(br, tr);
	}

	// Update is called once per frame
	void Update () {

		//Here is the cursor code
		Vector3 mousePos = Input.mousePosition;
		
		// Clamping keeps a pointer outside the window from placing the cursor beyond the screen
		// edges.
		mousePos.x = Mathf.Clamp (mousePos.x, 0, Screen.width);
		mousePos.y = Mathf.Clamp (mousePos.y, 0, Screen.height);
		
		Camera camera = Camera.main;
		var ray = camera.ScreenPointToRay (mousePos);
		// A plane with normal back and distance d holds the points whose z equals d, so the cursor
		// stays at its starting depth.
		var plane = new Plane (Vector3.back, _distanceFromPlane);
		float distance;
		plane.Raycast (ray, out distance);

		Vector2 hRange = ConfinesSize * 0.5f;

		var target = ray.GetPoint (distance);
		// Kept inside the confines, so the cursor stops at their edge.
		target.x = Mathf.Clamp (target.x, ConfinesCenter.x - hRange.x, ConfinesCenter.x + hRange.x);
		target.y = Mathf.Clamp (target.y, ConfinesCenter.y - hRange.y, ConfinesCenter.y + hRange.y);
		transform.position = target;

		// Only x and y count, so the turn is about z, applied on top of the starting rotation.
		Vector2 targetOrientation = (Vector2)_player.transform.position - (Vector2)transform.position;
		var angle = Mathf.Atan2 (targetOrientation.y, targetOrientation.x) * Mathf.Rad2Deg + 90;
		transform.rotation = Quaternion.Euler (0, 0, angle) * _baseRot;
	}
}
