/*
 * An asset that holds one instrument's sound and plays it. Each play call looks up the
 * ObjectPoolManager by its tag, takes the next pooled object made from audioPlay, and hands the
 * clip and note to that object's AudioPlayObject. Both PlayNote overloads skip inactive notes, but
 * PlayDelayed plays whether or not the note is active.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Instrument", menuName = "Instrument")]
public class Instrument : ScriptableObject{
    public string instrumentName;
	public InstrumentType type;
	public enum InstrumentType{
		Percussion, Melodic
	}
	public Instruments ID;
	public int id;
	public AudioClip sound; //Tässä oleva ääni äänentoisto prefabiin, jossa äänilähde ja sen kontrollerit
	public GameObject audioPlay;
	private ObjectPoolManager myPool;
    public void PlayNote(Note note) {
        CheckMyPool();
		if (!note.isActive ()) {
			return;
		}
        // Both branches take a pooled object and call Play the same way, so type does not change
        // what is played here.
        if (type == InstrumentType.Melodic){
            GameObject nextGameObject = (GameObject)myPool.GetNext(audioPlay);
            AudioPlayObject controller = nextGameObject.GetComponent<AudioPlayObject>();
            controller.Play(sound,note);
            
        } else {
            GameObject nextGameObject = (GameObject)myPool.GetNext(audioPlay);
            AudioPlayObject controller = nextGameObject.GetComponent<AudioPlayObject>();
            controller.Play(sound,note);
        }
    }

	internal void PlayDelayed(Note note, float delay){
		CheckMyPool ();
		GameObject nextGameObject = (GameObject)myPool.GetNext(audioPlay);
		AudioPlayObject controller = nextGameObject.GetComponent<AudioPlayObject>();
		controller.PlayDelayed(sound, note, delay);
	}
		
	/// <summary>
	/// Passes time on to the three-argument AudioPlayObject.Play.
	/// </summary>
	public void PlayNote(Note note, double time) {
        CheckMyPool();
		if (!note.isActive ()) {
			return;
		}
		if (myPool == null) {
			Debug.Log ("ERROR ei oo objectPoolia");
			return;
		}
		GameObject nextGameObject = (GameObject)myPool.GetNext(audioPlay);
        AudioPlayObject controller = nextGameObject.GetComponent<AudioPlayObject>();
        controller.Play(sound, note, time);
    }
	/// <summary>
	/// Finds the pool by tag on every call, so each play uses the tagged object currently in the
	/// scene.
	/// </summary>
	private void CheckMyPool() {
		myPool = GameObject.FindWithTag("ObjectPoolManager").GetComponent<ObjectPoolManager>();
	}
}
