using UnityEngine;

/// <summary>
/// The pooled sound player: sets its AudioSource from the instrument's clip and the note, then
/// plays it now, at a DSP time or after a delay.
/// </summary>
public class AudioPlayObject : MonoBehaviour
{
    public void Play(AudioClip clip, Note note)
    {
        Prepare(clip, note).Play();
    }

    public void Play(AudioClip clip, Note note, double time)
    {
        Prepare(clip, note).PlayScheduled(time);
    }

    public void PlayDelayed(AudioClip clip, Note note, float delay)
    {
        Prepare(clip, note).PlayDelayed(delay);
    }

    AudioSource Prepare(AudioClip clip, Note note)
    {
        AudioSource source = GetComponent<AudioSource>();
        source.clip = clip;
        source.volume = note.getVolume();
        // Semitones above A, octaves counted as twelve, to pitch as PiirtoTest.Transpose does.
        source.pitch = Mathf.Pow(2, ((int)note.note + 12 * note.octave) / 12f);
        return source;
    }
}
