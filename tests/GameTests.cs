/*
 * Plays the whole multiplayer game end to end through Program and Engine, with one host device and
 * numbered phone devices, each started fresh by Program.Start. The static helpers read the
 * server's private fields by reflection through Scenes.Get, find components by device and object
 * name, click buttons and advance simulated time. They build on each other in the order Host,
 * Lobby, ToComposing, so later tests reach composing and voting without repeating setup. Most
 * tests end by asserting Engine.Exceptions is empty, so an exception logged in any simulated frame
 * fails them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;

/// <summary>The whole game through the example's ReleaseScene builder: host screen plus phones.</summary>
public class GameTests
{
    /// <summary>
    /// Looked up again on each access, so it follows the host's current objects rather than a
    /// cached reference.
    /// </summary>
    static ServerContainer Server { get { return Program.Find<ServerContainer>("host", "ServerUICanvas"); } }
    /// <summary>
    /// Reads the private GAME_STATE field as an int, and tests compare it against ServerGameStates
    /// values cast to int.
    /// </summary>
    static int ServerState { get { return Scenes.Get<int>(Server, "GAME_STATE"); } }
    static List<PlayerData> Players { get { return Scenes.Get<List<PlayerData>>(Server, "players"); } }
    /// <summary>
    /// Phones are named phone1, phone2 and so on, numbered from 1, which matches every loop here
    /// that runs from 1 to the phone count.
    /// </summary>
    static PlayerScript Phone(int i) { return Program.Find<PlayerScript>("phone" + i, "Player"); }
    static int PhoneState(int i) { return Scenes.Get<int>(Phone(i), "GAME_STATE"); }
    static T On<T>(string device, string name) where T : Component { return Program.Find<T>(device, name); }

    /// <summary>
    /// Program.Click returns a status string, and anything but "clicked &lt;button&gt;" fails the
    /// test here. Call Program.Click directly where a refused click is expected, as J3 does.
    /// </summary>
    static void Click(string device, string button) { Assert.Equal("clicked " + button, Program.Click(device, button)); }

    /// <summary>
    /// RunUntil advances simulated time until the condition holds or the seconds run out. A false
    /// result fails the test at once instead of letting it go on in the wrong state.
    /// </summary>
    static void Until(System.Func<bool> condition, float seconds) { Assert.True(Engine.RunUntil(condition, seconds)); }

    /// <summary>
    /// The GameMode dropdown is set before Host is clicked, so the server starts in that mode. Mode
    /// 2 is the default for every test except the four-round one.
    /// </summary>
    static void Host(int phones, int mode = 2)
    {
        Program.Start(phones);
        On<Dropdown>("host", "GameMode").value = mode;
        Click("host", "Host");
    }

    /// <summary>
    /// Indexed by phone number minus one, so Lobby and its callers handle at most four phones.
    /// </summary>
    static readonly string[] Picks = { "Crazy", "Fur", "Nerd", "RockStar" };

    /// <summary>Every phone joins, picks its character and gets ready.</summary>
    static void Lobby(int phones, int mode = 2)
    {
        Host(phones, mode);
        // Waits up to 5 s for the host curtain to open, as J1 shows it does, before any phone
        // joins. The half-second runs after joining and after selecting let those messages reach
        // the server before the next step.
        Until(() => On<Curtain_handler>("host", "CurtainUI").IsOpened(), 5);
        for (int i = 1; i <= phones; i++) Click("phone" + i, "Join");
        Engine.Run(0.5f);
        for (int i = 1; i <= phones; i++)
        {
            Click("phone" + i, Picks[i - 1]);
            Click("phone" + i, "Select");
        }
        Engine.Run(0.5f);
    }

    /// <summary>
    /// Phone 1 joins first and is the captain, as J3 checks, so only it can press StartGame. The 60
    /// s wait covers the start delay, the intro and the instructions, and the extra frame lets
    /// phones react to the new state.
    /// </summary>
    static void ToComposing(int phones, int mode = 2)
    {
        Lobby(phones, mode);
        Click("phone1", "StartGame");
        Until(() => ServerState == (int)ServerGameStates.WaitForTrackComposition, 60);
        Engine.Frame();
    }

    /// <summary>
    /// Row counts only active InstrumentTrackUI objects, in the scene's object order, so hidden
    /// rows are skipped. The step button's world position is turned into a screen point and tapped,
    /// so it goes through the same input path as a touch.
    /// </summary>
    static void TapStep(int phone, int row, int step)
    {
        var scene = Program.Device("phone" + phone);
        var button = scene.objects.Where(o => o.activeInHierarchy && o.GetComponent<InstrumentTrackUI>() != null).ElementAt(row).GetComponent<InstrumentTrackUI>().NoteUIs[step];
        scene.input.Tap(Program.ScreenPoint(scene, button.transform.position));
        Engine.Frame();
    }

    /// <summary>
    /// Keyed by player name, so two players with the same name would make ToDictionary throw.
    /// </summary>
    static Dictionary<string, int> Points() { return Players.ToDictionary(p => p.name, p => p.points); }

    /// <summary>
    /// votes[i - 1] is phone i's vote, and the buttons are named A and B in upper case. No click is
    /// made until every voting phone shows its button, because the buttons appear only once voting
    /// opens.
    /// </summary>
    static void VoteAll(params string[] votes)
    {
        Until(() => Enumerable.Range(1, votes.Length).All(i => On<Button>("phone" + i, votes[i - 1].ToUpper()) != null), 60);
        for (int i = 1; i <= votes.Length; i++) Click("phone" + i, votes[i - 1].ToUpper());
    }

    [Fact]
    public void J1_HostAGame()
    {
        Host(1);
        Assert.True(NetworkServer.active);
        Assert.True(On<CustomDiscovery>("host", "networkDiscovery").isServer);
        Assert.NotNull(Server);
        // After hosting, the Host button no longer exists on the host device, so Find returns
        // null.
        Assert.Null(On<Button>("host", "Host"));
        var curtain = On<Curtain_handler>("host", "CurtainUI");
        // The curtain starts closed and opens within 5 s.
        Assert.False(curtain.IsOpened());
        Until(() => curtain.IsOpened(), 5);
        Engine.Frame();
        Assert.True(On<AudioSource>("host", "LobbyMusic").isPlaying);
        Assert.Single(Scenes.Sounds("lobbyMusic"));
        Assert.StartsWith("STATE:0 WaitForPlayers", On<Text>("host", "DebugText").text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void J2_JoinFromAPhone()
    {
        Host(2);
        Program.Do("type phone1 Ann");
        Click("phone1", "Join");
        Click("phone2", "Join");
        Engine.Run(0.2f);
        Assert.Equal(2, Server.ConnectedPlayers.Count);
        Assert.Equal("Ann", Phone(1).cont.playerName);
        // A phone that types no name gets a generated name of "The" followed by two words.
        Assert.Matches(new Regex("^The \\w+ \\w+$"), Phone(2).cont.playerName);
        // IDs follow join order, starting at 1.
        Assert.Equal(new[] { 1, 2 }, Server.ConnectedPlayers.Select(c => c.ID));
        Assert.Equal(0, PhoneState(1));
        Assert.NotNull(On<Button>("phone1", "Crazy"));
        Assert.False(On<CustomDiscovery>("phone1", "networkDiscovery").isClient);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void J3_PickACharacterAndGetReady()
    {
        Host(4);
        for (int i = 1; i <= 4; i++) Click("phone" + i, "Join");
        Engine.Run(0.2f);
        Click("phone1", "Crazy");
        Engine.Run(0.2f);
        // Once phone 1 picks Crazy, Crazy and Farm are disabled on phone 2 while Fur stays free.
        Assert.False(On<Button>("phone2", "Crazy").interactable);
        Assert.False(On<Button>("phone2", "Farm").interactable);
        Assert.True(On<Button>("phone2", "Fur").interactable);
        // The disabled colour differs between the phone that picked and the other phones.
        Assert.Equal(new Color(0.2f, 1.0f, 0.2f, 0.5f), On<Button>("phone1", "Farm").colors.disabledColor);
        Assert.Equal(new Color(0.9f, 0.9f, 0.9f, 0.25f), On<Button>("phone2", "Farm").colors.disabledColor);
        Assert.Equal("Crazy can't be pressed now", Program.Click("phone2", "Crazy"));

        var texts = new List<string>();
        for (int i = 1; i <= 4; i++)
        {
            // Phone 1 has already picked Crazy, so only the others pick here. The captain text is
            // read after each Select, and StartGame may be pressed only once the fourth phone is
            // ready.
            if (i > 1) Click("phone" + i, Picks[i - 1]);
            Click("phone" + i, "Select");
            Engine.Run(0.2f);
            texts.Add(On<Text>("phone1", "CaptainText").text);
            Assert.Equal(i == 4, On<Button>("phone1", "StartGame").interactable);
        }
        // One text per ready player. With 1 ready the text asks for at least 2 more players, with
        // 2 for one more, with 3 it says one is still choosing, and with 4 all are ready.
        Assert.Equal(new[] { "At least 2 more players are needed!", "At least one more player is needed!", "One player is choosing a character!", "All players are ready!" }, texts);
        Assert.Equal("Start the Game!", On<Text>("phone1", "StartGameText").text);
        Assert.True(Phone(1).cont.isCaptain);
        Assert.False(Phone(2).cont.isCaptain);
        Assert.Equal(4, Players.Count);
        var slot = On<Animator>("host", "JoinedPlayerSlot0");
        // Slot 0 on the host takes the first player's character animator, and its data names the
        // character Pinkki.
        Assert.Equal("crazy", slot.runtimeAnimatorController.name);
        Assert.True(slot.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal("Pinkki", Players[0].Character.name);
        Assert.Equal(1, PhoneState(1));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void J4_TheCaptainStartsTheGame()
    {
        Lobby(3);
        Click("phone1", "StartGame");
        Assert.Equal("The game is starting!", On<Text>("host", "LobbyText").text);
        // The server is still waiting after 4.5 s and moves to ShowCompeting within the next
        // second, which bounds the start delay between 4.5 and 5.5 s.
        Engine.Run(4.5f);
        Assert.Equal((int)ServerGameStates.WaitForPlayers, ServerState);
        Until(() => ServerState == (int)ServerGameStates.ShowCompeting, 1);
        Engine.Frame();
        Assert.Single(Scenes.Sounds("pelin_alku"));
        Until(() => ServerState == (int)ServerGameStates.InctructionsForSongTrack, 10);
        Assert.True(On<Curtain_handler>("host", "CurtainUI").IsClosed());
        Engine.Run(0.1f);
        // With three phones, three kierros1_ohje sound lines are logged.
        Assert.Equal(3, Scenes.Sounds("kierros1_ohje").Length);
        // Phones sit in state 5 during the instructions. Skip puts only phone 1 back to state 1
        // and sets its skipInstructions flag, while phone 2 stays in state 5.
        Assert.Equal(5, PhoneState(2));
        Click("phone1", "Skip");
        Assert.Equal(1, PhoneState(1));
        Assert.True(Phone(1).cont.skipInstructions);
        Assert.Equal(5, PhoneState(2));
        Until(() => ServerState == (int)ServerGameStates.WaitForTrackComposition, 10);
        Engine.Frame();
        // All three phones are in state 2 once composition starts, and phone 2 shows the song
        // track UI.
        Assert.All(new[] { 1, 2, 3 }, i => Assert.Equal(2, PhoneState(i)));
        Assert.NotNull(On<TracksTenoriUI>("phone2", "SongTrackUI"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void J5_ComposeATrack()
    {
        ToComposing(3);
        var rows = Program.Show("phone1");
        // An empty row of 16 steps is drawn as dots between bars.
        Assert.Contains("|................|", rows);
        // Three taps are made, and the second tap on row 1 step 0 switches it off again, leaving
        // only row 0 step 3 set. The log then holds two AudioPlayObject sounds.
        TapStep(1, 0, 3);
        TapStep(1, 1, 0);
        TapStep(1, 1, 0);
        Assert.Contains("|...x............|", Program.Show("phone1"));
        Assert.Equal(2, Engine.Log.Count(l => l.StartsWith("[sound] phone1 AudioPlayObject")));
        // Two seconds of Play add exactly one sound for the single active step, and four seconds
        // after Pause add none.
        Click("phone1", "Play");
        Engine.Run(2);
        Assert.Equal(3, Engine.Log.Count(l => l.StartsWith("[sound] phone1 AudioPlayObject")));
        Click("phone1", "Pause");
        Engine.Run(4);
        Assert.Equal(3, Engine.Log.Count(l => l.StartsWith("[sound] phone1 AudioPlayObject")));
        Click("phone1", "Send");
        Click("phone2", "Send");
        Engine.Run(0.2f);
        Assert.Equal(1, PhoneState(1));
        // The host's ready slot is found by phone 1's position in the player list and shows its
        // character's sprite once it has sent.
        Assert.Equal("Pinkki", On<Image>("host", "PlayerReadySlot" + Players.FindIndex(p => p.container == Phone(1).cont)).sprite.name);

        // Phone 3 lets the countdown run out: the hurry-up call and alarm mode come under 10 s.
        Until(() => Phone(3).cont.TimeRunningOut, 60);
        // Phone 3 never sent, so the hurry sound is played on phone 3 only, its UI enters alarm
        // mode, and the host countdown reads between 8 and 10 s.
        Engine.Run(0.1f);
        Assert.Single(Scenes.Sounds("hurry"));
        Assert.StartsWith("[sound] phone3", Scenes.Sounds("hurry")[0]);
        Assert.True(On<TracksTenoriUI>("phone3", "SongTrackUI").AlarmMode);
        Assert.True(On<ImagePulser>("phone3", "PanicMode") != null);
        Assert.InRange(On<Timer>("host", "CountDown").TimeLeft(), 8, 10);
        // A step tapped during the last seconds still reaches the server's copy of phone 3's song.
        TapStep(3, 2, 5);
        Until(() => ServerState == (int)ServerGameStates.WaitForVotes, 30);
        // The server's stored song keeps the composed notes: row 0 step 3 is on and row 1 step 0,
        // toggled twice, is off.
        var mine = Players.Single(p => p.container == Phone(1).cont).song.songtracks[0];
        Assert.True(mine.tracks[0].notes[3].isActive());
        Assert.False(mine.tracks[1].notes[0].isActive());
        Assert.True(Players.Single(p => p.container == Phone(3).cont).song.songtracks[0].tracks[2].notes[5].isActive());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void J6_Vote()
    {
        ToComposing(3);
        for (int i = 1; i <= 3; i++) Click("phone" + i, "Send");
        Until(() => ServerState == (int)ServerGameStates.WaitForVotes, 30);
        // Voting starts with the A song shown on the host, and the phones have no A button at that
        // moment.
        Until(() => On<ParticleSystem>("host", "ShowA")?.isPlaying == true, 10);
        Assert.Null(On<Button>("phone1", "A"));
        VoteAll("a", "a", "b");
        Until(() => Players.Sum(p => p.points) > 0, 5);
        // Sorted because player order is not fixed. A, A, B gives 300, 150 and 0.
        Assert.Equal(new[] { 300, 150, 0 }, Players.Select(p => p.points).OrderByDescending(p => p));
        var loser = Players.Single(p => p.points == 150);
        // The player left on 150 gets the sad trigger, and scoreEnd plays twice.
        Until(() => loser.Avatar.GetComponent<Animator>().triggers.Contains("sad"), 10);
        Assert.Equal(2, Scenes.Sounds("scoreEnd").Length);

        // A second round of all B votes brings the sorted totals to 900, 300 and 150.
        VoteAll("b", "b", "b");
        Until(() => ServerState == (int)ServerGameStates.ShowWinner, 30);
        Assert.Equal(new[] { 900, 300, 150 }, Players.Select(p => p.points).OrderByDescending(p => p));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void J7_TheWinner()
    {
        ToComposing(3);
        for (int i = 1; i <= 3; i++) Click("phone" + i, "Send");
        // The first vote round is done once more than 300 points exist in total, and only then is
        // the second round cast.
        VoteAll("b", "b", "a");
        Until(() => Players.Sum(p => p.points) > 300, 30);
        VoteAll("a", "a", "a");
        Until(() => ServerState == (int)ServerGameStates.ShowWinner, 30);
        var ranking = Players.OrderByDescending(p => p.points).ToList();
        // Rows reveal one after another. Row 0 carries the top player's name and points while row
        // 2's name is still hidden, and with three players there is no row 3.
        Until(() => On<ScoreRow>("host", "ScoreRow0") != null && On<ScoreRow>("host", "ScoreRow0").showingDone, 40);
        Assert.Equal(ranking[0].name, On<Text>("host", "ScoreName0").text);
        Assert.Equal(ranking[0].points.ToString(), On<Text>("host", "ScorePoints0").text);
        Assert.False(On<Text>("host", "ScoreName2").enabled);
        Until(() => On<Text>("host", "ScoreName2").enabled, 5);
        Assert.Equal(ranking[2].name, On<Text>("host", "ScoreName2").text);
        Assert.Null(On<ScoreRow>("host", "ScoreRow3"));
        var playback = On<PlaybackEngine>("host", "musicmanager");
        Assert.True(playback.Running());
        // The winner song plays on the host and must end between 28 and 32 simulated seconds after
        // this point.
        double songStart = Engine.Now;
        Until(() => !playback.Running(), 40);
        Assert.InRange(Engine.Now - songStart, 8 * 4 - 4, 8 * 4);
        Engine.Frame();
        Assert.NotNull(On<Text>("host", "ThankYouText"));
        Assert.True(Scenes.Sounds("applause").Length == 1 && Scenes.Sounds("winnerReveal").Length == 1);
        // After the thank-you text the host gets its Host button back, every phone gets Join again
        // and the server stops.
        Until(() => On<Button>("host", "Host") != null, 10);
        Engine.Run(0.2f);
        Assert.All(new[] { 1, 2, 3 }, i => Assert.NotNull(On<Button>("phone" + i, "Join")));
        Assert.False(NetworkServer.active);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FourRoundsOfGameModeZeroAddUpEveryPlayersPoints()
    {
        // Mode 0, whose four rounds are checked against points built up here.
        ToComposing(3, 0);
        // Every player starts at 0, keyed by name.
        var expected = Players.ToDictionary(p => p.name, p => 0);
        for (int round = 0; round < 4; round++)
        {
            Until(() => ServerState == (int)ServerGameStates.WaitForTrackComposition, 60);
            Engine.Frame();
            for (int i = 1; i <= 3; i++) Click("phone" + i, "Send");
            Until(() => ServerState == (int)ServerGameStates.WaitForVotes, 30);
            // Shuffled order: the first player holds A against the second (3 votes x 150), then
            // against the third, who wins 2 x 200 to 200 and the round's (round + 1) x 300.
            var order = Players.ToList();
            // Round 0 adds 650 to the first player and 400 + 300 = 700 to the third. In round 3
            // the third gets 400 + 1200 = 1600.
            expected[order[0].name] += 450 + 200;
            expected[order[2].name] += 400 + (round + 1) * 300;
            VoteAll("a", "a", "a");
            VoteAll("b", "b", "a");
        }
        Until(() => ServerState == (int)ServerGameStates.ShowWinner, 30);
        Assert.Equal(expected, Points());
        // The winner song keeps one songtrack per round.
        Assert.Equal(4, Scenes.Get<Song>(Server, "WinnerSong").songtracks.Count);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void J8_Leaving()
    {
        Lobby(3);
        Assert.Equal(3, Players.Count);
        Click("phone2", "Menu");
        Engine.Frame();
        // Menu opens the drop menu. Disconnect then drops the player from both server lists,
        // clears host slot 2 and returns phone 2 to Join.
        Assert.True(On<Animator>("phone2", "DropMenu").GetBool("visible"));
        Click("phone2", "Disconnect");
        Engine.Run(0.2f);
        Assert.Equal(2, Players.Count);
        Assert.Equal(2, Server.ConnectedPlayers.Count);
        Assert.Null(On<Animator>("host", "JoinedPlayerSlot2").runtimeAnimatorController);
        Assert.NotNull(On<Button>("phone2", "Join"));

        // Leave has the same effect for phone 3.
        Click("phone3", "Leave");
        Engine.Run(0.2f);
        Assert.Single(Server.ConnectedPlayers);
        Assert.NotNull(On<Button>("phone3", "Join"));
        Assert.Empty(Engine.Exceptions);

        Click("phone1", "Menu");
        Click("phone1", "Quit");
        // Quit from the menu asks the engine to quit.
        Assert.True(Engine.QuitRequested);

        var playback = On<PlaybackEngine>("host", "musicmanager");
        playback.Play();
        // StopHost stops the server and the playback started just before, removes the host's
        // SongTrackUI, and phone 1 returns to Join.
        Click("host", "StopHost");
        Assert.False(NetworkServer.active);
        Assert.False(playback.Running());
        Assert.Null(On<TracksTenoriUI>("host", "SongTrackUI"));
        Engine.Run(0.2f);
        Assert.NotNull(On<Button>("phone1", "Join"));
    }
}
