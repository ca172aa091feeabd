using UnityEngine;

/// <summary>
/// Starts two hammers at once and the other two after a 4 s offset.
/// </summary>
public class HammerControl : MonoBehaviour {
	
	public GameObject hammer1;
	public GameObject hammer2;
	public GameObject hammer3;
	public GameObject hammer4;
	public AudioClip hammer;
	private float timer;
	
	// Use this for initialization
	void Start () {
	
		hammer1.animation.Play("Hammer");
		hammer2.animation.Play("Hammer");
	}
	
	// Update is called once per frame
	void Update () {
	
		timer += Time.deltaTime;
		// Timer never resets, so after 4 s Play is called every frame, restarting the clip if it
		// does not ignore repeats.
		if(timer >= 4f){
			hammer3.animation.Play("Hammer");
			hammer4.animation.Play("Hammer");
		}
	}
}
