/*
 * Positions the camera rig from DragShotMoverTilt.marbleState each frame: state 1 eases toward
 * cameraTarget plus offset, state 2 runs a one-second shake, and state 3 with deathType 1 runs a
 * stronger half-second one. During a shake, iTween jitters the separate shake object, whose
 * position feeds the camera; shook, which state 1 clears, stops a shake from repeating.
 */
using UnityEngine;

public class CameraTargetActual : MonoBehaviour
{
    public Transform cameraTarget;

    public Transform shake;

    public Vector3 offset;

    float shakeCounter;

    bool willVibrate;

    private void Start()
    {
        // Vibration happens only when the saved VibLevel preference is exactly 1, and the setting
        // is read once at start.
        if( PlayerPrefs.GetInt( "VibLevel" ) == 1 )
        {
            willVibrate = true;
        }
        else
        {
            willVibrate = false;
        }
    }

    bool shook;

    void Update()
    {
        if( DragShotMoverTilt.marbleState == 1 )
        {
            // A factor of 0.5 each frame halves the remaining gap, so a 4-unit gap becomes 2, then
            // 1.
            transform.position = Vector3.Lerp( transform.position, cameraTarget.transform.position + offset, 0.5f );
            shook = false;
        }

        if( DragShotMoverTilt.marbleState == 2 )
        {
            if( !shook )
            {
                shakeCounter += Time.deltaTime;
                if( shakeCounter < 1.0f )
                {
                    iTween.ShakePosition( shake.gameObject, new Vector3( 0.4f, 0.4f, 0 ), 1.0f );
                    if( willVibrate )
                        Handheld.Vibrate();
                    // Only the shake object's x jitter reaches the camera, its y is ignored.
                    transform.position = new Vector3( cameraTarget.transform.position.x + shake.position.x, cameraTarget.transform.position.y, cameraTarget.transform.position.z ) + offset;
                }
                else
                {
                    shakeCounter = 0;
                    shook = true;
                }
            }

            transform.position = new Vector3( cameraTarget.transform.position.x + shake.position.x, cameraTarget.transform.position.y, cameraTarget.transform.position.z ) + offset;

        }

        if( DragShotMoverTilt.marbleState == 3 && DragShotMoverTilt.deathType == 1 )
        {
            if( !shook )
            {
                shakeCounter += Time.deltaTime;
                if( shakeCounter < 0.5f )
                {
                    iTween.ShakePosition( shake.gameObject, new Vector3( 0.7f, 0.7f, 0 ), 0.5f );
                    if( willVibrate )
                        Handheld.Vibrate();
                }
                else
                {
                    shakeCounter = 0;
                    shook = true;
                }

                // Once the shake ends this assignment stops, so the camera stays where it was for
                // the rest of state 3.
                transform.position = new Vector3( cameraTarget.transform.position.x + shake.position.x, cameraTarget.transform.position.y, cameraTarget.transform.position.z ) + offset;
            }

        }
    }
}
