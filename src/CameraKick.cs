/*
 * Adds a decaying offset to the camera position as one of the modifiers CameraMotion sorts by
 * Order and applies each frame. Kick adds displacement into _kickOffset, and ModifyCamera adds
 * that offset to the position, then shortens it while keeping its direction.
 */
using UnityEngine;

public class CameraKick : MonoBehaviour, ICameraModifier {

    [SerializeField]
    private int _order;

    [Tooltip("The factor with which the kick is eased back to a neutral pose.")]
    public float KickRestoreFactor = 5;

    [Tooltip("The multiplier used to globally adjust kick intensity.")]
    public float KickStrengthMultiplier = 1;

    Vector2 _kickOffset;

    public int Order
    {
        get
        {
            return _order;
        }
    }

    public void InitCamera(ref Vector3 position, ref Quaternion rotation)
    {
        //Nothing to do
    }

    Vector2 randomDir(float length)
    {
        float angle = Random.Range(-Mathf.PI, Mathf.PI);
        return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * length;
    }

    public void ModifyCamera(ref Vector3 position, ref Quaternion rotation)
    {
        // Offsets shorter than 0.1 units (squared length below 0.01) are left unapplied. Otherwise
        // the length eases toward zero: length 2, deltaTime 0.02 and factor 5 give t 0.1 and a new
        // length of 1.8.
        float sqrMag = _kickOffset.sqrMagnitude;
        if (sqrMag < 0.01f)
            return;

        position += (Vector3)_kickOffset;

        sqrMag = Mathf.Sqrt(sqrMag);
        var unitKick = _kickOffset / sqrMag;
        sqrMag = Mathf.Lerp(sqrMag, 0, Time.deltaTime * KickRestoreFactor);

        _kickOffset = unitKick * sqrMag;
    }

    public void Kick(Vector2 displacement)
    {
        _kickOffset += displacement * KickStrengthMultiplier;
    }
}
