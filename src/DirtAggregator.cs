using UnityEngine;

/// <summary>
/// A dirt patch: the player passing through picks up dirt, which the next landing adds to the
/// marble's dirt level.
/// </summary>
public class DirtAggregator : MonoBehaviour
{
    public static bool dirtChanged;
    public static float tempDirt;
    public static float dirtLevel;

    public float dirtAmount = 1.0f;

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "Player")
        {
            tempDirt += dirtAmount;
            dirtChanged = true;
        }
    }
}
