/*
 * Tests the screen components the game uses, each built inside a one-device scene by Scenes.One.
 * The first test builds a curtain, a timer, a score roller sharing a PulseAnimation, a drop menu,
 * a grey note, a pulser and an auto-disabler. It sets them all going at once, runs 60 frames while
 * sampling the pulser's alpha and the pulse scale, then turns each back and checks the timer down
 * to time-up. A second test runs a timer with none of its bar or texts set. A third checks the
 * placement, ring, scale, touch, click and sample-song helpers against fixed numbers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The screen pieces the game runs on, and the helpers it offers to scenes.</summary>
public class ScreenTests
{
    [Fact]
    public void J18_ScreenPieces()
    {
        Curtain_handler curtain = null;
        Timer timer = null;
        ScoreScroller roller = null;
        PulseAnimation pulse = null;
        DropMenuHandler drop = null;
        GreynoteController note = null;
        SpriteRenderer pulser = null;
        auto_disabler disabler = null;
        Scenes.One(() =>
        {
            var c = Scenes.Object("Curtain");
            var left = Scenes.Object("Left", "Untagged", c.transform);
            var right = Scenes.Object("Right", "Untagged", c.transform);
            // High speed and Open false, so the curtain is closed after the first frame.
            curtain = Scenes.Add<Curtain_handler>(c, h => { h.left = left; h.right = right; h.speed = 1000; h.Open = false; });
            var t = Scenes.Object("Timer");
            timer = Scenes.Add<Timer>(t, x =>
            {
                x.TimeBar = Scenes.Add<Image>(Scenes.Object("Bar", "Untagged", t.transform));
                x.TextRunning = Scenes.Add<Text>(Scenes.Object("Hurry", "Untagged", t.transform));
                x.TextTimeUp = Scenes.Add<Text>(Scenes.Object("Up", "Untagged", t.transform));
                x.timeLeftText = Scenes.Add<Text>(Scenes.Object("Left", "Untagged", t.transform));
                // Set during the build, so the timer's 12 s count from simulated time 0, which the
                // TimeLeft check relies on.
                x.setTimer(12);
            });
            var r = Scenes.Object("Roller");
            Scenes.Add<Text>(Scenes.Object("Score", "Untagged", r.transform));
            Scenes.Add<AudioSource>(r);
            pulse = Scenes.Add<PulseAnimation>(r, p => { p.speed = 2; p.depth = 4; });
            roller = Scenes.Add<ScoreScroller>(r, s => { s.rollingSound = Scenes.Clip("rolling"); s.endSound = Scenes.Clip("end"); });
            drop = Scenes.Add<DropMenuHandler>(Scenes.Object("Drop"));
            Scenes.Add<Animator>(drop.gameObject);
            var n = Scenes.Object("Note");
            note = Scenes.Add<GreynoteController>(n, g => g.animator = Scenes.Add<Animator>(n));
            var p2 = Scenes.Object("Pulser");
            pulser = Scenes.Add<SpriteRenderer>(p2);
            Scenes.Add<ImagePulser>(p2);
            disabler = Scenes.Add<auto_disabler>(Scenes.Object("Disabler"), d => d.duration = 0.5f);
        });
        Engine.Frame();
        Assert.True(curtain.IsClosed());
        curtain.Open = true;
        // Each piece is started in the same frame, and the loop then samples them together.
        roller.AddScores(250);
        pulse.PlayAnimation(0.5f);
        drop.ToggleVisibility();
        note.visible = true;
        note.reappear = true;
        float lowest = 1, highest = 0, biggest = 0;
        for (int i = 0; i < 60; i++)
        {
            Engine.Frame();
            lowest = System.Math.Min(lowest, pulser.color.a);
            highest = System.Math.Max(highest, pulser.color.a);
            // By frame 20 the half-second pulse is over and the scale is back to exactly one.
            if (i == 20) Assert.Equal(Vector3.one, pulse.transform.localScale);
            biggest = System.Math.Max(biggest, pulse.transform.localScale.x);
        }
        // The pulse grows from its size to 1 + 0.5 / depth and back, with no jump.
        Assert.InRange(biggest, 1.1f, 1.126f);
        Assert.True(curtain.IsOpened());
        // The two halves end at mirror-image x positions.
        Assert.Equal(-curtain.left.transform.localPosition.x, curtain.right.transform.localPosition.x);
        // The pulser's alpha swings between about 0 and about 0.4.
        Assert.InRange(lowest, 0, 0.05f);
        Assert.InRange(highest, 0.35f, 0.4f);
        Assert.True(drop.animator.GetBool("visible"));
        Assert.True(note.animator.GetBool("visible"));
        // Setting reappear fires one swap trigger and clears the flag again.
        Assert.Equal(new[] { "swap" }, note.animator.triggers);
        Assert.False(note.reappear);
        // With a duration of 0.5 s the disabler has switched its own object off within the 60
        // frames.
        Assert.False(disabler.gameObject.activeSelf);

        // The counter rolls up with the pitch and size, then pulses once and plays the end sound.
        Engine.Run(1.5f);
        // After 1.5 s more the roller shows +250 and the rolling sound has played once. The end
        // sound plays at pitch 1.4, and the pulse is back at scale one and stopped.
        Assert.Equal("+250", roller.text.text);
        Assert.Contains("end pitch 1.4", Scenes.Sounds("end").Single());
        Assert.Single(Scenes.Sounds("rolling"));
        Assert.False(roller.running);
        Assert.Equal(Vector3.one, pulse.transform.localScale);
        Assert.False(pulse.isPlaying());

        // Still on after 0.4 s and off by 0.6 s, so the 0.5 s count starts again each time the
        // object is switched on.
        disabler.gameObject.SetActive(true);
        Engine.Run(0.4f);
        Assert.True(disabler.gameObject.activeSelf);
        Engine.Run(0.2f);
        Assert.False(disabler.gameObject.activeSelf);

        // Each piece is reversed, and one second later the curtain is closed and both animators
        // report not visible.
        curtain.Open = false;
        drop.ToggleVisibility();
        note.visible = false;
        Engine.Run(1);
        Assert.True(curtain.IsClosed());
        Assert.False(drop.animator.GetBool("visible"));
        Assert.False(note.animator.GetBool("visible"));

        // Timer: 12 s with its bar and text, the warning under 10 s, then time-up.
        Assert.Equal(12 - Engine.Now, timer.TimeLeft(), 3);
        Assert.True(timer.TextRunning.enabled);
        // The bar fills to the share of time left, and the text shows the whole seconds left.
        Assert.Equal(timer.TimeLeft() / 12, timer.TimeBar.fillAmount, 4);
        Assert.Equal(((int)timer.TimeLeft()).ToString(), timer.timeLeftText.text);
        // Past 12 s the timer stops and the time-up text replaces the running text.
        Engine.Run(10);
        Assert.False(timer.running);
        Assert.False(timer.TextRunning.enabled);
        Assert.True(timer.TextTimeUp.enabled);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TimerWithoutItsBarStillCountsAndStopsEarly()
    {
        Timer timer = null;
        // No bar or texts are set, yet after 1 s the timer is still running with about 2 s left.
        Scenes.One(() => timer = Scenes.Add<Timer>(Scenes.Object("Timer"), t => t.setTimer(3)));
        Engine.Run(1);
        Assert.True(timer.running);
        Assert.InRange(timer.TimeLeft(), 1.9f, 2.1f);
        // Stop takes effect by the next frame.
        timer.Stop();
        Engine.Frame();
        Assert.False(timer.running);
        // Restarted, it counts 3 s again and stops by itself within 3.1 s.
        timer.StartTimer();
        Engine.Run(3.1f);
        Assert.False(timer.running);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void J19_Helpers()
    {
        TempoMarker marker = null;
        TriggerOutlooks rings = null;
        ScaleInfo scale = null;
        PlaybackEnineTest sample = null;
        var buttons = new List<SequencerButton>();
        var scene = Scenes.One(() =>
        {
            Scenes.MainCamera();
            var positions = Scenes.Object("Positions");
            // Marker positions P0 to P3 sit at (i, 1, 7).
            for (int i = 0; i < 4; i++) Scenes.Object("P" + i, "Untagged", positions.transform).transform.localPosition = new Vector3(i, 1, 7);
            var m = Scenes.Object("Marker");
            m.transform.localPosition = new Vector3(0, 0, 5);
            marker = Scenes.Add<TempoMarker>(m, t => t.positions = positions);
            rings = Scenes.Add<TriggerOutlooks>(Scenes.Object("Rings"), r =>
            {
                r.goldenRings = new List<GameObject> { Scenes.Object("G1") };
                r.silverRings = new List<GameObject> { Scenes.Object("S1") };
                r.copperRings = new List<GameObject> { Scenes.Object("C1"), Scenes.Object("C2") };
            });
            var s = Scenes.Object("scale");
            var a = Scenes.Add<NoteScale>(Scenes.Object("A", "Untagged", s.transform), n => n.notesInTheScale = new List<int> { 0, 2, 4 });
            var b = Scenes.Add<NoteScale>(Scenes.Object("B", "Untagged", s.transform), n => n.notesInTheScale = new List<int> { 0, 3 });
            scale = Scenes.Add<ScaleInfo>(s, x => { x.allScales = new List<NoteScale> { a, b }; x.baseNote = Notes.C; });
            foreach (var x in new[] { -2f, 1f, 3f })
            {
                var button = Scenes.Object("Step" + x, "SequencerButton");
                button.transform.localPosition = new Vector3(x, 0, 0);
                Scenes.Add<PulseAnimation>(button, p => { p.speed = 2; p.depth = 4; });
                Scenes.Add<Renderer>(button);
                buttons.Add(Scenes.Add<SequencerButton>(button));
            }
            Scenes.Add<PlayByTouchTenori>(Scenes.Object("Touch"));
            Scenes.Add<NoteAction>(Scenes.Object("NoteAction"));
            ReleaseScene.Music();
            var music = Scenes.Object("musicmanager");
            Scenes.Add<PlaybackEngine>(music, p => p.BPM = 120);
            sample = Scenes.Add<PlaybackEnineTest>(Scenes.Object("Sample"), t => t.musicManager = music);
        });
        Engine.Frame();

        marker.MoveToTempo(6);
        // Tempo 6 moves the marker to P2's x of 2 and y of 1, but it keeps its own z of 5.
        Assert.Equal(new Vector3(2, 1, 5), marker.transform.position);

        // A name found among the rings gets that ring, and an unknown name gets C1.
        Assert.Equal(new[] { "G1", "S1", "C2", "C1" }, new[] { "G1", "S1", "C2", "nobody" }.Select(n => rings.GiveRing(n).name));

        // Base C with steps 0, 2 and 4. GiveInScale(4) gives D, the next calls give D in octave 0
        // and then E, and random notes stay within C, D and E.
        Assert.Equal(Notes.D, scale.GiveInScale(4).note);
        var next = scale.GiveNextInScale();
        Assert.Equal((Notes.D, 0), (next.note, next.octave));
        Assert.Equal(Notes.E, scale.GiveNextInScale().note);
        Assert.All(Enumerable.Range(0, 20).Select(i => scale.GiveRandomAppropriateNote().note), n => Assert.Contains(n, new[] { Notes.C, Notes.D, Notes.E }));
        // From base G sharp the first next note is G sharp in octave 0, and the following one is
        // in octave 1.
        scale.baseNote = Notes.GSH;
        next = scale.GiveNextInScale();
        Assert.Equal((Notes.GSH, 0), (next.note, next.octave));
        Assert.Equal(1, scale.GiveNextInScale().octave);
        // Index 3 selects the scale with steps 0 and 3.
        scale.setCurrentScale(3);
        Assert.Equal(new List<int> { 0, 3 }, scale.currentScale.notesInTheScale);

        // A touch anywhere reaches the nearest sequencer button.
        scene.input.Tap(new Vector2(800 + 100 * 0.2f, 500 + 100 * 2f));
        Engine.Frame();
        Assert.Equal(new[] { false, true, false }, buttons.Select(b => b.GetComponent<PulseAnimation>().isPlaying()));

        Scenes.Enter(scene);
        // NoteAction's click handler writes a test line to the log.
        GameObject.Find("NoteAction").GetComponent<NoteAction>().OnPointerClick(new PointerEventData());
        Assert.Contains("[test] I've been clicked!", Engine.Log);

        // The random sample song plays as soon as the scene starts.
        Assert.True(sample.playback.Running());
        var active = sample.playback.getFirstSongtrack().tracks.SelectMany(t => t.notes).Count(n => n.isActive());
        // The random sample song has between 1 and 112 active notes.
        Assert.InRange(active, 1, 112);
        Engine.Run(5);
        // Counts beatboxPau sounds that start before one frame plus 16 steps of 0.25 s plus 0.1 s
        // of slack, which is the first pass. It expects one sound per active note.
        Assert.Equal(active, Scenes.Sounds("beatboxPau").Count(l => Scenes.At(l) < 1 / 60.0 + 16 * 0.25 + 0.1));
        Assert.Empty(Engine.Exceptions);
    }
}
