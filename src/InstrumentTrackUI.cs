/*
 * One row of the sequencer grid: a label plus a row of SequencerButton objects, parented under a
 * TracksTenoriUI. Init builds sixteen buttons, one unit apart to the right of the label, and keeps
 * them in NoteUIs for TracksTenoriUI to fill with notes. The obsolete Initialize instead clones
 * the label and binds one button per note of a given Track. The instrument is looked up through
 * the parent, so the parent must be set first.
 */
using System.Collections.Generic;
using UnityEngine;

public class InstrumentTrackUI : MonoBehaviour
{
    [SerializeField]
    public List<SequencerButton> NoteUIs;
    public TextMesh trackUIText;

    private TracksTenoriUI parent;

    private void UpdateUI()
    {

    }

    public Instrument getInstrument()
    {
        // Finds this row's Track by its index in the parent's row list; this throws if the parent
        // is unset or this row is not in that list.
        return parent.getTrack(this).instrument;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    [System.Obsolete("Use InstrumentTrackUI.Init() instead.")]
    internal void Initialize(Track track, TracksTenoriUI parent)
    {
        this.parent = parent;
        transform.parent = parent.gameObject.transform;
        trackUIText = Instantiate(trackUIText);
        trackUIText.transform.parent = gameObject.transform;
        trackUIText.transform.localPosition = new Vector3(0, 0, 0);
        trackUIText.text = track.instrument.name;
        for (int i= 0; i < track.notes.Length; i++)
        {
            var singleHit = Instantiate(parent.oneHitUI);
            singleHit.GetComponent<SequencerButton>().Initialize(track.notes[i], this);
            singleHit.transform.localPosition = new Vector3(1 + i, 0, 0);
        }
        
    }

    internal TracksTenoriUI getParent()
    {
        return parent;
    }


    internal void Init(TracksTenoriUI parent)
    {
        this.parent = parent;
        NoteUIs = new List<SequencerButton>();
        transform.parent = parent.gameObject.transform;
        trackUIText.transform.parent = gameObject.transform;
        trackUIText.transform.localPosition = new Vector3(0, 0, 0);
        for (int i = 0; i < 16; i++)
        {
            var singleHit = Instantiate(parent.oneHitUI);
            singleHit.GetComponent<SequencerButton>().Init(this);
            singleHit.transform.localPosition = new Vector3(1 + i, 0, 0);
            NoteUIs.Add(singleHit.GetComponent<SequencerButton>());
        }
    }
}
