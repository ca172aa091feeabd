/*
 * Stores a random waypoint number in the static targetDizzyWaypoint at start and on each trigger
 * entry, logging each pick.
 */
using UnityEngine;
using System.Collections;
 
public class DizzyWaypoint : MonoBehaviour
 {
        public static int targetDizzyWaypoint;
 
 
        void Start ()
         {
        // Random.value is 0 to 1 inclusive, which gives 1 to 4, or 0 when it returns exactly 0.
        targetDizzyWaypoint = Mathf.CeilToInt(Random.value*4);
        Debug.Log(targetDizzyWaypoint);
         }
 
 
        void Update ()
         {
 
         }
 
        void OnTriggerEnter ()
         {
        targetDizzyWaypoint = Mathf.CeilToInt(Random.value*4);
        Debug.Log(targetDizzyWaypoint);
         }
 
        IEnumerator DizzyTimer()
         {
        float randomTime = Random.value*10;
        Debug.Log(randomTime);
        yield return new WaitForSeconds(randomTime);
         }
 }
