using UnityEngine;

public class StopCameraOrbit : MonoBehaviour
{
    /// <summary>
    /// Static, so all instances share it; any exit clears it even if another contact remains.
    /// </summary>
    public static bool cameraStop;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnCollisionStay( Collision collision )
    {
        cameraStop = true;
    }

    void OnCollisionExit( Collision collision )
    {
        cameraStop = false;
    }
}
