/*
 * Raises the static spawnNotSafe flag while this trigger overlaps a collider tagged Floobs;
 * safeSpawnTest is not used here.
 */
using UnityEngine;

public class TestSpawn : MonoBehaviour
{

    public static bool safeSpawnTest;
    public static bool spawnNotSafe;

    // Use this for initialization
    void Start()
    {

    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "Floobs")
        {
            spawnNotSafe = true;
        }

    }

    /// <summary>
    /// Any single exit clears the flag, even if another Floobs collider still overlaps.
    /// </summary>
    void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.tag == "Floobs")
        {
            spawnNotSafe = false;
        }


    }




}
