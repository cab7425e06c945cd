/*
 * Animates a score counting up from zero to a target. AddScores starts a looping rolling sound,
 * FixedUpdate advances the count while growing the font size and pitch, and Update, once the count
 * reaches the target, plays the pulse animation and a one-shot end sound. isIdle reports when both
 * have finished.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreScroller : MonoBehaviour
{

	public Text text;
	public int endScore;
	public int currentScore;
	public int RandomSoundIndex;

	public bool running;

	public AudioClip rollingSound;
	public AudioClip endSound;

	public AudioSource audio;

	public PulseAnimation animation;

	public void Awake ()
	{
		currentScore = 0;
		endScore = 0;
	}


	public void AddScores (int score)
	{
		currentScore = 0;
		endScore = score;
		text.fontSize = 24;
		audio.clip = rollingSound;
		audio.pitch = 1f;
		audio.loop = true;
		audio.Play ();
		running = true;
	}

	// Use this for initialization
	void Start ()
	{
		text = transform.GetChild (0).gameObject.GetComponent<Text> ();
		animation = GetComponent<PulseAnimation> ();
		audio = GetComponent<AudioSource> ();
	}
	

	void FixedUpdate ()
	{

		if (endScore == 0) {
			currentScore = 0;
			return;
		}
		if (currentScore < endScore) {
			float progress = (float)currentScore;
			float scale = (float)endScore;
			// The step is 1 plus one percent of the target, e.g. endScore 500 gives steps of 6, so
			// about 84 ticks; any overshoot is clamped below.
			currentScore = currentScore + 1 + (endScore / 100);
			text.fontSize = 24 + (int)(20f * (progress / scale));
			audio.pitch = 1f + 1.5f * (progress / scale);
			running = true;
		}
		if (currentScore >= endScore)
			currentScore = endScore;
	}

	public void Update ()
	{
		if (currentScore == endScore && running) {
			animation.PlayAnimation ();
			// The end pitch falls as the score grows: endScore 500 gives 0.4 * (0.5 + 1 + 1) =
			// 1.0, and small scores are capped at 2.
			float pitch = 0.4f * (0.5f + ((500f / (float)endScore) + 1));
			if (pitch > 2)
				pitch = 2;
			audio.pitch = pitch;
			audio.clip = endSound;
			audio.loop = false;
			audio.Play ();
			running = false;
		}
		text.text = "+" + currentScore;
	}

	/// <summary>
	/// True once the roll and the end sound have finished.
	/// </summary>
	public bool isIdle ()
	{
		return currentScore == endScore && !running && !audio.isPlaying;
	}
}
