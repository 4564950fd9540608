/*
 * Measures frame rate for a timed run. Update counts frames, and fps refreshes the FPS label every
 * half second by doubling the frames counted in that window. timer counts BanchMarkTime down once
 * a second. When the countdown ends, both loops stop and the labels show total frames and their
 * whole-number average per second over TotalTime.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class BanchMark : MonoBehaviour {

    public bool IsFpsOnly;
    public Text Fps;
    public Text Timer;
    public int BanchMarkTime;
    int TotalTime;
    int fpsCounter;
    int TotalFrames;

	// Use this for initialization
	void Start () {
        TotalTime = BanchMarkTime;
        StartCoroutine(fps());
        if (!IsFpsOnly) {
            StartCoroutine(timer());
        } else {
            Timer.gameObject.SetActive(false);
        }
    }

    void Update() {
        fpsCounter++;
        TotalFrames++;
    }

    IEnumerator fps() {
        while (BanchMarkTime > 0) {
            fpsCounter = 0;
            yield return new WaitForSeconds(0.5f);
            Fps.text = "Fps: " + (fpsCounter / .5f).ToString();
        }

    }

    IEnumerator timer() {
        while (BanchMarkTime > 0) {
            BanchMarkTime--;
            Timer.text = "Time left: " + BanchMarkTime.ToString();
            yield return new WaitForSeconds(1f);
        }
        Fps.text = "Points: " + TotalFrames.ToString();
        Timer.text = "Average Fps: " + (TotalFrames / TotalTime).ToString();
    }
}
