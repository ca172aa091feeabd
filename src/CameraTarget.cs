/*
 * Follows cameraTarget in LateUpdate, after the frame's Update calls have run: it copies the
 * target's position plus offset, or just its height when lockY is set, then copies each Euler axis
 * of the target's rotation whose lock flag is on.
 */
using UnityEngine;

public class CameraTarget : MonoBehaviour
{
    public Transform cameraTarget;

    public Vector3 offset;

    public bool lockRotationY;
    public bool lockRotationX;
    public bool lockRotationZ;

    public bool lockY;

    private void Start()
    {
    }

    // Update is called once per frame
    private void LateUpdate()
    {
        // With lockY set, x and z stay where they are and only y tracks the target plus offset.y.
        if( !lockY )
            transform.position = cameraTarget.transform.position + offset;
        else
            transform.position = new Vector3( transform.position.x, cameraTarget.transform.position.y + offset.y, transform.position.z );

        if( lockRotationY )
            transform.rotation = Quaternion.Euler( transform.rotation.eulerAngles.x, cameraTarget.transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z );
        if( lockRotationX )
            transform.rotation = Quaternion.Euler( cameraTarget.transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z );
        if( lockRotationZ )
            transform.rotation = Quaternion.Euler( transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, cameraTarget.transform.rotation.eulerAngles.z );
    }
}
