/*
 * Turns the selected NoteScale into Note values: each result is baseNote plus one of the scale's
 * offsets, cast back to Notes. GiveNextInScale walks the scale in order using a stored counter and
 * also derives an octave. GiveInScale advances that same counter. The counter is serialized, so
 * its starting value can be set in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScaleInfo : MonoBehaviour
{
    public NoteScale currentScale;
    public Notes baseNote;

    public List<NoteScale> allScales;

    [SerializeField]
    private int currentScaleIndex;
    void Start()
    {
        currentScale = allScales[0];
    }

    public Note GiveRandomAppropriateNote()
    {
        int notesInScale = currentScale.notesInTheScale.Count;
        int noteval = (int)baseNote + currentScale.notesInTheScale[Random.Range(0, notesInScale)];
        return new Note() { note = (Notes)noteval };
    }

    public Note GiveInScale(int noteIndex)
    {
        int notesInScale = currentScale.notesInTheScale.Count;
        int noteval = (int)baseNote + currentScale.notesInTheScale[noteIndex % notesInScale];
        currentScaleIndex++;
        return new Note() { note = (Notes)noteval };
    }

    public Note GiveNextInScale()
    {
        int notesInScale = currentScale.notesInTheScale.Count;
        int noteval = (int)baseNote + currentScale.notesInTheScale[currentScaleIndex % notesInScale];
        currentScaleIndex++;
        // Octave is (noteval - 1) / 12 in integer division, so 13 gives 1 and 12 gives 0.
        return new Note() { note = (Notes)noteval, octave= (noteval-1)/12 } ;
    }

    public void setCurrentScale(int index)
    {
        currentScale = allScales[index % allScales.Count];
    }
}
