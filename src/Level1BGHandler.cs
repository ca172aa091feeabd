/*
 * Scrolls this object's texture over time and drifts tagged cloud objects along z. Each cloud is
 * recycled to the far side with a new random size and position once it passes a limit.
 */
using UnityEngine;

public class Level1BGHandler : MonoBehaviour {

	private GameObject[] clouds;

	public float scrollSpeed = -0.01f;
	public float cloudScroll = 0.45f;

	// Use this for initialization
	void Start () {
	
		clouds = GameObject.FindGameObjectsWithTag("Clouds");
		float tempScale;
		foreach(GameObject obj in clouds){
			tempScale = Random.value * 3;
			obj.transform.position = new Vector3(Random.Range(30, -300), Random.Range(-5, -210), Random.Range(-80, 200));
			obj.transform.localScale = new Vector3(tempScale, Random.value * 3, tempScale * 2);
		}

	}
	
	// Update is called once per frame
	void Update () {
	
		// The offset grows with total game time. At -0.01, after 100 seconds the offset is -1.
		float offset = Time.time * scrollSpeed;

		//Texture is scrolled on the y-axis
		if(renderer)
		{
			renderer.material.mainTextureOffset = new Vector2(0f, offset);
		}

		float tempRandScale;
		foreach(GameObject obj in clouds){
			// The cloud moves a fixed 0.45 units per frame, so its speed depends on the frame
			// rate.
			obj.transform.position = obj.transform.position + new Vector3(0f, 0, cloudScroll);
			if(obj.transform.position.z > 250){
				// This uses the integer overload with an exclusive maximum, so it returns 1 or 2.
				tempRandScale = Random.Range(1, 3);
				obj.transform.position = new Vector3(Random.Range(30, -300), Random.Range(-5, -210), -100);
				obj.transform.localScale = new Vector3(tempRandScale, Random.value * 2, tempRandScale * 1.5f);
			}
		}

	}
}
