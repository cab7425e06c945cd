using UnityEngine;

public class Bar
{
    public Note[] notes;
    public int divided = 8;

    public Bar()
    {

        // default, init bar object
        notes = new Note[divided];
        // Every slot gets a note so applyToAll and Pulse never meet an empty slot by construction.
        for (int i = 0; i < notes.Length; i++)
        {
            notes[i] = new Note();
        }
    }

    /// <summary>
    /// Returns notes that constitute a hit, playing volume at the moment. 
    /// </summary>
    public Note Pulse(int noteTick)
    {
        // Returns the note only when it has volume above zero; null means silence at this tick.
        if (notes[noteTick] != null && notes[noteTick].getVolume() > 0)
        {
            return notes[noteTick];
        }
        return null;
    }

    internal void applyToAll(Note note)
    {
        for (int i = 0; i < notes.Length; i++)
        {
            // Copies pitch and octave only; volume and active state stay per note.
            notes[i].note = note.note;
            notes[i].octave = note.octave;
        }
    }
}
