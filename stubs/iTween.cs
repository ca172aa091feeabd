// Small working replacement for the iTween plug-in: only ShakePosition, which CameraTargetActual
// calls. As the plug-in does, it runs as a component on the target.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 origin;
    Vector3 amount;
    float endTime;
    bool shaking;

    // The target jitters within plus or minus the amount around where it stood, until the time has
    // passed since the latest call, then stands there again.
    public static void ShakePosition( GameObject target, Vector3 amount, float time )
    {
        iTween shake = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        if( !shake.shaking )
        {
            shake.origin = target.transform.position;
            shake.shaking = true;
        }
        shake.amount = amount;
        shake.endTime = Time.time + time;
    }

    void Update()
    {
        if( !shaking )
            return;
        if( Time.time < endTime )
        {
            transform.position = origin + new Vector3( ( Random.value * 2 - 1 ) * amount.x, ( Random.value * 2 - 1 ) * amount.y, ( Random.value * 2 - 1 ) * amount.z );
        }
        else
        {
            transform.position = origin;
            shaking = false;
        }
    }
}
