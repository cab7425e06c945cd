/*
 * One page of the sequencer: a list of Tracks, each a row of Notes for an instrument, that
 * PlaybackEngine plays step by step and TracksTenoriUI shows one row per track. Builders replace
 * or append rows. emptySongTrack fills rows with successive pitches from the scene's ScaleInfo.
 * The sample and random builders make seven 16-step rows of fixed pitches. AddTrack appends single
 * rows, and ClearNotes switches off every note without touching pitches.
 */
using System.Collections.Generic;
using UnityEngine;

public class SongTrack
{
    public List<Track> tracks;

    private Instrument instrument;

    public SongTrack()
    {
        this.tracks = new List<Track>();
    }

    public SongTrack(Instrument instrument)
    {
        this.tracks = new List<Track>();
        this.instrument = instrument;
    }

    internal void ClearNotes()
    {
        for (int i = 0; i < tracks.Count; i++)
        {
            for (int j = 0; j < tracks[i].notes.Length; j++)
            {
                tracks[i].notes[j].setActive(false);
            }
        }
    }

    public void emptySongTrack(int numOfTracks, int lengthOfTracks, Instrument instr, Notes basenote, int octave)
    {
        // Needs an object tagged scaleInfo in the scene. Its baseNote is overwritten here and its
        // scale counter advances once per row, so consecutive calls keep climbing the scale.
        tracks = new List<Track>();
        ScaleInfo scalie = GameObject.FindGameObjectWithTag("scaleInfo").GetComponent<ScaleInfo>();
        scalie.baseNote = basenote;
        for (int i = 0; i < numOfTracks; i++)
        {
            var track = new Track(lengthOfTracks);
            track.instrument = instr;
            // Every step in a row shares the row's pitch at full volume; the octave argument is
            // used, not the one ScaleInfo computes.
            track.setNotes(scalie.GiveNextInScale().note, 1f, octave);
            tracks.Add(track);
        }
        
    }

    public void sampleSongTrack(Instrument inst)
    {
        Debug.Log("Creating a sample song");
        tracks = new List<Track>();
        for (int i = 0; i < 7; i++)
        {
            var track = new Track(16);
            track.instrument = inst;

            tracks.Add(track);
        }
        // Pitches must be set before activation, because setNotes creates the Note objects and
        // Track(16) leaves the array full of nulls.
        tracks[0].setNotes(Notes.G);
        tracks[1].setNotes(Notes.F);
        tracks[2].setNotes(Notes.E);
        tracks[3].setNotes(Notes.D);
        tracks[4].setNotes(Notes.C);
        tracks[5].setNotes(Notes.H);
        tracks[6].setNotes(Notes.A);
        // Row 0 sounds on every fourth step, then rows 1 to 6 each sound once, on steps 10 through
        // 15.
        tracks[0].notes[0].setActive(true);
        tracks[0].notes[4].setActive(true);
        tracks[0].notes[8].setActive(true);
        tracks[0].notes[12].setActive(true);
        tracks[1].notes[10].setActive(true);
        tracks[2].notes[11].setActive(true);
        tracks[3].notes[12].setActive(true);
        tracks[4].notes[13].setActive(true);
        tracks[5].notes[14].setActive(true);
        tracks[6].notes[15].setActive(true);
    }

    internal Track GiveTrackByInstrument(Instrument instrument)
    {
        for(int i=0;i< tracks.Count; i++)
        {
            if(tracks[i].instrument == instrument)
            {
                return tracks[i];
            }
        }
        // Falls back to the first row when no row uses the instrument; this throws if there are no
        // rows.
        return tracks[0];
    }

    internal void AddTrack(Instrument instrument, int lenght)
    {
        // Notes are left null here, so callers must fill them before playback or ClearNotes reach
        // this row.
        Track track = new Track(lenght);
        track.instrument = instrument;
        tracks.Add(track);
    }

    internal void AddTrack(Instrument instrument, int lenght, Notes basenote, int octave)
    {
        Track track = new Track(lenght);
        track.instrument = instrument;
        track.setNotes(basenote,1f,octave);
        tracks.Add(track);
    }

    internal void RandomSampleSongTrack(Instrument inst)
    {
        
        Debug.Log("Creating a random song");
        tracks = new List<Track>();
        for (int i = 0; i < 7; i++)
        {
            var track = new Track(16);
            track.instrument = inst;

            tracks.Add(track);
        }
        tracks[0].setNotes(Notes.G);
        tracks[1].setNotes(Notes.F);
        tracks[2].setNotes(Notes.E);
        tracks[3].setNotes(Notes.D);
        tracks[4].setNotes(Notes.C);
        tracks[5].setNotes(Notes.H);
        tracks[6].setNotes(Notes.A);
        for(int i=0;i< tracks.Count; i++)
        {
            for(int j=0;j < tracks[i].notes.Length; j++)
            {
                // Random.Range(0, 100) returns 0 to 99, so values 86 to 99 switch a step on, about
                // 14% of steps.
                if(Random.Range(0,100)>85)
                {
                    tracks[i].notes[j].setActive(true);
                }
            }
        }
        
    }

    internal void AddTrack(Track t)
    {
        tracks.Add(t);
    }
}
