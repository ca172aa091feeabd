/*
 * Places the camera at camStartPos, then, while its y is above 34.35, moves it down its local y by
 * 0.2 times the share of the starting gap left.
 */
using UnityEngine;

public class MoveIntro : MonoBehaviour
{
    public Transform cam;
    public Transform camStartPos;

    float posDiff;

    void Start()
    {
        cam.position = camStartPos.position;
        cam.rotation = camStartPos.rotation;
        posDiff = cam.position.y - 34.35f;
    }

    void LateUpdate()
    {
        if( cam.position.y > 34.35f )
        {
            cam.Translate( 0, -0.2f * ( ( cam.position.y - 34.35f ) / ( posDiff ) ), 0 );
        }
    }
}
