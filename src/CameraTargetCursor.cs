/*
 * Pulls the camera position part of the way from the offset eye position toward the Cursor object.
 * It does this on setup and on every frame.
 */
using UnityEngine;

[RequireComponent(typeof(CameraMotion))]
public class CameraTargetCursor : MonoBehaviour, ICameraModifier
{
    [SerializeField]
    private int _order;

	public GameObject Cursor;
	public Vector3 OffsetPosition;
	[Tooltip("The percentage distance between the player and cursor to focus at.")]
	[Range(0,1)]
	public float CursorFocusStrength = 0.5f;

    public int Order
    {
        get
        {
            return _order;
        }
    }

    public void InitCamera(ref Vector3 position, ref Quaternion rotation)
	{
        ModifyCamera(ref position, ref rotation);
	}

    public void ModifyCamera(ref Vector3 position, ref Quaternion rotation)
    {
        // Lerp replaces all three coordinates: eye (0,0,-10), no offset, cursor (4,0,0) and
        // strength 0.5 give (2,0,-5).
        position = Vector3.Lerp(position + OffsetPosition, Cursor.transform.position, CursorFocusStrength);
    }
}
