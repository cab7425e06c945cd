/*
 * Holds references to a one-hit UI object, its touched and default materials, a local player and a
 * Test player for use by the track-selection screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections.Generic;

public class SongTrackSelectUI : MonoBehaviour
{

	public GameObject oneHitUI;
	private List<TrackRow> trackRows;
	public Material oneHitTouched;
	public Material oneHitDefault;

    //FieldsForLocalCompose
    public PlayerScript Player;

    //FieldsForDebugMode
    public Test TestPlayer;

    void Start ()
	{
	}
        void Update () {
        if (TestPlayer != null) {
            }


    }


}

/// <summary>
/// TrackRow is a List of SequencerButton with no members of its own.
/// </summary>
internal class TrackRow : List<SequencerButton>
{
}
