using UnityEngine;

public class PlaybackEnineTest : MonoBehaviour {

	public GameObject musicManager;
	public PlaybackEngine playback;
	// Use this for initialization
	void Start () {
		// Loads a random sample song, plays it at once and logs its first track's matrix.
		playback = musicManager.GetComponent<PlaybackEngine>();
		playback.LoadSong(SongCreator.RandomSampleSong());
		playback.Play();
		Debug.Log(SongCreator.MakeSongTrackMatrix( playback.getFirstSongtrack() ));

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
