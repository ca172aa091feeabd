/*
 * Spawns a group of birds at this object's position and, after a start delay, repeatedly flies
 * each one left along x, holds it past flyDistance, snaps it back home and plays a call there.
 * Start creates the birds hidden, and Update activates them and drives the whole cycle. The pause
 * timer timer2 and the call flag hasCalled are single fields shared by every bird, so all birds
 * fly, wait and return together.
 */
using UnityEngine;

public class EvilBirdMover : MonoBehaviour {

    GameObject[] birds;
    public GameObject birdPrefab;

    public int numBirds = 2;
    public float timeOffsetGeneral = 0.0f;
    public float birdSpeed = 4.0f;
    public float flyDistance;

    public AudioClip birdCall;

    bool hasCalled;

    float timer;
    float timer2;

    void Start()
    {
        birds = new GameObject[numBirds];
        for (int i = 0; i < numBirds; i++)
        {
            // Each bird starts at the spawner, turned 90 degrees about Y, and stays hidden until
            // Update switches it on.
            birds[i] = Instantiate(birdPrefab, this.transform.position, Quaternion.Euler(0, 90, 0)) as GameObject;
            birds[i].active = false;
        }
    }


    void Update()
    {

        timer += Time.deltaTime;
        for (int i = 0; i < numBirds; i++)
        {
            if (timer > timeOffsetGeneral)
            {
                birds[i].active = true;

                // Unity's Vector3 equality allows a tiny tolerance, so this matches the frame
                // after a bird snaps home. It also matches on the first active frame, because
                // birds spawn there. hasCalled limits the call to one play per visit.
                if (birds[i].transform.position == this.transform.position)
                {
                    if (!hasCalled)
                    {
                        audio.clip = birdCall;
                        audio.loop = false;
                        audio.volume = SoundPlayerCrash.sfxVolume;
                        audio.Play();
                        hasCalled = true;
                    }
                }
                else
                {
                    hasCalled = false;
                }

                // fly if waiting
                if (timer2 < 0.1)
                {

                    // More than 14 units left of the spawner, the bird switches to the fast
                    // animation and doubles the Lerp rate.
                    if (birds[i].transform.position.x < this.transform.position.x - 14.0f)
                    {

                        // fly fast
                        birds[i].animation.CrossFade("flyfast");

                        // Lerp covers a set share of the remaining gap to x − 40 each frame. With
                        // birdSpeed 4 and a 0.02 s frame the share is 0.16 here (0.08 in the slow
                        // branch), so the bird eases in toward that point.
                        birds[i].transform.position = Vector3.Lerp(birds[i].transform.position, this.transform.position + new Vector3(-40, 0, 0), Time.deltaTime * (birdSpeed * 2));

                    }
                    else
                    {
                        // fly
                        birds[i].animation.CrossFade("fly");

                        birds[i].transform.position = Vector3.Lerp(birds[i].transform.position, this.transform.position + new Vector3(-40, 0, 0), Time.deltaTime * birdSpeed);
                    }
                }

                else
                {
                    // While paused, timer2 runs up to 2 seconds and then returns to zero, which
                    // lets the bird fly again.
                    timer2 += Time.deltaTime;
                    if (timer2 > 2.0f)
                    {
                        timer2 = 0.0f;
                    }

                }

                // reset position
                if (birds[i].transform.position.x < this.transform.position.x - (flyDistance))
                {
                    // The bird only approaches x − 40, so this reset fires only when flyDistance
                    // is under 40. While the bird is held just past the limit, timer2 grows here
                    // and also in the pause branch, so it climbs about twice as fast.
                    birds[i].transform.position = new Vector3(this.transform.position.x - (flyDistance + 0.1f), birds[i].transform.position.y, birds[i].transform.position.z);
                    timer2 += Time.deltaTime;


                    // go back to start
                    if (timer2 > 0.5f && timer2 < 2f)
                    {
                        // Once the wait is between 0.5 and 2 seconds, the bird jumps home, where
                        // the call plays and the bird waits until timer2 wraps.
                        birds[i].transform.position = this.transform.position;
                    }
                }
            }




        }

    }
}
