/*
 * Applies player input as acceleration to the Rigidbody on every physics step, adding extra push
 * at low speed, and sets the animator's Speed and Blend from the input.
 */
using UnityEngine;

/// <summary>
/// Allows nodes themselves to be controlled by the player.
/// </summary>
public class FreeRoamMovement : MonoBehaviour
{
    [Tooltip("Acceleration addded to the player under normal conditions in m^2/s.")]
    public float MovementAcceleration = 5f;
    [Tooltip("How much boost the player has when he's not moving in the target direction m^2/s.")]
    public float TakeOffBurst = 50f;
    [Tooltip("The velocity up until which the take off burst is active in m/s.")]
    public float TakeOffBurstThreshold = 20f;

    private Rigidbody _rb;
    private Animator _anim;

    private void Start()
    {
        _rb = GetComponent<Rigidbody>();
        _anim = GetComponentInChildren<Animator>();
    }

    private void FixedUpdate()
    {
        updateMovement();
    }

    private void updateMovement()
    {
        Vector2 movement = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
        // Scaling by 1.2 and then clamping to length 1 lets slightly less than full stick count as
        // full input; for example, 0.85 becomes 1.02 and is cut back to 1.
        movement *= 1.2f;
        float inputMag = movement.magnitude;
        if (inputMag > 1f)
        {
            movement /= inputMag;
        }

        Vector2 dir = movement.normalized;

        Vector2 curVelocity = _rb.velocity;
        float curVelMag = curVelocity.magnitude;
        float curVelOnTarget = Vector2.Dot(curVelocity, dir);

        float movementAcceleration = MovementAcceleration;

        if (curVelOnTarget <= TakeOffBurstThreshold)
        {
            // Below the threshold, acceleration fades from TakeOffBurst when still to
            // MovementAcceleration at threshold speed. With 50 and 5 and a threshold of 20, a
            // speed of 10 gives 27.5. The check uses speed along the input, while the blend uses
            // total speed.
            movementAcceleration = Mathf.Lerp(TakeOffBurst, MovementAcceleration, curVelMag / TakeOffBurstThreshold);
        }

        if (_anim != null)
        {
            _anim.SetFloat("Speed", movement.magnitude);
            if (_anim.GetBool("isShooting") && movement.magnitude > 0.25f)
            {
                _anim.SetFloat("Blend", 0.5f);
            }
            else
            {
                _anim.SetFloat("Blend", 0f);
            }
        }

        // Near-zero input adds no force, but has set the animator above to standing.
        if (inputMag <= 0.01f)
            return;

        _rb.AddForce(movement * movementAcceleration, ForceMode.Acceleration);
    }

}
