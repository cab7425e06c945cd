/*
 * Drives the sequencer grid. It creates eight row objects, each with sixteen buttons. Whenever the
 * player's visible SongTrack changes, it clears every button, hides all rows and reattaches row i
 * and its buttons to the Notes of track i. It also routes input: mouse clicks (when a Test player
 * is set) and touch beginnings (when a PlayerScript is set) go to the nearest button within one
 * world unit. Init or InitTest must supply the player whose visible song is shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class TracksTenoriUI : MonoBehaviour {

    public GameObject oneHitUI;
    public GameObject InstrumentTrack;
    public ImagePulser PanicMode;

    private SongTrack songTrack;

    public List<InstrumentTrackUI> tracksUI;

    public float trackMargin;
    public float oneHitMargin;

    public Material oneHitTouched;
    public Material oneHitDefault;
    public PlayerScript Player;
    public Test TestPlayer;

    public bool AlarmMode = false;
	// Use this for initialization
	void Start () {
        tracksUI = new List<InstrumentTrackUI>();
        // Rows are stacked one unit apart from y = -3.5 at x = -9, so the eight rows span -3.5 to
        // 3.5.
        for (int i = 0; i < 8; i++)
        {
            var createdInstrumentTrack = Instantiate(InstrumentTrack);
            createdInstrumentTrack.GetComponent<InstrumentTrackUI>().Init(this);
            createdInstrumentTrack.transform.localPosition = new Vector3(-9, -3.5f + i, 0);
            tracksUI.Add(createdInstrumentTrack.GetComponent<InstrumentTrackUI>());

            createdInstrumentTrack.SetActive(true);
        }
	}
	
	// Update is called once per frame
	void Update () {
        
        // The panic image mirrors AlarmMode every frame.
        PanicMode.gameObject.SetActive(AlarmMode);

        if (TestPlayer != null)
        {
            if (Input.GetMouseButtonDown(0))
            {
                var closestbutton = FindClosestToTouch((Vector2)Input.mousePosition);
                if (closestbutton != null) { closestbutton.GetComponent<SequencerButton>().Touched(); }
            }


            // Reference check: the grid is rebuilt only when the player hands out a different
            // SongTrack object.
            if (TestPlayer.getVisibleSong() != songTrack)
            {
                //kill all ui notes.
                GameObject[] buttons = GameObject.FindGameObjectsWithTag("SequencerButton");

                foreach (GameObject button in buttons)
                {
                    button.GetComponent<SequencerButton>().RemoveNote();
                }
                for (int i = 0; i < tracksUI.Count; i++)
                {
                    tracksUI[i].gameObject.SetActive(false);
                }

                songTrack = TestPlayer.getVisibleSong();
                // Expects at most eight tracks and sixteen notes per track, matching the rows and
                // buttons made in Start; more would index past the lists.
                for (int i = 0; i < songTrack.tracks.Count; i++)
                {
                    tracksUI[i].gameObject.SetActive(true);
                    tracksUI[i].trackUIText.text = songTrack.tracks[i].instrument.instrumentName;
                    for (int j = 0; j < songTrack.tracks[i].notes.Length; j++)
                    {
                        tracksUI[i].NoteUIs[j].gameObject.SetActive(true);
                        tracksUI[i].NoteUIs[j].note = songTrack.tracks[i].notes[j];
                    }
                }
            }
        }

        // The rest needs a PlayerScript set through Init.
        if(Player == null) { return; }

        

        if (Player.getVisibleSong() != songTrack)
        {
            songTrack = Player.getVisibleSong();
            UpdateTracksUI();
        }
        
        
        // Every touch that begins this frame toggles its own nearest button, so several fingers
        // can tap at once.
        for (int i = 0; i < Input.touchCount; ++i)
        {
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {

                var closestbutton = FindClosestToTouch(Input.GetTouch(i).position);
                if (closestbutton != null) { closestbutton.GetComponent<SequencerButton>().Touched(); }
            } 
        }
    }

    GameObject FindClosestToTouch(Vector2 touchPosition)
    {
        var buttons = GameObject.FindGameObjectsWithTag("SequencerButton");
        GameObject closest = null;
        // Starting at 1 means only buttons with a squared distance under 1, that is within one
        // world unit, can be picked; otherwise null is returned.
        float distance = 1;
        Vector3 actualTouchPosition = Camera.main.ScreenToWorldPoint((Vector3)touchPosition);
        for (int i = 0; i < buttons.Length; i++)
        {
            // Only x and y are compared, so depth differences between the touch point and the
            // buttons do not matter.
            Vector2 diff = (Vector2)(actualTouchPosition - buttons[i].transform.position);
            float currDistance = diff.sqrMagnitude;
            if (currDistance < distance)
            {
                distance = currDistance;
                closest = buttons[i];
            }
        }
        return closest;
    }

    private void UpdateTracksUI()
    {
        
        // songTrack has just been set from Player, so a null visible song leaves the grid as it
        // was.
        if(songTrack == null) { return; }
        //kill all ui notes.
        GameObject[] buttons = GameObject.FindGameObjectsWithTag("SequencerButton");

        foreach(GameObject button in buttons)
        {
            // Every button is detached and every row hidden before rows are reattached, so no
            // button keeps a Note from the previous song track.
            button.GetComponent<SequencerButton>().RemoveNote(); 
        }
        for (int i = 0; i < tracksUI.Count; i++)
        {
            tracksUI[i].gameObject.SetActive(false);
        }

        songTrack = Player.getVisibleSong() ;
        for (int i = 0; i < songTrack.tracks.Count; i++)
        {
            tracksUI[i].gameObject.SetActive(true);
            tracksUI[i].trackUIText.text = songTrack.tracks[i].instrument.instrumentName;
            for (int j = 0; j < songTrack.tracks[i].notes.Length; j++)
            {
                tracksUI[i].NoteUIs[j].gameObject.SetActive(true);
                tracksUI[i].NoteUIs[j].note = songTrack.tracks[i].notes[j];                
            }
        }        
    }

    internal void TriggerSequencer(string buttonNumber)
    {
        // For example, "123" gives track 1, generator 2 and button 3; fewer than three characters
        // or a non-digit throws.
        int trackNumber = int.Parse(buttonNumber.Substring(0, 1));
        int generatorNumber = int.Parse(buttonNumber.Substring(1, 1));
        int buttonnumValue = int.Parse(buttonNumber.Substring(2, 1));
    }

    internal void ClearNotesAndUI()
    {

    }

    void ReleasePhysics(GameObject thing)
    {
        // Lets the part fly under physics from an explosion at the world origin; after one second
        // AnimationBackToStart freezes it and moves it back.
        Rigidbody physic = thing.GetComponent<Rigidbody>();
        physic.isKinematic = false;
        physic.AddExplosionForce(700f, Vector3.zero, 6);
        StartCoroutine(thing.GetComponent<AnimationBackToStart>().WaitAndMoveBack(1f));
    }

    internal Note GiveNote()
    {
        return new Note() { octave = 1, note = Notes.A };
    }

    internal void InitTest(Test player)
    {
        TestPlayer = player;
    }

    internal void Init(PlayerScript player)
    {
        Player = player;
    }

    [System.Obsolete("This is old stuff, use PlaybackEngine.Init(Player) instead.")]
    internal void Initialize(SongTrack s,PlayerScript player)
    {
        // Unlike Start, this builds one row per track and binds the buttons directly to that
        // track's notes.
        songTrack = s;
        tracksUI = new List<InstrumentTrackUI>();
        for (int i = 0; i < songTrack.tracks.Count; i++)
        {
            var createdInstrumentTrack = Instantiate(InstrumentTrack);
            createdInstrumentTrack.GetComponent<InstrumentTrackUI>().Initialize(songTrack.tracks[i], this);
            createdInstrumentTrack.transform.localPosition = new Vector3(-9, -3.5f + i, 0);
            tracksUI.Add(createdInstrumentTrack.GetComponent<InstrumentTrackUI>());
        }
        Player = player;
    }

    internal SongTrack GetSongTrack()
    {
        return songTrack;
    }
    // Returns track by InstrumentTrackUI object. for use in song editing.
    internal Track getTrack(InstrumentTrackUI instrumentTrackUI)
    {
        // Rows map to tracks by position, so row i edits songTrack.tracks[i]; this returns null
        // when the row is not listed.
        for(int i = 0; i < tracksUI.Count; i++)
        {
            if(tracksUI[i] == instrumentTrackUI)
            {
                return songTrack.tracks[i];
            }
        }
        return null;
    }
}
