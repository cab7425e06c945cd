/*
 * Test voices: each method loads a clip from Resources into the serialized voice Instrument,
 * builds an active Note, and plays it after its own delay.
 */
using UnityEngine;

public class HahmoInstrumentTest : MonoBehaviour
{

    [SerializeField]
    private Instrument voice;

    internal void PlayBaby()
    {
        Debug.Log("Baby");
        // Each call overwrites voice.sound, so the shared Instrument holds the clip of the most
        // recent test.
        voice.sound = Resources.Load<AudioClip>(StaticHelper.InstrumentPath.Voices.babyDefault);
        var note = new Note(1f);
        note.setActive(true);
        voice.PlayDelayed(note, 0f);
    }

    internal void PlayNerd()
    {
        Debug.Log("Nerd");
        voice.sound = Resources.Load<AudioClip>(StaticHelper.InstrumentPath.Voices.nerd6Lose);
        var note = new Note(1f);
        note.setActive(true);
        voice.PlayDelayed(note, 1f);
    }

    internal void PlayJungle()
    {
        Debug.Log("Jungle");
        voice.sound = Resources.Load<AudioClip>(StaticHelper.InstrumentPath.Voices.jungle4Win);
        var note = new Note(1f);
        note.setActive(true);
        voice.PlayDelayed(note, 2f);
    }
}
