/*
 * Inspector-set list of offsets that ScaleInfo adds to a base note.
 */
using System.Collections.Generic;
using UnityEngine;

public class NoteScale : MonoBehaviour
{
    public List<int> notesInTheScale;

}
