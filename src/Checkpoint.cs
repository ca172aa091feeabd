/*
 * On a Player-tagged trigger entry, stores this checkpoint's spawn in the shared static newSpawn,
 * optionally sends touchMessage and records the halfway time.
 */
using UnityEngine;
 
public class Checkpoint : MonoBehaviour
 {
	public static Transform newSpawn;
	public Transform spawn;
	public string touchMessage;
	public bool isHalfway;
 
 
	void Start()
	 {
        
	 }
 
	void OnTriggerEnter(Collider collider)
	 {
	MessageHandlerGUI mhg = GetComponent<MessageHandlerGUI>();
		if(collider.gameObject.tag == "Player")
		 {
		newSpawn = spawn;
			if(touchMessage.Length > 0)
			 {
			mhg.SendMessage(touchMessage, false);
			 }
			if(isHalfway == true)
			 {
			MessageHandlerGUI.halfwayTime = MessageHandlerGUI.forwardTime;
			 }
		// Deactivating the object stops it from triggering again.
		gameObject.active = false;
		 }
	 }
 }
