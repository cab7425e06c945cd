/*
 * Counts down from a set duration each frame. It fills TimeBar with the remaining fraction, prints
 * whole seconds, shows TextRunning in the last ten seconds and TextTimeUp when time runs out.
 * setTimer stores the duration, and StartTimer hides both texts and restarts the count.
 */
using UnityEngine;

using UnityEngine.UI;

public class Timer : MonoBehaviour
{

    float timerTime;
    float timeLeft;
	public Image TimeBar;
	public Text TextRunning;
	public Text TextTimeUp;
    public Text timeLeftText;

    public bool running = false;

	void Start () {
	    if(TextRunning!=null) TextRunning.enabled = false;
	    if(TextTimeUp!=null)  TextTimeUp.enabled = false;
        // Counting begins at Start; if setTimer has not run, timerTime is 0 and the first Update
        // ends the run.
        timeLeft = timerTime;

        running = true;
	}

    public void setTimer(float time)
    {
        timerTime = time;
        timeLeft = timerTime;
    }

    public void StartTimer()
    {
		if (TextTimeUp!=null) TextTimeUp.enabled = false;
		if (TextRunning!=null) TextRunning.enabled = false;
        timeLeft = timerTime;
        running = true;
    }

	void Update () {

        if (running) {
            timeLeft -= Time.deltaTime;
            // Bar and text changes need all three UI references set; the countdown runs either
            // way.
            if (TimeBar != null && TextRunning != null && TextTimeUp != null ) {
                changeTime ();
                if (timeLeft < 10 && timeLeft > 0) {
                    TextRunning.enabled = true;
                }
                if (timeLeft < 0) {
                    TextRunning.enabled = false;
                    TextTimeUp.enabled = true;
                    running = false;
                }
            }


            if (timeLeftText != null) {
                // The cast truncates, e.g. 9.7 seconds shows 9.
                timeLeftText.text = string.Empty + (int)timeLeft;
            }
        }
        // This also stops the timer when the UI branch was skipped.
        if (timeLeft <= 0)
            running = false;
	}

    public void changeTime()
    {
		TimeBar.fillAmount = timeLeft / timerTime;
    }

    internal void Stop()
    {
        // The next Update takes timeLeft below zero and ends the run like a normal timeout.
        timeLeft = 0;
    }

    internal float TimeLeft()
    {
        return timeLeft;
    }
}
