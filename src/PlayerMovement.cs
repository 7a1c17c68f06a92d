using UnityEngine;

/// <summary>
/// Snake-style steering: the opposite of the current direction is ignored, so the object cannot
/// reverse on itself.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    public float MovementSpeed;
	Vector3 _velocity;
    private bool _move;

    public bool Move
	{
        get { return _move; }
        set { _move = value; }
    }

    // Use this for initialization
    void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{   
		if (Input.GetKey(KeyCode.W) && _velocity != -Vector3.forward)
			_velocity = Vector3.forward;
		else if (Input.GetKey(KeyCode.S) && _velocity != Vector3.forward)
			_velocity = -Vector3.forward;
		else if (Input.GetKey(KeyCode.A) && _velocity != -Vector3.left)
			_velocity = Vector3.left;
		else if (Input.GetKey(KeyCode.D) && _velocity != Vector3.left)
			_velocity = -Vector3.left;
        else if (Input.GetKey(KeyCode.F))
			_velocity = Vector3.zero;

        // Moves MovementSpeed units a second, whatever the frame rate.
        transform.Translate(_velocity * MovementSpeed * Time.deltaTime);

	}
}
