/*
 * Steps the current Song on the audio DSP clock. In each Update while running, it plays every
 * active note at the current step across all tracks of all song tracks, scheduling each at one
 * step past the last scheduled time, and pulses the buttons showing those notes. The step counter
 * wraps per track by array length. In loop mode each completed pass over the first track's length
 * uses up one loop, and playback stops when none remain. Play, Play(loops) and Stop are the UI
 * entry points; the song is swapped with LoadSong, assignSong or addSongTrack.
 */
using UnityEngine;

public class PlaybackEngine : MonoBehaviour {
    private bool running;
    private bool loopMode;
    private double nextEventTime;
    private double nextTinyEventTime;

    private Song currentSong;
    private double oneNote;

    public double BPM;
    private int barIndex;
    private int fourthBeatIndex;
    private int eightBeatIndex;
    private int maxLoops;
    private int loopsRemaining;

    public bool tempoClick;

    public TempoMarker barMarker;
    public TempoMarker tempoMarker;
    public GameObject triggerCube;
    public bool createSampleSong;

    private int noteIndex;
    private double oldTime;

    private void Awake() {
        
    }

	// Use this for initialization
	private void Start () {
        if (createSampleSong)
        {
            currentSong = SongCreator.SampleSong();
        }
        
        // One step is half a beat: at a BPM of 120, (60 / 120) / 2 = 0.25 seconds.
        oneNote = (60 / BPM) / 2;
        // The first step falls one step after the current DSP time; oldTime holds the time of the
        // last scheduled step.
        nextEventTime = AudioSettings.dspTime + oneNote;
        oldTime = nextEventTime;
        nextTinyEventTime = nextEventTime;
    }
	
	// Update is called once per frame
	private void Update () {

        double currentTime = AudioSettings.dspTime;
        if (running == false || currentSong == null)
        {
            // While idle, oldTime is kept pinned to now, so Play(loops), which does not reset it,
            // starts from the present time.
            oldTime = currentTime;
            return;
        }

        // At most one step is scheduled per frame, once the next step is within one step of now.
        // For example, with oldTime 10.0 and a 0.25 step, it fires once dspTime passes 9.75 and
        // targets 10.25.
        if (currentTime+oneNote > oldTime)
        {
            for (int i = 0; i < currentSong.songtracks.Count; i++)
            {
                for (int j = 0; j < currentSong.songtracks[i].tracks.Count; j++)
                {
                    Instrument instrument = currentSong.songtracks[i].tracks[j].instrument;
                    double time = oldTime + oneNote;
                    // Taking the step modulo each track's own length lets tracks of different
                    // lengths loop independently.
                    Note n = currentSong.songtracks[i].tracks[j].notes[noteIndex % currentSong.songtracks[i].tracks[j].notes.Length];
                    if (n.isActive())
                    {
                        instrument.PlayNote(n,time);
                    }

                    //NOTE: Might be really slow if used with GameObject.Find.... 
                    GameObject[] buttons = GameObject.FindGameObjectsWithTag("SequencerButton");

                    foreach (GameObject button in buttons)
                    {
                        if (button.GetComponent<SequencerButton>().note == n)
                        {
                            // Every button bound to this exact Note object pulses, starting after
                            // a delay of two steps.
                            button.GetComponent<SequencerButton>().GetComponent<PulseAnimation>().PlayAnimation((float)oneNote * 2);
                        }
                    }

                }

            }
            noteIndex++;
            // A pass ends when noteIndex is a multiple of the first track's length. With 16 steps
            // and Play(2), loopsRemaining drops to 1 at step 16 and to 0 at step 32, which stops
            // playback.
            if(loopMode && noteIndex % currentSong.songtrackLength()==0){
                loopsRemaining--; 
                if(loopsRemaining <= 0)
                {
                    running = false;
                }
            }



            // oldTime advances by exactly one step rather than jumping to now, so scheduled times
            // stay on a fixed grid.
            oldTime = oldTime + oneNote;
        }
        
    }

    //what to do when playbutton is pressed
    public void Play()
    {
        running = true;
        oldTime = AudioSettings.dspTime;
        loopMode = false;
        
    }

    //what to do when loop button is pressed
    public void Play(int loops)
    {
        // Loop playback relies on the idle branch of Update having kept oldTime current.
        loopsRemaining = loops;
        loopMode = true;
        running = true;
        
    }

    public void SetLoopMode(bool mode){
        loopMode = mode;
    }

    //what to do when stop button is pressed
    public void Stop()
    {        
        running = false;
        // Stop rewinds to the first step and stops every AudioSource on objects tagged
        // AudioPlayObject.
        noteIndex = 0;
        GameObject[] musicObjects = GameObject.FindGameObjectsWithTag("AudioPlayObject");
        foreach (GameObject musicObject in musicObjects)
        {

            musicObject.GetComponent<AudioSource>().Stop();
        }
    }

    internal SongTrack getFirstSongtrack()
    {
        // This throws if no song is loaded or the song has no song tracks.
        return currentSong.songtracks[0];
    }

    internal void addSongTrack(SongTrack st)
    {
        // A song is created on demand, so tracks can be added before any song is loaded.
        if(currentSong == null)
        {
            currentSong = new Song();
        }
        currentSong.songtracks.Add(st);
    }

    internal void ResetSong()
    {
        currentSong = new Song();
    }


    internal void assignSong(Song song)
    {
        currentSong = song;
    }

    internal bool Running()
    {
        return running;
    }

    

    internal void LoadSong(SongTrack songTrack)
    {
        ResetSong();
        currentSong.AddSongTrack(songTrack);
    }

    internal void LoadSong(Song Song)
    {
        ResetSong();
        currentSong = Song;
    }

    internal bool HasSong(Song song)
    {
        // Reference comparison: this is true only for the same Song instance.
        return currentSong == song;
    }
}
