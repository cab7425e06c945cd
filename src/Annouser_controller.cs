/*
 * Holds announcer clips set in the inspector and plays them through this object's AudioSource with
 * PlayOneShot, so a new clip layers over any clip still playing.
 */
using UnityEngine;
using System.Collections.Generic;

public class Annouser_controller : MonoBehaviour {

    public AudioClip pelin_alku;

    public AudioClip kierros1_ohje;

    public AudioClip esitys;

    public AudioClip aanestysOhje;

    public List<AudioClip> Compliments;

    public AudioClip timeStarts;

    public List<AudioClip> HurrySounds;
	// Use this for initialization
	void Start () {
        
	}
    public void HurryUp()
    {
        // An empty list plays nothing, and Random.Range's int maximum is exclusive, so the index
        // stays in range.
        if (HurrySounds.Count > 0)
        {
            Play(HurrySounds[Random.Range(0, HurrySounds.Count)]);
        }
    }
    public void RandomCompliment()
    {
        if (Compliments.Count > 0)
        {
            Play(Compliments[Random.Range(0, Compliments.Count)]);
        }
    }
    public void Play(AudioClip soitetaan){
        GetComponent<AudioSource>().PlayOneShot(soitetaan);
    }
}
