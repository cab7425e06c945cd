using UnityEngine;

/// <summary>
/// Pairs a scale with a base note value.
/// </summary>
public class SamplerScript : MonoBehaviour
{

    public NoteScale noteScale;
    public int baseNote;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
