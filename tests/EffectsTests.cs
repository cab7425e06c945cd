/*
 * xUnit facts that build small scenes through Scenes, drive simulated frames, time and input
 * through Engine, and check the game's drawing sound, character voices, click reactions and
 * tweened effects. Each fact creates its objects in the builder passed to Scenes.One, runs one
 * Engine.Frame, then presses keys, clicks or advances time and asserts on positions, pitches,
 * volumes, log lines and animator triggers. Every fact ends by requiring Engine.Exceptions to be
 * empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Drawing sound, character voices and reactions, and the iTween effects.</summary>
public class EffectsTests
{
    /// <summary>Screen pixels of a world point for the 1600×1000 screen and a camera of size 5.</summary>
    static Vector3 Pixel(float x, float y) { return new Vector3(800 + 100 * x, 500 + 100 * y, 0); }

    [Fact]
    public void J12_DrawingSound()
    {
        PiirtoTest piirto = null;
        var scene = Scenes.One(() =>
        {
            Scenes.MainCamera();
            var player = Scenes.Object("Player", "Player");
            var swipe = Engine.Prefab("Swipe", go => go.AddComponent<Swipe>());
            piirto = Scenes.Add<PiirtoTest>(player, p =>
            {
                p.Swipe = swipe;
                p.oneNote = 0.1;
                p.Sound1 = Scenes.Add<AudioSource>(player, a => a.clip = Scenes.Clip("low", 1));
                p.Sound2 = Scenes.Add<AudioSource>(player, a => a.clip = Scenes.Clip("high", 1));
            });
            Scenes.Add<ShakeAccelometer>(player);
        });
        Engine.Frame();

        void Draw()
        {
            // Pixel(-4, -4) is screen point (400, 100): 100 pixels per world unit from the centre
            // (800, 500).
            scene.input.MouseDown(Pixel(-4, -4));
            // 61 frames move the pointer 0.1 units a frame diagonally to world (2, 2); the asserts
            // expect those 6 units in x as control-point steps of 0.29 to 0.41.
            for (int frame = 0; frame <= 60; frame++)
            {
                scene.input.mousePosition = Pixel(-4 + frame * 0.1f, -4 + frame * 0.1f);
                Engine.Frame();
            }
            scene.input.MouseUp();
            Engine.Frame();
        }

        Draw();
        var swipeObject = piirto.Swipes.Single();
        var points = swipeObject.GetComponent<Swipe>().controlpoints;
        Assert.InRange(points.Count, 14, 21);
        Assert.All(points.Zip(points.Skip(1), (a, b) => b.x - a.x), dx => Assert.InRange(dx, 0.29, 0.41));
        Assert.True(swipeObject.GetComponent<Swipe>().done);

        scene.input.PressKey(KeyCode.P);
        for (int frame = 0; frame < 30; frame++)
        {
            Engine.Frame();
            // The transform is expected at the point before playIndex, wrapping: with 17 points
            // and playIndex 0, (0 + 17 - 1) % 17 gives the last point, 16.
            var point = points[(Scenes.Get<int>(piirto, "playIndex") + points.Count - 1) % points.Count];
            Assert.Equal(point, piirto.transform.position);
            // Pitch maps y from -5..5 to whole semitones of one octave: y = -4 gives (1 / 10 * 12)
            // = 1.2, truncated to 1, so pitch 2^(1/12) ≈ 1.0595.
            Assert.Equal(Mathf.Pow(2, (int)((point.y + 5) / 10 * 12) / 12f), piirto.Sound1.pitch, 4);
            Assert.Equal(piirto.Sound1.pitch, piirto.Sound2.pitch);
            // Volume pans by x: x = -4 gives Sound2 5/19 ≈ 0.263 and Sound1 the rest, ≈ 0.737, and
            // the next line checks they sum to 1.
            Assert.Equal((point.x + 9) / 19, piirto.Sound2.volume, 4);
            Assert.Equal(1, piirto.Sound1.volume + piirto.Sound2.volume, 4);
        }
        Assert.True(piirto.Sound1.isPlaying && piirto.Sound2.isPlaying);

        scene.input.PressKey(KeyCode.R);
        Engine.Run(0.1f);
        Assert.Empty(piirto.Swipes);
        // Uses UnityEngine.Object's ==, so the destroyed swipe compares equal to null while the
        // reference is still held.
        Assert.True(swipeObject == null);
        Assert.False(piirto.Sound1.isPlaying || piirto.Sound2.isPlaying);

        // A shake (a sudden change of acceleration) clears too.
        Draw();
        scene.input.PressKey(KeyCode.P);
        Engine.Run(0.2f);
        Assert.True(piirto.Sound1.isPlaying);
        // A change of 0.5 in y is not taken as a shake, so the swipe stays; the jump to x = 3
        // below is, and clears it.
        scene.input.acceleration = new Vector3(0, 0.5f, -1);
        Engine.Run(0.1f);
        Assert.Single(piirto.Swipes);
        scene.input.acceleration = new Vector3(3, 0, -1);
        Engine.Run(0.1f);
        Assert.Empty(piirto.Swipes);
        Assert.False(piirto.Sound1.isPlaying || piirto.Sound2.isPlaying);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void J13_CharacterVoices()
    {
        GameObject tester = null;
        var scene = Scenes.One(() =>
        {
            var kit = ReleaseScene.Music(4);
            tester = Scenes.Object("Voices");
            Scenes.Add<HahmoAaniTest>(tester);
            var voice = ScriptableObject.CreateInstance<Instrument>();
            voice.audioPlay = kit.instruments[0].audioPlay;
            Scenes.Set(Scenes.Add<HahmoInstrumentTest>(tester), "voice", voice);
        });
        Engine.Frame();
        double start = Engine.Now;
        foreach (var key in new[] { KeyCode.Q, KeyCode.W, KeyCode.E })
        {
            scene.input.PressKey(key);
            Engine.Frame();
        }
        var baby = Scenes.Sounds("Poikavauva_perus");
        var nerd = Scenes.Sounds("Nortti_tappio");
        var jungle = Scenes.Sounds("Korilas_voitto");
        Assert.Equal(new[] { 1, 1, 1 }, new[] { baby.Length, nerd.Length, jungle.Length });
        // Each voice is expected one frame after its key's frame, with the second and third
        // delayed a further 1 and 2 seconds.
        Assert.Equal(start + 1 / 60.0, Scenes.At(baby[0]), 3);
        Assert.Equal(start + 2 / 60.0 + 1, Scenes.At(nerd[0]), 3);
        Assert.Equal(start + 3 / 60.0 + 2, Scenes.At(jungle[0]), 3);
        Assert.Contains("pitch 1 volume 1", baby[0]);
        Assert.Equal(new[] { "Baby", "Nerd", "Jungle" }, Engine.Log.Where(l => l.StartsWith("[test] ")).Select(l => l.Substring(7)));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void J14_CharacterReactions()
    {
        Animation_controller character = null;
        var scene = Scenes.One(() =>
        {
            Scenes.MainCamera();
            var go = Scenes.Object("Character");
            Scenes.Add<BoxCollider>(go);
            Scenes.Add<AudioSource>(go);
            var animator = Scenes.Add<Animator>(go);
            character = Scenes.Add<Animation_controller>(go, a => a.Animaattori = animator);
        });
        // Sounds are loaded from the folder before the first frame; one win, one lose and one
        // basic sound are expected.
        character.InitializeSounds("Sounds/Characters/Crazy/");
        Assert.Equal(new[] { 1, 1, 1 }, new[] { character.win_sounds.Length, character.lose_sounds.Length, character.basic_sounds.Length });
        Engine.Frame();
        var animator = character.Animaattori;
        for (int i = 0; i < 10; i++)
        {
            scene.input.Click(Pixel(0.2f, -0.3f));
            Engine.Run(0.1f);
        }
        Assert.Equal(10, animator.triggers.Count);
        // The fifth and tenth clicks, indexes 4 and 9, are expected to give "sad".
        Assert.Equal(new[] { 4, 9 }, Enumerable.Range(0, 10).Where(i => animator.triggers[i] == "sad"));
        Assert.All(animator.triggers, t => Assert.Contains(t, new[] { "win", "basic", "sad" }));
        // The sound name is the fourth space-separated word of each "[sound]" line, and a "sad"
        // trigger pairs with a "lose" sound.
        var sounds = Engine.Log.Where(l => l.StartsWith("[sound]")).Select(l => l.Split(' ')[3]).ToArray();
        Assert.Equal(animator.triggers.Select(t => t == "sad" ? "lose" : t), sounds);

        // Two units right of the centre, screen (1000, 500), a click is expected to add no
        // trigger.
        scene.input.Click(Pixel(2, 0));
        Engine.Run(0.1f);
        Assert.Equal(10, animator.triggers.Count);

        // With a folder that yields no sounds, win still sets its trigger but no eleventh sound
        // line is logged, and Engine.Exceptions stays empty.
        character.InitializeSounds("Sounds/Characters/Nobody/");
        character.win();
        Assert.Equal("win", animator.triggers.Last());
        Assert.Equal(10, Engine.Log.Count(l => l.StartsWith("[sound]")));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void J17_TweenedEffects()
    {
        MoveDown mover = null;
        CubeScale cube = null;
        AnimationScale scaler = null;
        AnimationChangeColor colorer = null;
        AnimationBackToStart returner = null;
        SimpleRotate ring = null;
        var scene = Scenes.One(() =>
        {
            var moving = Scenes.Object("Mover");
            moving.transform.localPosition = new Vector3(2, 5, 3);
            mover = Scenes.Add<MoveDown>(moving, m => m.toY = -1);
            var cubeObject = Scenes.Object("Cube");
            Scenes.Object("Pop", "Untagged", cubeObject.transform);
            cube = Scenes.Add<CubeScale>(cubeObject);
            var scaled = Scenes.Object("Scaled");
            scaler = Scenes.Add<AnimationScale>(scaled);
            Scenes.Set(scaler, "scaleSmall", 0.5f);
            Scenes.Set(scaler, "scaleBig", 2f);
            var colored = Scenes.Object("Colored");
            Scenes.Add<SpriteRenderer>(colored);
            colorer = Scenes.Add<AnimationChangeColor>(colored);
            Scenes.Set(colorer, "color", new Color(1, 0, 0, 1));
            var body = Scenes.Object("Body");
            Scenes.Add<Rigidbody>(body, r => r.velocity = new Vector3(0, 4, 0));
            returner = Scenes.Add<AnimationBackToStart>(body, a => a.startPosition = new Vector3(0, -2, 0));
            var ringObject = Scenes.Object("Ring");
            var spin = Scenes.Object("Spin", "Untagged", ringObject.transform);
            Scenes.Object("Real", "Untagged", spin.transform);
            ring = Scenes.Add<SimpleRotate>(ringObject);
        });
        Engine.Frame();
        var pop = cube.transform.GetChild(0);
        // The child jumps to 1.2 and returns to 1; if linearly, 1.05 to 1.15 after 0.1 s means a
        // duration of about 0.13 to 0.4 s, done by the 0.35 s check.
        cube.ScaleHit();
        Assert.Equal(Vector3.one * 1.2f, pop.localScale);
        scaler.ScaleDown();
        Assert.Equal(Vector3.one * 0.5f, scaler.transform.localScale);
        colorer.ChangeColor();
        Assert.Equal(new Color(1, 0, 0, 1), colorer.GetComponent<SpriteRenderer>().color);
        // The body is moved away first; it is expected to stay there for the 0.5 s wait, then come
        // back to startPosition.
        returner.transform.position = new Vector3(3, 3, 0);
        returner.StartCoroutine(returner.WaitAndMoveBack(0.5f));
        Engine.Run(0.1f);
        Assert.InRange(pop.localScale.x, 1.05f, 1.15f);
        Engine.Run(0.25f);
        Assert.Equal(Vector3.one, pop.localScale);
        Assert.Equal(Color.white, colorer.GetComponent<SpriteRenderer>().color);
        Assert.Equal(Vector3.one, scaler.transform.localScale);
        cube.ScaleHit();
        Assert.Equal(Vector3.one * 1.2f, pop.localScale);
        scaler.ScaleUp();
        Assert.Equal(Vector3.one * 2f, scaler.transform.localScale);
        Assert.Equal(new Vector3(3, 3, 0), returner.transform.position);
        Engine.Run(0.25f);
        // By 0.6 s the wait is over and the body is expected to be kinematic and stopped.
        Assert.True(returner.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(Vector3.zero, returner.GetComponent<Rigidbody>().velocity);
        Engine.Run(1.1f);
        Assert.Equal(new Vector3(2, -1, 0), mover.transform.position);
        Assert.Equal(new Vector3(0, -2, 0), returner.transform.position);

        var spinner = ring.transform.GetChild(0);
        // The spinning child is expected to have turned a whole number of times, one to three,
        // about z by now.
        Assert.Contains(spinner.rotation.eulerAngles.z, new[] { 360f, 720f, 1080f });
        var real = spinner.GetChild(0);
        float y = real.rotation.eulerAngles.y;
        Engine.Run(3.5f);
        // Over 3.5 s the inner child turns about 180 degrees about y; after 5 s more its angle is
        // expected between 1 and 359.
        Assert.InRange(real.rotation.eulerAngles.y - y, 170, 190);
        Engine.Run(5);
        Assert.InRange(real.rotation.eulerAngles.y, 1, 359);
        Assert.Empty(Engine.Exceptions);
    }
}
