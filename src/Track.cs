/*
 * One instrument row: a mute flag and a fixed-length Note array that holds nulls until setNotes
 * fills every step with a fresh Note of one pitch.
 */
using UnityEngine;

public class Track 
{

    public bool mute;
    public Instrument instrument;

    public Note[] notes;

    public Track(int length)
    {
        notes = new Note[length];
    }
    // Use this for initialization
    void Start()
    {

    }

    internal void setNotes(Notes note, float volume, int octave)
    {
        for(int i= 0; i < notes.Length; i++)
        {
            notes[i] = new Note(note, volume, octave);
        }
    }

    internal void setNotes(Notes note)
    {
        for (int i = 0; i < notes.Length; i++)
        {
            notes[i] = new Note(note,1f,0);
        }
    }
}
