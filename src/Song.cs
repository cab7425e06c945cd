/*
 * A song is an ordered list of SongTrack pages, and its helpers append a new SongTrack built in
 * different ways. These are the fixed sample, a random one, eight empty rows of one instrument
 * walking up the current scale, or one row per instrument on a single base note.
 */
using System.Collections.Generic;
using UnityEngine;

public class Song{

    public List<SongTrack> songtracks;


    public Song(SongTrack songTrack){
        songtracks = new List<SongTrack>();
        songtracks.Add(songTrack);
    }

    public Song()
    {
        songtracks = new List<SongTrack>();
    }

    internal void sampleSong(Instrument inst)
    {
        SongTrack songTrack = new SongTrack(); 
        songTrack.sampleSongTrack(inst);
        songtracks.Add(songTrack);
    }

    internal void NewSongtrack(int length, Notes basenote, Instrument instrument, int octave)
    {
        SongTrack songTrack = new SongTrack();
        songTrack.emptySongTrack(8, length, instrument, basenote,octave);
        songtracks.Add(songTrack);
    }

    internal void NewSongtrack(int length, Notes basenote, Instrument[] instrumentSet, int octave)
    {
        SongTrack songTrack = new SongTrack();
        for(int i = 0; i < instrumentSet.Length; i++)
        {
            songTrack.AddTrack(instrumentSet[i], length, basenote, octave);
        }
        songtracks.Add(songTrack);
    }

    internal void AddSongTrack(SongTrack songTrack)
    {
        songtracks.Add(songTrack);
    }

    internal void RandomSampleSong(Instrument inst)
    {
        SongTrack songTrack = new SongTrack();
        songTrack.RandomSampleSongTrack(inst);
        songtracks.Add(songTrack);
    }

    internal int songtrackLength()
    {
        // Loop length is taken from the first track of the first song track, so this throws when
        // the song is empty.
        return songtracks[0].tracks[0].notes.Length;
    }
}
