/*
 * Tests the sound-making parts in one-device scenes built by Scenes.One, checking sound lines from
 * the engine log by clip name and start time through Scenes.Sounds and Scenes.At. Each test builds
 * its objects inside the builder lambda and keeps the components it needs in locals. It then runs
 * one frame so the scene is built and enters the scene before calling into it between frames. The
 * tests cover PlaybackEngine timing, stopping and looping, the sequencer test scene driven by keys
 * and clicks, the object pool limits and the InnerClock tick cycle.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Playback, the sequencer test scene, the object pool and the inner clock.</summary>
public class MusicTests
{
    [Fact]
    public void J10_Playback()
    {
        InstrumentHelper kit = null;
        PlaybackEngine playback = null;
        PulseAnimation pulse = null;
        var scene = Scenes.One(() =>
        {
            // The kit's instruments are indexed by the Instruments enum, and the two picked here
            // become the song's two songtracks.
            kit = ReleaseScene.Music(2);
            playback = Scenes.Add<PlaybackEngine>(Scenes.Object("musicmanager", "musicmanager"), p => p.BPM = 120);
            var button = Scenes.Object("Step", "SequencerButton");
            Scenes.Add<Renderer>(button);
            pulse = Scenes.Add<PulseAnimation>(button, p => { p.speed = 4; p.depth = 4; });
            Scenes.Add<SequencerButton>(button);
        });
        Engine.Frame();
        Scenes.Enter(scene);
        // Sixteen steps at 120 BPM last 0.25 s each, so one pass takes 4 s, which the interval
        // check at the end relies on.
        var song = SongCreator.EmptySong(new[] { kit.instruments[(int)Instruments.BassKick], kit.instruments[(int)Instruments.beatboxPau] }, 16, Notes.A, 1);
        song.songtracks[0].tracks[0].notes[0].setActive(true);
        var high = new Note(Notes.E, 0.5f, 1);
        high.setActive(true);
        // Replaces a note in the second songtrack, so the pau sound carries this note's volume of
        // 0.5. The sequencer button is given the same note object, and it pulses when the note
        // plays.
        song.songtracks[1].tracks[2].notes[1] = high;
        pulse.GetComponent<SequencerButton>().note = high;
        playback.LoadSong(song);

        double start = Engine.Now;
        playback.Play();
        Engine.Run(0.6f);
        var kick = Scenes.Sounds("BassKick");
        var pau = Scenes.Sounds("beatboxPau");
        Assert.Single(kick);
        Assert.Single(pau);
        // The kick is on step 0 and the pau on step 1 of songtracks that play side by side, so the
        // two sounds start exactly one 0.25 s step apart.
        Assert.Equal(0.25, Scenes.At(pau[0]) - Scenes.At(kick[0]), 6);
        // The first step sounds between 0.2 and 0.3 s after Play rather than at once.
        Assert.InRange(Scenes.At(kick[0]) - start, 0.2, 0.3);
        Assert.Contains("pitch 2.997 volume 0.5", pau[0]);
        Assert.Contains("pitch 1 volume 1", kick[0]);
        Assert.True(pulse.isPlaying());

        // Stop silences the audio objects; each switches itself off after a second, and the pool
        // of two hands them out again.
        playback.Stop();
        Assert.All(GameObject.FindGameObjectsWithTag("AudioPlayObject"), o => Assert.False(o.GetComponent<AudioSource>().isPlaying));
        Engine.Run(1.2f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("AudioPlayObject"));

        // Play(2) starts again from the first step and stops by itself after two passes.
        Engine.Log.Clear();
        playback.Play(2);
        Engine.Run(10);
        Assert.False(playback.Running());
        Assert.Equal(2, Scenes.Sounds("BassKick").Length);
        Assert.Equal(2, Scenes.Sounds("beatboxPau").Length);
        // The two kicks are exactly one 4 s pass apart, and after two passes playback has stopped
        // by itself.
        Assert.Equal(4.0, Scenes.At(Scenes.Sounds("BassKick")[1]) - Scenes.At(Scenes.Sounds("BassKick")[0]), 6);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PlaybackStopSilencesScheduledNotes()
    {
        InstrumentHelper kit = null;
        PlaybackEngine playback = null;
        var scene = Scenes.One(() =>
        {
            kit = ReleaseScene.Music(8);
            playback = Scenes.Add<PlaybackEngine>(Scenes.Object("musicmanager", "musicmanager"), p => p.BPM = 60);
        });
        Engine.Frame();
        Scenes.Enter(scene);
        var track = new SongTrack();
        track.AddTrack(kit.instruments[3], 4, Notes.A, 0);
        track.tracks[0].notes[1].setActive(true);
        // Step 1 of four is set at 60 BPM. After 0.1 s its audio object already exists before the
        // step's time has come, so Stop must also silence sounds already scheduled.
        playback.LoadSong(track);
        playback.Play();
        Engine.Run(0.1f);
        var scheduled = GameObject.FindGameObjectsWithTag("AudioPlayObject").Single().GetComponent<AudioSource>();
        playback.Stop();
        Engine.Run(1);
        Assert.False(scheduled.isPlaying);
    }

    [Fact]
    public void J11_SequencerTestScene()
    {
        Test test = null;
        TracksTenoriUI ui = null;
        var scene = Scenes.One(() =>
        {
            Scenes.MainCamera();
            ReleaseScene.Music();
            var music = Scenes.Object("musicmanager", "musicmanager");
            Scenes.Add<PlaybackEngine>(music, p => p.BPM = 120);
            ui = ReleaseScene.Sequencer(null);
            test = Scenes.Add<Test>(Scenes.Object("Test"), t => { t.MusicManager = music; t.TracksUI = ui.gameObject; });
        });
        Engine.Run(0.1f);
        Scenes.Enter(scene);
        // The visible rows show the names of the shown song's instruments, and every one of those
        // instruments is percussion.
        var shown = test.getVisibleSong();
        Assert.Equal(shown.tracks.Select(t => t.instrument.instrumentName), ui.tracksUI.Where(r => r.gameObject.activeSelf).Select(r => r.trackUIText.text));
        Assert.All(shown.tracks, t => Assert.Equal(Instrument.InstrumentType.Percussion, t.instrument.type));

        // A click within one unit of a step toggles it and sounds it; one further away does nothing.
        var step = ui.tracksUI[1].NoteUIs[4];
        scene.input.Click(Program.ScreenPoint(scene, step.transform.position + new Vector3(0.3f, 0.3f, 0)));
        Engine.Frame();
        // The click lands 0.3 units from step 4 of row 1 in x and y, toggles that note on and logs
        // one sound.
        Assert.True(shown.tracks[1].notes[4].isActive());
        Assert.Single(Engine.Log.Where(l => l.StartsWith("[sound]")));
        scene.input.Click(Program.ScreenPoint(scene, new Vector3(-12, 4.5f, 0)));
        Engine.Run(0.1f);
        // The click at (-12, 4.5) changes nothing, so exactly one note stays on.
        Assert.Single(shown.tracks.SelectMany(t => t.notes).Where(n => n.isActive()));

        scene.input.PressKey(KeyCode.D);
        Engine.Frame();
        // D gives a new song object that still has the toggled note.
        Assert.NotSame(shown, test.getVisibleSong());
        Assert.True(test.getVisibleSong().tracks[1].notes[4].isActive());

        // S switches to an eight-track song, with every row shown and labelled by its instrument.
        scene.input.PressKey(KeyCode.S);
        Engine.Run(0.05f);
        var melodic = test.getVisibleSong();
        Assert.Equal(8, melodic.tracks.Count);
        Assert.All(ui.tracksUI, r => Assert.True(r.gameObject.activeSelf));
        Assert.Equal(melodic.tracks[0].instrument.instrumentName, ui.tracksUI[0].trackUIText.text);

        scene.input.PressKey(KeyCode.P);
        // P plays once and stops within 17 s. The minus one discounts the click's sound, leaving
        // four plays of the row-1 instrument. A starts playback again.
        Engine.Run(17);
        Assert.False(test.playback.Running());
        Assert.Equal(4, Scenes.Sounds(shown.tracks[1].instrument.instrumentName).Length - 1);
        scene.input.PressKey(KeyCode.A);
        Engine.Frame();
        Assert.True(test.playback.Running());

        // R clears every note of the visible song.
        scene.input.PressKey(KeyCode.R);
        Engine.Frame();
        Assert.Empty(test.getVisibleSong().tracks.SelectMany(t => t.notes).Where(n => n.isActive()));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void J15_ObjectPool()
    {
        GameObject sphere = null, cube = null, cylinder = null, other = null;
        ObjectPoolManager manager = null;
        var scene = Scenes.One(() =>
        {
            sphere = Engine.Prefab("Sphere", null);
            cube = Engine.Prefab("Cube", null);
            cylinder = Engine.Prefab("Cylinder", null);
            other = Engine.Prefab("Other", null);
            var pools = Scenes.Object("ObjectPoolManager", "ObjectPoolManager");
            // Pools of 5 spheres, 6 cubes and 4 cylinders live under one ObjectPoolManager object.
            foreach (var (prefab, amount) in new[] { (sphere, 5), (cube, 6), (cylinder, 4) })
                Scenes.Add<ObjectPool>(Scenes.Object(prefab.name + "Pool", "Untagged", pools.transform), p => { p.toBeCreated = prefab; p.amount = amount; });
            manager = Scenes.Add<ObjectPoolManager>(pools);
            var test = Scenes.Add<ObjectPoolTestMan>(Scenes.Object("ObjectPoolTestMan"));
            Scenes.Set(test, "sphere", sphere);
            Scenes.Set(test, "cube", cube);
            Scenes.Set(test, "cylinder", cylinder);
        });
        Engine.Frame();
        Scenes.Enter(scene);
        int Active(string name) { return scene.objects.Count(o => o.name == name + "(Clone)" && o.activeSelf); }
        // The test object's start takes 5 of each, or all 4 cylinders. One cube is left, so the
        // next GetNext for a cube returns a clone and the one after it returns null.
        Assert.Equal(new[] { 5, 5, 4 }, new[] { Active("Sphere"), Active("Cube"), Active("Cylinder") });
        Assert.Equal("Cube(Clone)", manager.GetNext(cube).name);
        Assert.Null(manager.GetNext(cube));
        Assert.Null(manager.GetNext(sphere));
        // A prefab with no pool returns null and logs that it was not found.
        Assert.Null(manager.GetNext(other));
        Assert.Contains(Engine.Log, l => l.EndsWith("prefab: Other (UnityEngine.GameObject) not found"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void J16_InnerClock()
    {
        InnerClock clock = null;
        GameObject soitin = null;
        var scene = Scenes.One(() =>
        {
            clock = Scenes.Add<InnerClock>(Scenes.Object("Clock"));
            soitin = Scenes.Object("Soitin");
            Scenes.Add<AudioSource>(soitin, a => a.clip = Scenes.Clip("soitin", 0.05f));
            Scenes.Add<SoitinScript>(soitin);
        });
        Engine.Frame();
        // Registered for 16 steps, the instrument stays silent until A starts the clock.
        clock.RegisterSoitin(soitin, 16);
        Engine.Run(0.5f);
        Assert.Empty(Scenes.Sounds("soitin"));

        scene.input.PressKey(KeyCode.A);
        Engine.Frame();
        float highest = 0, lowest = 1;
        bool wrapped = false;
        float last = 0;
        // Sixty frames record the highest and lowest TickCycle and whether it ever went down,
        // which marks a wrap to a new cycle.
        for (int frame = 0; frame < 60; frame++)
        {
            Engine.Frame();
            wrapped |= clock.TickCycle < last;
            last = clock.TickCycle;
            highest = System.Math.Max(highest, clock.TickCycle);
            lowest = System.Math.Min(lowest, clock.TickCycle);
        }
        // 50 fixed ticks in a second; 16 steps of 50 / 16 ticks fire 3 or 4 ticks apart (seen per frame).
        var times = Scenes.Sounds("soitin").Select(Scenes.At).ToArray();
        Assert.Equal(16, times.Length);
        Assert.All(times.Skip(1).Zip(times, (b, a) => b - a), gap => Assert.InRange(gap, 0.049, 0.084));
        Assert.True(wrapped);
        // At 50 ticks a second the highest value is 49/50 = 0.98, just before the cycle wraps to
        // 0.
        Assert.Equal(0.98f, highest, 3);
        Assert.Equal(0f, lowest);

        // A stops the clock. Only the one sound noted below follows, 17 in all.
        scene.input.PressKey(KeyCode.A);
        Engine.Run(1);
        // The next whole's first step still sounds in the frame A stops the clock, then none.
        Assert.Equal(17, Scenes.Sounds("soitin").Length);
        Assert.Empty(Engine.Exceptions);
    }
}
