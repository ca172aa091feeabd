/*
 * Fires groups of piston "Fire" animations at random intervals. Start fires all twelve pistons
 * once and sets the first delay. Update then adds frame time to the timer. When the delay is
 * reached, it picks one of four row methods, plays the shared piston sound, draws a new delay and
 * resets the timer. Rows two and three each choose one of three piston triples.
 */
using UnityEngine;

public class CylinderBlocker : MonoBehaviour {
	
	//List of pistons
	public GameObject cyl1;
	public GameObject cyl2;
	public GameObject cyl3;
	public GameObject cyl4;
	public GameObject cyl5;
	public GameObject cyl6;
	public GameObject cyl7;
	public GameObject cyl8;
	public GameObject cyl9;
	public GameObject cyl10;
	public GameObject cyl11;
	public GameObject cyl12;
	
	//time to fire the pistons
	private float timeToFire;
	
	//timer for pistons
	private float timer;

	//Force row that pistons will push in
	private int rowToChoose;

	//combination of pistons to shoot
	private int cylCombination;

	public GameObject pistonSoundArea;
	
	// Use this for initialization
	void Start () {

		// The delay is a random count of 120 to 190 frames, multiplied by the delta time of the
		// frame Start runs in. At a 0.02 s frame, that gives 2.4 to 3.8 seconds.
		timeToFire = ((Random.value * 70) + 120) * Time.deltaTime;
		// Random.value can be exactly 0, which rounds up to 0. That matches no case in Update's
		// switch, so that cycle fires no piston.
		rowToChoose = Mathf.CeilToInt(Random.value * 4);
		cylCombination = Mathf.CeilToInt(Random.value * 3);
		
		cyl1.animation.Play ("Fire");
		cyl2.animation.Play ("Fire");
		cyl3.animation.Play ("Fire");
		cyl4.animation.Play ("Fire");
		cyl5.animation.Play ("Fire");
		cyl6.animation.Play ("Fire");
		cyl7.animation.Play ("Fire");
		cyl8.animation.Play ("Fire");
		cyl9.animation.Play ("Fire");
		cyl10.animation.Play ("Fire");
		cyl11.animation.Play ("Fire");
		cyl12.animation.Play ("Fire");
	}
	
	// Update is called once per frame
	void Update () {

		
		timer += Time.deltaTime;
		
		if(timer >= timeToFire){
			rowToChoose = Mathf.CeilToInt(Random.value * 4);
			switch(rowToChoose){
			case 1:
				DoRow1 ();
				break;
			case 2:
				DoRow2 ();
				break;
			case 3:
				DoRow3 ();
				break;
			case 4:
				DoRow4 ();
				break;
			}
			// Later delays span 170 to 220 frames, which is 3.4 to 4.4 seconds at a 0.02 s frame.
			// The sound and the timer reset happen even when no row matched.
			timeToFire = ((Random.value * 50) + 170) * Time.deltaTime;
			pistonSoundArea.audio.Play();
			timer = 0;
		}
	}

	//Row funcitons depending on rowToChoose
	private void DoRow1 ()
	{
		cyl1.animation.Play ("Fire");
		cyl2.animation.Play ("Fire");
		cyl3.animation.Play ("Fire");
	}
	
	private void DoRow2 ()
	{
		// Each of the three triples shares the middle piston cyl5. Only one branch can match,
		// because the value is fixed before the checks.
		cylCombination = Mathf.CeilToInt(Random.value * 3);
		if (cylCombination == 1) {
			cyl4.animation.Play ("Fire");
			cyl5.animation.Play ("Fire");
			cyl6.animation.Play ("Fire");
		}
		if (cylCombination == 2) {
			cyl3.animation.Play ("Fire");
			cyl5.animation.Play ("Fire");
			cyl7.animation.Play ("Fire");
		}
		if (cylCombination == 3) {
			cyl1.animation.Play ("Fire");
			cyl5.animation.Play ("Fire");
			cyl9.animation.Play ("Fire");
		}
	}
	
	private void DoRow3 ()
	{
		// As in DoRow2, every triple here includes cyl8.
		cylCombination = Mathf.CeilToInt(Random.value * 3);
		if (cylCombination == 1) {
			cyl7.animation.Play ("Fire");
			cyl8.animation.Play ("Fire");
			cyl9.animation.Play ("Fire");
		}
		if (cylCombination == 2) {
			cyl6.animation.Play ("Fire");
			cyl8.animation.Play ("Fire");
			cyl10.animation.Play ("Fire");
		}
		if (cylCombination == 3) {
			cyl4.animation.Play ("Fire");
			cyl8.animation.Play ("Fire");
			cyl12.animation.Play ("Fire");
		}
	}
	
	private void DoRow4 ()
	{
		cyl10.animation.Play ("Fire");
		cyl11.animation.Play ("Fire");
		cyl12.animation.Play ("Fire");
	}
}
