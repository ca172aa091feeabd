using UnityEngine;

public class HooverSuckTrigger : MonoBehaviour {
	
	
	//Position of the hoover
	public Transform hooverPosition;
	//base forece vector for hover motion
	private Vector3 forceVector;

	public AudioClip hoover;
	
	// Use this for initialization
	void Start () {
	}

	
	/// <summary>
	/// Pulls the player horizontally toward the hoover; Y is copied from the player so there is no
	/// vertical pull.
	/// </summary>
	void OnTriggerStay(Collider collider){
		if(collider.gameObject.tag == "Player"){
			forceVector = new Vector3(hooverPosition.transform.position.x, collider.transform.position.y, hooverPosition.transform.position.z) - collider.transform.position;
			forceVector.Normalize();
			// Constant 200 regardless of distance, applied each physics step inside the trigger.
			collider.rigidbody.AddForce(forceVector * 200, ForceMode.Force);
		}
	}
}
