using UnityEngine;

/// <summary>
/// The instrument InnerClock drives: each step plays the AudioSource on this object.
/// </summary>
public class SoitinScript : MonoBehaviour
{
    public void PlayStep()
    {
        GetComponent<AudioSource>().Play();
    }
}
