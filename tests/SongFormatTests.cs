/*
 * Checks that SongCreator builds empty songs from an instrument set, from chosen instruments or
 * from a count, and that a song survives packing to an int array and parsing back. Kit loads the
 * music scene and returns its instrument helper, so tests can compare instruments by reference.
 * Pitches reads one pitch per track to compare scales compactly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SongFormatTests
{
    static InstrumentHelper Kit()
    {
        InstrumentHelper kit = null;
        // The helper is captured from the callback given to Scenes.One; a frame runs and the scene
        // is entered before it is returned.
        var scene = Scenes.One(() => kit = ReleaseScene.Music());
        Engine.Frame();
        Scenes.Enter(scene);
        return kit;
    }

    /// <summary>
    /// Only the first note of each track is read, so the result has one pitch per track.
    /// </summary>
    static string Pitches(SongTrack st) { return string.Join(" ", st.tracks.Select(t => t.notes[0].note)); }

    [Fact]
    public void J9_SongFormat()
    {
        var kit = Kit();

        // Percussion goes into one track at octave 0; each melodic instrument climbs the scale.
        var beatbox = SongCreator.EmptySong(StaticHelper.InstrumentSetBeatbox, 16, Notes.A, 1);
        Assert.Equal(4, beatbox.songtracks.Count);
        Assert.Equal("beatboxKick beatboxSnare beatboxHihat beatboxEmu", string.Join(" ", beatbox.songtracks[0].tracks.Select(t => t.instrument.instrumentName)));
        Assert.All(beatbox.songtracks[0].tracks, t => Assert.Equal(0, t.notes[0].octave));
        Assert.Equal("A H CSH D E FSH GSH A", Pitches(beatbox.songtracks[1]));
        Assert.Equal(1, beatbox.songtracks[1].tracks[0].notes[15].octave);
        Assert.All(beatbox.songtracks[2].tracks, t => Assert.Equal(kit.instruments[(int)Instruments.beatboxAa], t.instrument));

        var byAsset = SongCreator.EmptySong(new[] { kit.instruments[6], kit.instruments[0] }, 8, Notes.C, 0);
        // Instrument 6 lands in the drum songtrack as a single track, while instrument 0 fills a
        // melodic songtrack with eight pitched tracks.
        Assert.Equal(new[] { 1, 8 }, byAsset.songtracks.Select(s => s.tracks.Count));
        Assert.Equal(8, byAsset.songtrackLength());
        // With no percussion chosen the drum track stays empty, and the song still packs.
        var melodic = SongCreator.EmptySong(new[] { kit.instruments[0] }, 16, Notes.C, 0);
        // Packing then parsing keeps the empty drum songtrack at zero tracks.
        Assert.Equal(new[] { 0, 8 }, SongCreator.ParseSong(SongCreator.MakeSongArray(melodic)).songtracks.Select(s => s.tracks.Count));

        var byCount = SongCreator.EmptySong(2, 16, Notes.A, 0);
        Assert.Equal(new[] { "beatboxHihat", "beatboxPau", "beatboxAa" }, byCount.songtracks.Select(s => s.tracks[0].instrument.instrumentName));

        // The array form keeps instruments, pitches and active steps.
        beatbox.songtracks[0].tracks[1].notes[4].setActive(true);
        beatbox.songtracks[3].tracks[7].notes[15].setActive(true);
        var array = SongCreator.MakeSongArray(beatbox);
        // Each songtrack packs to 146 ints: 1 style, 8 ids, 1 step count, 8 pitches, then 8 tracks
        // of 16 cells (18 + 128); three more ints follow.
        Assert.Equal(4 * 146 + 3, array.Length);
        var parsed = SongCreator.ParseSong(array);
        // Re-packing the parsed song must reproduce the array exactly.
        Assert.Equal(array, SongCreator.MakeSongArray(parsed));
        Assert.True(parsed.songtracks[3].tracks[7].notes[15].isActive());
        Assert.Equal(Pitches(beatbox.songtracks[3]), Pitches(parsed.songtracks[3]));

        // A matrix: style 0, instrument ids, step count, pitches, then 16 cells a track.
        var matrix = new int[146];
        // Slots set to -1 hold no instrument, so only slots 1 and 2 yield tracks.
        for (int i = 1; i < 9; i++) matrix[i] = -1;
        matrix[1] = 3; matrix[2] = 7; matrix[9] = 16; matrix[10] = (int)Notes.E; matrix[11] = (int)Notes.H;
        // Cell 18 + 2 is track 0, step 2; 18 + 16 + 15 is track 1, step 15.
        matrix[18 + 2] = 1; matrix[18 + 16 + 15] = 1;
        var track = SongCreator.ParseSongTrack(matrix);
        Assert.Equal(new[] { "beatboxKick", "BeatBoxTou" }, track.tracks.Select(t => t.instrument.instrumentName));
        Assert.Equal("E H", Pitches(track));
        Assert.Equal(new[] { 2 }, Enumerable.Range(0, 16).Where(i => track.tracks[0].notes[i].isActive()));
        Assert.True(track.tracks[1].notes[15].isActive());
    }
}
