/*
 * Turns drawn swipes into sound. A left click spawns a Swipe at the cursor, P starts playback and
 * R destroys every swipe. While running, Update steps through the current swipe's control points,
 * one per note length. Height maps to pitch and horizontal position to a crossfade between two
 * AudioSources, and after the last point playback moves to the next swipe, wrapping around.
 */
using UnityEngine;
using System.Collections.Generic;

public class PiirtoTest : MonoBehaviour 
{
	public GameObject Swipe;
	public List<GameObject> Swipes;

	public AudioSource Sound1, Sound2;

	double oldtime;
	Vector3[] controlpoints;
	int playIndex;
	int swipeindex;

	public double oneNote;

	bool running;
	// Use this for initialization
	void Start () 
	{
		oldtime = AudioSettings.dspTime;
	}
	
	void NewSwipe()
	{
		Plane plane = new Plane(Camera.main.transform.forward * -1, transform.position);
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		float distance;
		if (plane.Raycast (ray, out distance))
			transform.position = ray.GetPoint (distance);


		GameObject s = Instantiate(Swipe,transform.position,transform.rotation)as GameObject;
		Swipes.Add(s);
	}


	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.R))
			Clear();

		if (Swipes.Count==0)
		{
			Sound1.Stop();
			Sound2.Stop();
			running = false;
		}
		if (controlpoints!=null)
			Debug.Log(controlpoints.Length);
		if (Input.GetMouseButtonDown(0))
		{
			NewSwipe();
		}
		if (Swipes.Count>0&&Input.GetKeyDown(KeyCode.P))
		{
			running = true;
		}
		if (!running)
		{
			// Keeping oldtime at the current DSP time while stopped makes the first step after P
			// fire at once.
			oldtime = AudioSettings.dspTime;
			return;
		}
		if (Swipes.Count>0)
		controlpoints = Swipes[swipeindex].GetComponent<Swipe>().controlpoints.ToArray();
		if (Swipes.Count>0&&controlpoints!=null)
		if (AudioSettings.dspTime + oneNote > oldtime&&controlpoints.Length>0)
		{
			if (!Sound1.isPlaying)
			{
				Sound1.Play();
				Sound2.Play();
			}

			// For example, y = 0 gives (5/10)*12 = 6 semitones and pitch 2^(6/12) ≈ 1.41, while y
			// = -5 gives pitch 1.
			Sound1.pitch = Transpose((int)((((controlpoints[playIndex%controlpoints.Length].y+5)/10)*12)));
			Sound2.pitch = Transpose((int)((((controlpoints[playIndex%controlpoints.Length].y+5)/10)*12)));

			// For example, x = -9 gives Sound1 volume 1 and Sound2 volume 0, and x = 10 gives the
			// reverse.
			Sound1.volume = 1 - (((controlpoints[playIndex%controlpoints.Length].x+9)/19));
			Sound2.volume = (((controlpoints[playIndex%controlpoints.Length].x+9)/19));
			transform.position = controlpoints[playIndex%controlpoints.Length];
			oldtime = oldtime + oneNote;
			playIndex++;
		}
		if (Swipes.Count>0&&controlpoints.Length>0&&controlpoints.Length-playIndex<1)
		{
			swipeindex = swipeindex+1;
			if (swipeindex>=Swipes.Count) 
				swipeindex = 0;
			playIndex = 0;
		}
	}

	private float Transpose(int note){
		float value = Mathf.Pow(2,note/12f);
		return value;
	}
	
	private float Transpose(float note){
		float value = Mathf.Pow(2,note/12);
		return value;
	}

	internal void Clear ()
	{
		foreach(GameObject go in Swipes)
		{
			Destroy(go);
		}

		Swipes.Clear();
		playIndex = 0;
		swipeindex = 0;

	}
}
