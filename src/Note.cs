/*
 * One sequencer step: pitch, octave, volume and an on/off flag that playback and the grid buttons
 * read to decide what sounds. Every constructor leaves the note inactive and volume defaults to 1;
 * of the constructors, only the pitch-less volume one sets the pitch, to A.
 */
using UnityEngine;

public class Note
{

    public Note()
    {
        noteActive = false;
    }

    public Note(float volume)
    {
        this.volume = volume;
        this.note = Notes.A;
    }

    public Note(Notes note, float volume, int octave)
    {
        this.note = note;
        this.volume = volume;
        this.octave = octave;
    }
    public Note(Notes note)
    {
        this.note = note;
        volume = 1f;
        octave = 0;
    }

    // public attributes
    public Notes note;
    public int octave;
    private bool noteActive;
    
    private float volume = 1f;

    // Default note for lotsa things
    public static Note defNote = new Note(1f);
    // set this note as on (playable)

    public void setActive(bool value)
    {
        noteActive = value;
    }

    public bool isActive()
    {
        return noteActive;
    }

    internal float getVolume()
    {
        return volume;
    }
}
