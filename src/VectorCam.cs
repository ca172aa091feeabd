using UnityEngine;

public class VectorCam : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // Hands this object's camera to Vectrosity for line drawing, clearing depth only.
        Vector.SetCamera(camera, CameraClearFlags.Depth, false);
    }
	
    // Update is called once per frame
    void Update () {
	
    }
}
