/*
 * One clickable grid cell bound to a Note owned by the song data. Touching it pulses the cell and
 * toggles the note, playing the note at once through its row's instrument when switched on. Each
 * frame the material shows the state: empty when no note is bound, otherwise on or off.
 * TracksTenoriUI binds and clears the note as the visible song changes, and Init attaches the cell
 * to its row.
 */
using UnityEngine;

public class SequencerButton : MonoBehaviour
{
    public string buttonNumber;
    public TracksTenoriUI tracksUI;
    public InstrumentTrackUI trackUI;
    public SongTrackSelectUI songSelectUI;

    public Note note;

    public Material noteOnMaterial;
    public Material noteOffMaterial;
    public Material EmptyNoteMaterial;


    // Use this for initialization
    void Start()
    {

    }

    public void SetNote(Note note)
    {
        this.note = note;
    }



    internal void Touched()
    {
        GetComponent<PulseAnimation>().PlayAnimation();
        // A cell without a note still pulses but changes nothing.
        if(note == null) { return; }
        if (note.isActive())
        {
            note.setActive(false);
            return;
        }
        else
        {
            note.setActive(true);
            // Needs trackUI set by Init; only switching a note on plays it.
            trackUI.getInstrument().PlayNote(note);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(note == null)
        {
            var renderer = GetComponent<Renderer>();
            renderer.material = EmptyNoteMaterial;
            return;
        }

        if (note.isActive() == true)
        {
            
            var renderer = GetComponent<Renderer>();
            if (renderer != null) { renderer.material = noteOnMaterial; }
            
        }
        else
        {
            var renderer = GetComponent<Renderer>();
            if (renderer != null) { renderer.material = noteOffMaterial; }
        }

    }

    [System.Obsolete("Use Init() instead.")]
    internal void Initialize(Note note, InstrumentTrackUI instrumentTrackUI)
    {
        this.note = note;        
        transform.parent = instrumentTrackUI.gameObject.transform;
    }

    internal void Init(InstrumentTrackUI instrumentTrackUI)
    {
        transform.parent = instrumentTrackUI.gameObject.transform;
        trackUI = instrumentTrackUI;
    }

    internal void RemoveNote()
    {
        note = null;
    }
}
