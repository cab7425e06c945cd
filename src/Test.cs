/*
 * Test harness for song playback. Start loads an empty song built from a random instrument set and
 * hands itself to the TracksTenoriUI. Keys then drive it: S advances the track that getVisibleSong
 * returns, P and A start playback, D rebuilds the song by converting it to an array and parsing it
 * back, and R loads a fresh empty song.
 */
using UnityEngine;

public class Test : MonoBehaviour {

	public GameObject MusicManager;
	public PlaybackEngine playback;
	public GameObject TracksUI;
	Song currentSong;
	TracksTenoriUI TenoriUI;
    int songtrackIndex = 0;

	// Use this for initialization
	void Start () {
		playback = MusicManager.GetComponent<PlaybackEngine>();
		Instruments [] instruments = new Instruments[] {Instruments.BassKick,Instruments.beatboxSnare,Instruments.beatboxHihat,Instruments.beatboxEmu, Instruments.BeatBoxTou, Instruments.beatboxAa, Instruments.beatboxPau};
		currentSong = SongCreator.EmptySong(GameObject.FindGameObjectWithTag("InstrumentHelper").GetComponent<InstrumentHelper>().getRandomSet(),16,Notes.A,0);
		playback.LoadSong(currentSong);

		TenoriUI = TracksUI.GetComponent<TracksTenoriUI>();
		TenoriUI.InitTest(this);
	}
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.S))
		{
			++songtrackIndex;
		}
		if (Input.GetKeyDown(KeyCode.P))
		{
			playback.Play(4);
		}
		if (Input.GetKeyDown(KeyCode.A))
		{
			playback.Play();
		}
		if (Input.GetKeyDown(KeyCode.D))
		{
            currentSong = SongCreator.ParseSong(SongCreator.MakeSongArray(currentSong));
			playback.LoadSong(currentSong);
		}
		if (Input.GetKeyDown(KeyCode.R))
		{
			currentSong = SongCreator.EmptySong(GameObject.FindGameObjectWithTag("InstrumentHelper").GetComponent<InstrumentHelper>().getRandomSet(),16,Notes.A,0);
			playback.LoadSong(currentSong);
		}
	}

	internal SongTrack getVisibleSong ()
	{
        // The index only grows, so the modulo wraps it; for example, with 3 tracks, index 4 shows
        // track 1.
        return currentSong.songtracks[songtrackIndex%currentSong.songtracks.Count];
	}
}
