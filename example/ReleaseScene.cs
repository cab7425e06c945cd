/*
 * Builds the ReleaseScene for one device in code. Register files Build under that scene name, and
 * Scene.Build calls it with that device's scene current, so each device gets its own camera, audio
 * helpers, network objects, menu, phone UI and host UI. Small helpers create tagged objects (Obj),
 * attach components and set their fields (With), and make labels and buttons with their click
 * listeners (Label, Press). Shared assets such as the audio, step, row, player and avatar prefabs
 * come from Engine.Prefab, which makes them with no current scene. Scene.Build activates the root
 * objects only after Build returns, so every field set here is in place before the first Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// What Unity's ReleaseScene and its prefabs hold, built in code: the objects, tags and names the
/// game looks up, inspector values, instrument assets and every button's onClick. No game logic.
/// </summary>
public static class ReleaseScene
{
    /// <summary>
    /// The length of each instrument's clip: 0.3 s, which is 13230 samples at 44100 Hz.
    /// </summary>
    public const float StepClipSeconds = 0.3f;

    public static void Register()
    {
        // Scene.Build looks the scene name up in this table. Engine.Reset clears it, so Register
        // has to run again after every reset.
        Engine.Builders["ReleaseScene"] = Build;
    }

    static GameObject Obj(string name, Transform parent, string tag = "Untagged", bool active = true)
    {
        // Parenting happens before SetActive, so an object built inactive hides its whole subtree,
        // and Find and Show skip it.
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    static T With<T>(GameObject go, Action<T> set = null) where T : Component
    {
        // The setter runs right after AddComponent. While a scene builds, Awake waits until Build
        // has activated the roots, so these values are already set when it runs.
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    static Text Label(string name, Transform parent, string text, bool active = true)
    {
        return With<Text>(Obj(name, parent, "Untagged", active), t => t.text = text);
    }

    static Button Press(string name, Transform parent, Action onClick, string tag = "Untagged", bool active = true)
    {
        // A button is an Image and a Button on one object, plus a child label named name + Text
        // that carries the same name. Show hides that label because its parent has a Button, and
        // Find looks the button up by its own name.
        var go = Obj(name, parent, tag, active);
        With<Image>(go);
        var button = With<Button>(go);
        // A null onClick leaves the button with no listener.
        if (onClick != null) button.onClick.AddListener(onClick);
        Label(name + "Text", go.transform, name);
        return button;
    }

    public static AudioClip Clip(string name, float seconds)
    {
        // The clip is mono, 44100 Hz and not streamed. The sample count is truncated, so 1.5 s
        // gives 66150 samples.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    /// <summary>The pooled audio prefab: AudioSource, AudioPlayObject, auto_disabler.</summary>
    public static GameObject AudioPrefab()
    {
        // The prefab is made with no current scene, so this object never runs itself; the
        // instruments and the pool both point at it.
        return Engine.Prefab("AudioPlayObject", go =>
        {
            go.tag = "AudioPlayObject";
            With<AudioSource>(go);
            With<AudioPlayObject>(go);
            With<auto_disabler>(go, d => d.duration = 1);
        });
    }

    /// <summary>One instrument asset per Instruments member, in its order.</summary>
    public static List<Instrument> Instruments(GameObject audioPrefab)
    {
        // Qualified with global:: because inside this class the name Instruments means this
        // method, not the enum.
        var percussion = new[] { global::Instruments.beatboxHihat, global::Instruments.beatboxKick, global::Instruments.beatboxSnare, global::Instruments.beatboxEmu, global::Instruments.BassKick };
        var list = new List<Instrument>();
        // Enum.GetValues gives the members in ascending order of value, and each member gets one
        // asset.
        foreach (Instruments id in Enum.GetValues(typeof(Instruments)))
        {
            var inst = ScriptableObject.CreateInstance<Instrument>();
            inst.name = inst.instrumentName = id.ToString();
            inst.ID = id;
            // These five members are percussion; every other member is melodic.
            inst.type = Array.IndexOf(percussion, id) >= 0 ? Instrument.InstrumentType.Percussion : Instrument.InstrumentType.Melodic;
            // Each clip is named after its member and lasts StepClipSeconds.
            inst.sound = Clip(id.ToString(), StepClipSeconds);
            inst.audioPlay = audioPrefab;
            list.Add(inst);
        }
        return list;
    }

    /// <summary>InstrumentHelper, ObjectPoolManager with a pool of the audio prefab, and scaleInfo.</summary>
    public static InstrumentHelper Music(int poolSize = 128)
    {
        var audioPrefab = AudioPrefab();
        // The instrument list is built against the same audio prefab the pool is given.
        var helper = With<InstrumentHelper>(Obj("InstrumentHelper", null, "InstrumentHelper"), h => h.instruments = Instruments(audioPrefab));
        var pools = Obj("ObjectPoolManager", null, "ObjectPoolManager");
        // The pool is a child of the manager object, holding the audio prefab and an amount of
        // poolSize, which is 128 by default.
        With<ObjectPool>(Obj("ObjectPool", pools.transform), p => { p.toBeCreated = audioPrefab; p.amount = poolSize; });
        With<ObjectPoolManager>(pools);
        var scale = Obj("scaleInfo", null, "scaleInfo");
        // The only scale is the major scale, written as semitone offsets from its root.
        var major = With<NoteScale>(Obj("Major", scale.transform), s => s.notesInTheScale = new List<int> { 0, 2, 4, 5, 7, 9, 11 });
        With<ScaleInfo>(scale, s => s.allScales = new List<NoteScale> { major });
        return helper;
    }

    /// <summary>The sequencer: TracksTenoriUI tagged TracksUI with its row and step prefabs.</summary>
    public static TracksTenoriUI Sequencer(Transform parent)
    {
        // A step has three materials: note on, note off and no note. The step prefab below starts
        // with the no-note one.
        var on = new Material("NoteOn");
        var off = new Material("NoteOff");
        var empty = new Material("NoteEmpty");
        var step = Engine.Prefab("SequencerButton", go =>
        {
            go.tag = "SequencerButton";
            With<Renderer>(go, r => r.material = empty);
            With<PulseAnimation>(go, p => { p.speed = 4; p.depth = 4; });
            With<SequencerButton>(go, b => { b.noteOnMaterial = on; b.noteOffMaterial = off; b.EmptyNoteMaterial = empty; });
        });
        // The row prefab has a TextMesh child, and Show prints that text as the row's label.
        var row = Engine.Prefab("InstrumentTrack", go =>
        {
            var label = With<TextMesh>(Obj("Label", go.transform));
            With<InstrumentTrackUI>(go, t => t.trackUIText = label);
        });
        var ui = Obj("SongTrackUI", parent, "TracksUI");
        // PanicMode starts inactive under the sequencer, with an ImagePulser and a SpriteRenderer.
        var panic = With<ImagePulser>(Obj("PanicMode", ui.transform, "Untagged", false));
        With<SpriteRenderer>(panic.gameObject);
        // The sequencer gets the step prefab, the row prefab and the panic object through these
        // fields.
        return With<TracksTenoriUI>(ui, t => { t.oneHitUI = step; t.InstrumentTrack = row; t.PanicMode = panic; });
    }

    static Animation_controller Character(string name, Transform parent, bool active = true)
    {
        var go = Obj(name, parent, "Untagged", active);
        With<SpriteRenderer>(go);
        With<AudioSource>(go);
        var animator = With<Animator>(go);
        // Animation_controller gets the Animator on its own object as Animaattori.
        return With<Animation_controller>(go, a => a.Animaattori = animator);
    }

    static Annouser_controller Announcer(Transform parent)
    {
        var go = Obj("Announcer", parent);
        With<AudioSource>(go);
        // The announcer's SpriteRenderer starts disabled, so Show lists it only after something
        // enables it.
        With<SpriteRenderer>(go, s => s.enabled = false);
        return With<Annouser_controller>(go, a =>
        {
            a.pelin_alku = Clip("pelin_alku", 4);
            a.kierros1_ohje = Clip("kierros1_ohje", 6);
            a.esitys = Clip("esitys", 3);
            a.aanestysOhje = Clip("aanestysOhje", 5);
            a.timeStarts = Clip("timeStarts", 1);
            a.Compliments = new List<AudioClip> { Clip("compliment", 1) };
            a.HurrySounds = new List<AudioClip> { Clip("hurry", 1.5f) };
        });
    }

    /// <summary>A timer with its remaining-time text; the countdown also has a bar and warnings.</summary>
    static Timer Timer(string name, Transform parent, bool countdown)
    {
        // The countdown starts inactive and the simple timer starts active.
        var go = Obj(name, parent, "Untagged", !countdown);
        return With<Timer>(go, t =>
        {
            t.timeLeftText = Label(name + "Left", go.transform, "");
            // Returning here ends the setter for the simple timer, which has only the
            // remaining-time text.
            if (!countdown) return;
            t.TimeBar = With<Image>(Obj(name + "Bar", go.transform));
            t.TextRunning = Label(name + "Hurry", go.transform, "Hurry up!");
            t.TextTimeUp = Label(name + "TimeUp", go.transform, "Time's up!");
        });
    }

    static GameObject ScoreRoller(string name, Transform parent)
    {
        // The roller starts inactive. Its text, audio and pulse are wired into the ScoreScroller
        // along with the rolling and end sounds.
        var go = Obj(name, parent, "Untagged", false);
        var text = Label(name + "Text", go.transform, "");
        var audio = With<AudioSource>(go);
        var pulse = With<PulseAnimation>(go, p => { p.speed = 4; p.depth = 4; });
        With<ScoreScroller>(go, s =>
        {
            s.text = text; s.audio = audio; s.animation = pulse;
            s.rollingSound = Clip("scoreRolling", 0.5f);
            s.endSound = Clip("scoreEnd", 1);
        });
        return go;
    }

    static GameObject Note(string name, Transform parent)
    {
        // The note starts inactive, and the GreynoteController gets the Animator on the same
        // object.
        var go = Obj(name, parent, "Untagged", false);
        var animator = With<Animator>(go);
        With<ParticleSystem>(go);
        With<GreynoteController>(go, g => g.animator = animator);
        return go;
    }

    public static void Build()
    {
        // Program.ScreenPoint finds this camera by the MainCamera tag and measures world points
        // from its position, which is 10 units back on z.
        var camera = Obj("Main Camera", null, "MainCamera");
        camera.transform.localPosition = new Vector3(0, 0, -10);
        With<Camera>(camera);

        Music();
        // Each device has one PlaybackEngine at 120 BPM, and the phone's Play and Pause buttons
        // drive it.
        var playback = With<PlaybackEngine>(Obj("musicmanager", null, "musicmanager"), p => p.BPM = 120);
        // Made with no current scene; the NetworkManager gets it as playerPrefab.
        var playerPrefab = Engine.Prefab("PlayerContainer", go => { With<NetworkIdentity>(go); With<PlayerContainer>(go); });
        var network = Obj("networkmanager", null, "networkmanager");
        With<NetworkManager>(network, m => m.playerPrefab = playerPrefab);
        // The controller sits on the same object as NetworkManager, and the Host, Join, Disconnect
        // and StopHost buttons call its methods.
        var controller = With<NetworkManagerController>(network);
        With<CustomDiscovery>(Obj("networkDiscovery", null, "networkDiscovery"));

        // The menu: name field, game mode, Host and Join.
        var menu = Obj("MenuBackground", null);
        // The type command writes to this field, and BuildPhone hands its object to PlayerScript.
        var nameField = Label("NameField", menu.transform, "");
        // The mode command sets this dropdown, and BuildHost hands it to ServerContainer.
        var mode = With<Dropdown>(Obj("GameMode", menu.transform));
        Press("Host", menu.transform, controller.StartHost);
        Press("Join", menu.transform, controller.AutoConnectClient);

        // Every device builds both the phone UI and the host UI; the host canvas starts inactive.
        BuildPhone(menu, nameField.gameObject, playback, controller);
        BuildHost(menu, mode, controller);
    }

    static void BuildPhone(GameObject menu, GameObject nameField, PlaybackEngine playback, NetworkManagerController controller)
    {
        // The phone's root is tagged Player and stays active, and its panels hang under it.
        var phone = Obj("Player", null, "Player");
        var player = With<PlayerScript>(phone);
        var root = phone.transform;
        player.NameField = nameField;
        player.MenuBackground = menu;
        player.Announcer = Announcer(root).gameObject;

        // The drop menu starts inactive. Its Menu button sits inside it and toggles it through
        // DropMenuHandler.
        var drop = Obj("DropMenu", root, "Untagged", false);
        With<Animator>(drop);
        var dropHandler = With<DropMenuHandler>(drop);
        Press("Menu", drop.transform, dropHandler.ToggleVisibility);
        Press("Leave", drop.transform, player.ExitToMenu);
        Press("Disconnect", drop.transform, controller.DisconnectClient);
        Press("Quit", drop.transform, player.QUITGAME);
        player.DropMenu = drop;

        var select = Obj("CharacterSelectUI", root);
        // Sixteen buttons come in pairs, and each pair's second column is the key passed to
        // ClickSwitchCharacter.
        string[,] characters =
        {
            { "Crazy", "crazy" }, { "Farm", "crazy" }, { "Fur", "fur" }, { "Cabin", "fur" },
            { "Grumpy", "grumpy" }, { "Forest", "grumpy" }, { "Jungle", "jungle" }, { "Island", "jungle" },
            { "Baby", "mom" }, { "Town", "mom" }, { "Nerd", "nerd" }, { "Mountain", "nerd" },
            { "RockStar", "rock" }, { "Desert", "rock" }, { "Pretty", "white" }, { "City", "white" },
        };
        for (int i = 0; i < characters.GetLength(0); i++)
        {
            // The key is copied to a local on each pass. A lambda capturing i would share the
            // single loop variable and read it after the loop, when i is 16 and out of range.
            string key = characters[i, 1];
            Press(characters[i, 0], select.transform, () => player.ClickSwitchCharacter(key), "characterButton");
        }
        // Select starts not interactable, so Click answers that it can't be pressed now.
        Press("Select", select.transform, player.SelectCharacterClick, "selectCharButton").interactable = false;
        player.CharacterSelectUI = select;

        var wait = Obj("WaitCharacterSelectUI", root);
        With<SpriteRenderer>(wait);
        With<Image>(Obj("CharacterImage", wait.transform, "characterImage"));
        // CaptainOptions starts inactive with its StartGame button, and WaitAvatar below is
        // inactive too.
        var captain = Obj("CaptainOptions", wait.transform, "Untagged", false);
        Label("CaptainTitle", captain.transform, "You are the captain!");
        Label("CaptainText", captain.transform, "");
        Press("StartGame", captain.transform, player.StartGame);
        With<CaptainOptions>(captain);
        Character("WaitAvatar", wait.transform, false);
        player.WaitCharacterSelectUI = wait;

        var voting = Obj("VotingPanelUI", root);
        // Votes are sent as lower-case a and b.
        Press("A", voting.transform, () => player.vote("a"));
        Press("B", voting.transform, () => player.vote("b"));
        player.VotingPanelUI = voting;

        var tracks = Sequencer(root);
        player.SongTrackUI = tracks.gameObject;
        player.sendSongButtonUI = Press("Send", root, player.sendSongTrack).gameObject;
        // Both buttons are declared before either exists so each click handler can reach the
        // other. Play starts playback and swaps to Pause; Pause stops it and swaps back. Both
        // start inactive.
        GameObject play = null, pause = null;
        play = Press("Play", root, () => { playback.Play(); play.SetActive(false); pause.SetActive(true); }, "Untagged", false).gameObject;
        pause = Press("Pause", root, () => { playback.Stop(); pause.SetActive(false); play.SetActive(true); }, "Untagged", false).gameObject;
        player.PlayButton = play;
        player.PauseButton = pause;
        // Skip and both headphone labels start inactive, while PlayerAvatar is active.
        player.SkipInstructionsButton = Press("Skip", root, player.SkipInstructions, "Untagged", false).gameObject;
        player.HeadphonesOn = Label("HeadphonesOn", root, "Put your headphones on", false).gameObject;
        player.HeadphonesOff = Label("HeadphonesOff", root, "Take your headphones off", false).gameObject;
        player.PlayerAvatar = Character("PlayerAvatar", root).gameObject;
    }

    static void BuildHost(GameObject menu, Dropdown mode, NetworkManagerController controller)
    {
        // The host canvas starts inactive, and its NetworkIdentity is server-only.
        var canvas = Obj("ServerUICanvas", null, "Untagged", false);
        With<NetworkIdentity>(canvas, n => n.serverOnly = true);
        var root = canvas.transform;
        var server = With<ServerContainer>(canvas);
        server.MenuBackground = menu;
        server.GameModeSelect = mode;
        server.DebugText = Label("DebugText", root, "").gameObject;
        Press("StopHost", root, controller.StopHost);

        var lobby = Obj("LobbyUI", root);
        Label("LobbyText", lobby.transform, "Join the game with your phone!");
        // Eight lobby slots, each with a fully transparent image, a disabled SpriteRenderer, an
        // Animator and an empty name label.
        for (int i = 0; i < 8; i++)
        {
            var slot = Obj("JoinedPlayerSlot" + i, lobby.transform, "joinedPlayerSlot");
            With<Image>(slot, img => img.color = new Color(0, 0, 0, 0));
            With<SpriteRenderer>(slot, s => s.enabled = false);
            With<Animator>(slot);
            Label("SlotName" + i, slot.transform, "");
        }
        server.LobbyUI = lobby;

        var ready = Obj("ReadyPlayerPanel", root, "Untagged", false);
        // Eight ready slots sit in a panel that starts inactive.
        for (int i = 0; i < 8; i++) With<Image>(Obj("PlayerReadySlot" + i, ready.transform, "PlayerReadySlot"));
        server.ReadyPlayerPanel = ready;
        server.UIMask = new Sprite { name = "UIMask" };

        var curtain = Obj("CurtainUI", root);
        var left = Obj("CurtainLeft", curtain.transform);
        var right = Obj("CurtainRight", curtain.transform);
        // Curtain_handler gets both halves and a speed of 1000, and starts with Open false.
        With<Curtain_handler>(curtain, c => { c.left = left; c.right = right; c.speed = 1000; c.Open = false; });
        server.CurtainUI = curtain;

        server.SimpleTimer = Timer("SimpleTimer", root, false).gameObject;
        server.CountDown = Timer("CountDown", root, true).gameObject;
        server.SongInstructionsText = Label("SongInstructionsText", root, "Make your track!", false).gameObject;
        server.VotingText = Label("VotingText", root, "Vote A or B!", false).gameObject;
        server.ShowA = Note("ShowA", root);
        server.ShowB = Note("ShowB", root);
        // The two shown notes sit 300 units on either side of the canvas origin.
        server.ShowA.transform.localPosition = new Vector3(-300, 0, 0);
        server.ShowB.transform.localPosition = new Vector3(300, 0, 0);
        server.ScoreRollerA = ScoreRoller("ScoreRollerA", root);
        server.ScoreRollerB = ScoreRoller("ScoreRollerB", root);

        var scores = Obj("ScoresUI", root, "Untagged", false);
        var board = Obj("ScoreBoard", scores.transform);
        With<Animator>(board);
        Label("ScoreTitle", board.transform, "The winners");
        var rows = Obj("ScoreRows", board.transform);
        // Eight score rows, each ScoreRow wired to its own name and points labels. ScoreRow's
        // Start hides both texts until setShow(true).
        for (int i = 0; i < 8; i++)
        {
            var row = Obj("ScoreRow" + i, rows.transform);
            var name = Label("ScoreName" + i, row.transform, "");
            var points = Label("ScorePoints" + i, row.transform, "");
            With<ScoreRow>(row, r => { r.nameText = name; r.pointsText = points; });
        }
        server.ScoresUI = scores;

        var thanks = Label("ThankYouText", root, "Thank you for playing!", false).gameObject;
        With<ThankYouText>(thanks);
        server.ThankYouText = thanks;
        server.HeadphonesOn = Label("HostHeadphonesOn", root, "Headphones on!", false).gameObject;
        server.HeadphonesOff = Label("HostHeadphonesOff", root, "Headphones off!", false).gameObject;
        // A thirty-second lobby clip, set to loop.
        server.LobbyMusic = With<AudioSource>(Obj("LobbyMusic", root), a => { a.clip = Clip("lobbyMusic", 30); a.loop = true; });
        server.Annouser = Announcer(root).gameObject;
        server.Applause = Clip("applause", 3);
        server.WinnerReveal = Clip("winnerReveal", 3);
        // The avatar prefab is built like Character but with no current scene, so it never runs
        // itself.
        server.PlayerAvatar = Engine.Prefab("Avatar", go =>
        {
            With<SpriteRenderer>(go);
            With<AudioSource>(go);
            var animator = With<Animator>(go);
            With<Animation_controller>(go, a => a.Animaattori = animator);
        });
    }
}
