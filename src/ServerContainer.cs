/*
 * Runs the server side of a networked music game as a frame-driven state machine. Start registers
 * handlers for connect, disconnect, ready and add-player messages, and Update dispatches on the
 * integer GAME_STATE each frame. ChangeGameState runs exit steps for the old state and then entry
 * steps for the new one, pushing gameState values and initChange flags to each PlayerContainer.
 * All timed pauses share one Timer: Wait starts it, Waiting reports it still running, and
 * OnWaitEnd reports it active but stopped. Ready players become PlayerData entries, compose one
 * song track per ROUND, and then face pairwise votes; each round's winning track is added to
 * WinnerSong, which plays over the final scoreboard.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

using System;
using System.Collections.Generic;
using System.Linq;

public class ServerContainer : NetworkBehaviour
{

    public GameObject DebugText;
    public GameObject musicManager;
    /// <summary>
    /// Assigned in Start only when an object tagged musicmanager exists; it plays each competing
    /// track during voting and WinnerSong at the end.
    /// </summary>
    private PlaybackEngine playbackEngine;
    /// <summary>
    /// Gains one track per round in the NewRound voting substate, namely the track of the player at
    /// winningIndex, and is loaded for playback when ShowWinner is entered.
    /// </summary>
    private Song WinnerSong;
    /// <summary>
    /// Set in StartVotingSession from players[winningIndex] and players[compareIndex], swapped by
    /// A_WON so the current round leader stays on the side it won on; B is filled the same way.
    /// </summary>
    private PlayerData A;
    private PlayerData B;
    public GameObject ShowA;
    public GameObject ShowB;
    public GameObject VotingText;
    /// <summary>
    /// Index into players of the current leader of the voting round, reset to 0 when WaitForVotes
    /// is entered and moved only when a challenger wins.
    /// </summary>
    private int winningIndex;
    /// <summary>
    /// Index into players of the next challenger; it starts at 1 and is incremented after every
    /// pairing, so a round with n players runs n - 1 pairings before compareIndex equals
    /// players.Count.
    /// </summary>
    private int compareIndex;
    /// <summary>
    /// Substeps of WaitForVotes, stored as an int in VOTING_SUBSTATE; each pairing cycles from
    /// StartVotingSession to NewRound, and the last pairing goes on to ShowWinnerOfVotingRound.
    /// </summary>
    enum VotingSubStates
    {
        StartVotingSession,
        PlaySongA,
        PlaySongB,
        GetVotes,
        CalculatePoints,
        DisplayPoints,
        NewRound,
        ShowWinnerOfVotingRound
    };

    public GameObject LobbyUI;
    public GameObject ScoresUI;
    public List<GameObject> ScoreList;
    public GameObject SongInstructionsText;
    public GameObject SimpleTimer;
    public GameObject CountDown;
    public GameObject ReadyPlayerPanel;
    public GameObject CurtainUI;
    public AudioSource LobbyMusic;
    public GameObject Annouser;
    public GameObject MenuBackground;
    public GameObject PlayerAvatar;
    public GameObject ScoreRollerA;
    public GameObject ScoreRollerB;
    public GameObject HeadphonesOn;
    public GameObject HeadphonesOff;
    public Dropdown GameModeSelect;
    public AudioClip Applause;
    public AudioClip WinnerReveal;
    public GameObject ThankYouText;

    /// <summary>
    /// Set by SetSettings from the game mode dropdown; ChangeGameState uses it to size a random
    /// instrument set and to decide whether headphones are shown after a round.
    /// </summary>
    public int MAXROUNDS;
    /// <summary>
    /// Passed to PlayerData.SetSong for every newly ready player, so it must be filled before
    /// players ready up.
    /// </summary>
    public Instrument[] instrumentSet;
    public Sprite UIMask;

    private NetworkManager networkManager;

    /// <summary>
    /// One shared buffer: every add-player message is read into it in place before its fields are
    /// used.
    /// </summary>
    private static UnityEngine.Networking.NetworkSystem.AddPlayerMessage s_AddPlayerMessage = new UnityEngine.Networking.NetworkSystem.AddPlayerMessage();

    [Obsolete("Please use ConnectedPlayers or ConnectedReadyPlayers")]
    public List<GameObject> playerContainers = new List<GameObject>();

    /// <summary>
    /// Holds the PlayerContainer of every spawned player, in spawn order; the lobby reads isReady,
    /// character picks and the captain flag from it.
    /// </summary>
    public List<PlayerContainer> ConnectedPlayers = new List<PlayerContainer>();
    /// <summary>
    /// Holds players that became ready in the lobby, in the order they did; the list index picks
    /// their lobby slot, and index 0 becomes captain.
    /// </summary>
    public List<PlayerContainer> ConnectedReadyPlayers = new List<PlayerContainer>();
    /// <summary>
    /// One PlayerData per ready player, linked to its container by ID. The list is reshuffled
    /// before each vote and sorted by points before the final screen, so indices are only stable
    /// within one phase.
    /// </summary>
    private List<PlayerData> players = new List<PlayerData>();
    /// <summary>
    /// Starts at 1 and grows by one per spawned player; IDs are not reused, and disconnect handling
    /// finds the leaving player's entries by this ID.
    /// </summary>
    private int nextPlayerID = 1;
    /// <summary>
    /// Rebuilt from scratch every lobby frame and copied into each container, so each client sees
    /// which characters are taken.
    /// </summary>
    private List<string> selectedCharacters = new List<string>();
    int VOTING_SUBSTATE;
    int SHOW_WINNER_SUBSTATE;
    /// <summary>
    /// True when A received at least as many votes as B, so ties go to A; it is set true on
    /// entering WaitForVotes so the first pairing puts players[0] on side A.
    /// </summary>
    bool A_WON;

    /// <summary>
    /// Found by tag in Start and again in the lobby if empty; slot i shows
    /// ConnectedReadyPlayers[i].
    /// </summary>
    private GameObject[] joinedPlayerSlots;
    /// <summary>
    /// Indexed by player position during composition, so it needs at least players.Count entries.
    /// </summary>
    private GameObject[] readyPlayers;
    /// <summary>
    /// Shared by every Wait overload and by Waiting, OnWaitEnd and ForceWaitEnd; CountDownTimer is
    /// a separate 60-second composition limit.
    /// </summary>
    private Timer Timer;
    private Timer CountDownTimer;
	private Text debugtext;
	/// <summary>
	/// Holds a ServerGameStates value as an int; change it only through ChangeGameState so the exit
	/// and entry steps run.
	/// </summary>
	private int GAME_STATE;
	/// <summary>
	/// Stays -1 until the lobby is left, then serves as the 0-based index into each song's
	/// songtracks and grows by one as each WaitForVotes is exited.
	/// </summary>
	public int ROUND;
    private float time;

    int currentSongIndex = 0;




    void Start()
    {
        MenuBackground.SetActive(false);
        WinnerSong = new Song();
        LobbyMusic.gameObject.SetActive(true);
        // Both timers are fetched before ChangeGameState at the end of Start, because its entry
        // step for WaitForPlayers calls Wait on Timer.
        Timer = SimpleTimer.GetComponent<Timer>();
        CountDownTimer = CountDown.GetComponent<Timer>();
        networkManager = GameObject.FindGameObjectWithTag("networkmanager").GetComponent<NetworkManager>();
		debugtext = DebugText.GetComponent<Text>();
		// Stays -1 through the lobby; the exit step of WaitForPlayers sets it to 0.
		ROUND = -1;
        NetworkServer.RegisterHandler(MsgType.Connect, OnServerConnectInternal);
        NetworkServer.RegisterHandler(MsgType.Disconnect, OnServerDisconnectInternal);
        NetworkServer.RegisterHandler(MsgType.Ready, OnServerReadyMessageInternal);
        NetworkServer.RegisterHandler(MsgType.AddPlayer, OnServerAddPlayerMessageInternal);


        musicManager = GameObject.FindGameObjectWithTag("musicmanager");
        if (musicManager != null)
        {
            playbackEngine = musicManager.GetComponent<PlaybackEngine>();
            playbackEngine.Stop();
        }
        LobbyUI.SetActive(true);
        // The panel is shown for a moment because FindGameObjectsWithTag finds only active
        // objects; the ready slots are collected and the panel is hidden again.
        ReadyPlayerPanel.SetActive(true);
        joinedPlayerSlots = GameObject.FindGameObjectsWithTag("joinedPlayerSlot");
        readyPlayers = GameObject.FindGameObjectsWithTag("PlayerReadySlot");
        Debug.Log(readyPlayers.Length);
        ReadyPlayerPanel.SetActive(false);
        // The game mode is applied before the first state change so that MAXROUNDS and
        // instrumentSet are set when players are created.
        SetSettings();
        ChangeGameState((int)ServerGameStates.WaitForPlayers);
    }

    /// <summary>
    /// Applies the NetworkManager's maxDelay to the new connection and, when an online scene is set
    /// that differs from the offline scene, sends the client a Scene message naming it, before
    /// calling OnServerConnect.
    /// </summary>
    internal void OnServerConnectInternal(NetworkMessage netMsg)
    {
        if (LogFilter.logDebug) { Debug.Log("NetworkManager:OnServerConnectInternal"); }

        netMsg.conn.SetMaxDelay(networkManager.maxDelay);

        if (networkManager.onlineScene != string.Empty && networkManager.onlineScene != networkManager.offlineScene)
        {
            UnityEngine.Networking.NetworkSystem.StringMessage msg = new UnityEngine.Networking.NetworkSystem.StringMessage(networkManager.onlineScene);
            netMsg.conn.Send(MsgType.Scene, msg);
        }

        OnServerConnect(netMsg.conn);
    }

    internal void OnServerDisconnectInternal(NetworkMessage netMsg)
    {
        if (LogFilter.logDebug) { Debug.Log("NetworkManager:OnServerDisconnectInternal"); }
        OnServerDisconnect(netMsg.conn);
    }

    internal void OnServerReadyMessageInternal(NetworkMessage netMsg)
    {
        if (LogFilter.logDebug) { Debug.Log("NetworkManager:OnServerReadyMessageInternal"); }
        OnServerReady(netMsg.conn);
    }

    /// <summary>
    /// A nonzero msgSize means the client attached extra data, which is wrapped in a NetworkReader;
    /// both overloads end in OnServerAddPlayerInternal, which ignores that data.
    /// </summary>
    internal void OnServerAddPlayerMessageInternal(NetworkMessage netMsg)
    {
        if (LogFilter.logDebug) { Debug.Log("NetworkManager:OnServerAddPlayerMessageInternal"); }

        netMsg.ReadMessage(s_AddPlayerMessage);

        if (s_AddPlayerMessage.msgSize != 0)
        {
            NetworkReader reader = new NetworkReader(s_AddPlayerMessage.msgData);
            OnServerAddPlayer(netMsg.conn, s_AddPlayerMessage.playerControllerId, reader);
        }
        else
        {
            OnServerAddPlayer(netMsg.conn, s_AddPlayerMessage.playerControllerId);
        }
    }

    public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId, NetworkReader extraMessageReader)
    {
        OnServerAddPlayerInternal(conn, playerControllerId);
    }

    public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
    {
        OnServerAddPlayerInternal(conn, playerControllerId);
    }

    /// <summary>
    /// Refuses to spawn when the NetworkManager has no player prefab, the prefab lacks a
    /// NetworkIdentity, or the connection already has a live object at that controller id;
    /// otherwise it spawns the prefab at the origin and registers it.
    /// </summary>
    private void OnServerAddPlayerInternal(NetworkConnection conn, short playerControllerId)
    {
        if (networkManager.playerPrefab == null)
        {
            if (LogFilter.logError) { Debug.LogError("The PlayerPrefab is empty on the NetworkManager. Please setup a PlayerPrefab object."); }
            return;
        }

        if (networkManager.playerPrefab.GetComponent<NetworkIdentity>() == null)
        {
            if (LogFilter.logError) { Debug.LogError("The PlayerPrefab does not have a NetworkIdentity. Please add a NetworkIdentity to the player prefab."); }
            return;
        }

        if (playerControllerId < conn.playerControllers.Count)
        {
            if (conn.playerControllers[playerControllerId].IsValid && conn.playerControllers[playerControllerId].gameObject != null)
            {
                if (LogFilter.logError) { Debug.LogError("There is already a player at that playerControllerId for this connections."); }
                return;
            }
        }

        GameObject player = (GameObject)Instantiate(networkManager.playerPrefab, Vector3.zero, Quaternion.identity);
        NetworkServer.AddPlayerForConnection(conn, player, playerControllerId);
        // The new ID and the ConnectedPlayers entry are taken from the connection's first player
        // controller.
        conn.playerControllers[0].gameObject.GetComponent<PlayerContainer>().ID = nextPlayerID;
        nextPlayerID++;
        ConnectedPlayers.Add(conn.playerControllers[0].gameObject.GetComponent<PlayerContainer>());
        
    }

    /// <summary>
    /// Marks the connection ready whether or not it already has a player object; the branches
    /// differ only in logging.
    /// </summary>
    public virtual void OnServerReady(NetworkConnection conn)
    {
        if (conn.playerControllers.Count == 0)
        {
            // this is now allowed as it allows an add-player message with custom data to arrive before ready.
            if (LogFilter.logDebug) { Debug.Log("Ready with no player object"); }
        } else
        {
            Debug.Log("MIKÄS PERKELE TÄÄ ON?!");
        }
        NetworkServer.SetClientReady(conn);
    }

    public virtual void OnServerConnect(NetworkConnection conn)
    {
        Debug.Log("PELAAAJAAA TULEEEE HUHUASHUASHUDASD");
    }

    /// <summary>
    /// Connections that never got a player object return at once. Otherwise the leaving player's ID
    /// is read from its container and used to remove it from players, ConnectedPlayers and, if it
    /// was ready, ConnectedReadyPlayers, before its objects are destroyed.
    /// </summary>
    public virtual void OnServerDisconnect(NetworkConnection conn)
    {
        if (conn.playerControllers.Count == 0)
            return;
        int disconnectingPlayerID = conn.playerControllers[0].gameObject.GetComponent<PlayerContainer>().ID;
        PlayerData disconnectingPlayerAvatar = players.FirstOrDefault(p => p.ID.Equals(disconnectingPlayerID));

        if (disconnectingPlayerAvatar != null)
        {
            // The avatar is hidden rather than destroyed.
            disconnectingPlayerAvatar.Avatar.SetActive(false);
        }
        players.Remove(players.FirstOrDefault(p => p.ID.Equals(disconnectingPlayerID)));
        ConnectedPlayers.Remove(ConnectedPlayers.FirstOrDefault(p => p.ID.Equals(disconnectingPlayerID)));
        if (conn.playerControllers[0].gameObject.GetComponent<PlayerContainer>().isReady == true)
        {
            ConnectedReadyPlayers.Remove(ConnectedReadyPlayers.FirstOrDefault(p => p.ID.Equals(disconnectingPlayerID)));
        }
        // Every lobby slot is blanked, not only the leaving player's; while GAME_STATE is
        // WaitForPlayers, the lobby loop repaints slots from ConnectedReadyPlayers each frame.
        foreach (GameObject slot in joinedPlayerSlots)
        {
            slot.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            slot.GetComponent<Image>().sprite = null;
            slot.GetComponentInChildren<Text>().text = string.Empty;
            slot.GetComponent<Animator>().runtimeAnimatorController = null;
        }

        Debug.Log("PlayerDisconnects");
        NetworkServer.DestroyPlayersForConnection(conn);
    }

    // Update is called once per frame
    void Update()
    {
        // AllSkip stays true only if every player has skipInstructions set; with no players it is
        // also true, so the announcer's audio is stopped.
        bool AllSkip = true;
        foreach (PlayerData p in players)
        {
            if (!p.container.skipInstructions && AllSkip)
            {
                AllSkip = false;
            }
        }
        if (AllSkip)
        {
            Annouser.GetComponent<AudioSource>().Stop();
        }

		debugtext.text = "STATE:" + GAME_STATE + " " + ((ServerGameStates)GAME_STATE).ToString() + "\n";
		// Each state has a per-frame handler; states left empty here simply idle until something
		// calls ChangeGameState.
		switch (GAME_STATE)
		{
			case (int)ServerGameStates.WaitForPlayers:
				WaitForPlayersToJoin();
				break;
			case (int)ServerGameStates.InctructionsForSongTrack:
				GiveInstructionsForSongTrack();
				break;
			case (int)ServerGameStates.WaitForTrackComposition:
				WaitForPlayerCompose();
				break;
            case (int)ServerGameStates.ShowCompeting:
                ShowCompetitors();
                break;
            case (int)ServerGameStates.WaitForVotes:
                WaitForVotes();
                break;
            case (int)ServerGameStates.ShowResults:
                ShowResult();
                break;
            case (int)ServerGameStates.ShowWinner:
                ShowWinner();
                break;
            case (int)ServerGameStates.InstructionsForWholeSong:
                GiveInstructionsForWholeSong();
                break;
            case (int)ServerGameStates.GiveVotingInstructions:
                GiveVotingInstructions();
                break;
            default:
                break;
		}

		// Hiding a stopped Timer after the handler has run means OnWaitEnd can be true for at most
		// one handler call per wait; a check that misses that frame sees no wait end until Wait is
		// called again.
		if(!Timer.running)
		{
			Timer.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// All three overloads show the Timer, set whether its countdown text is visible, and start it;
	/// this one takes fractional seconds, and Wait(int) always shows the text.
	/// </summary>
	void Wait(float time, bool show)
	{
		Timer.gameObject.SetActive(true);
		Timer.timeLeftText.enabled = show;
		Timer.setTimer(time);
		Timer.StartTimer();
	}

	void Wait(int p)
	{
		Timer.gameObject.SetActive(true);
		Timer.timeLeftText.enabled = true;
		Timer.setTimer(p);
		Timer.StartTimer();
	}

	void Wait(int p, bool show)
	{
		Timer.gameObject.SetActive(true);
		Timer.timeLeftText.enabled = show;
		Timer.setTimer(p);
		Timer.StartTimer();
	}
    void GiveInstructionsForWholeSong()
    {
        
    }

    /// <summary>
    /// Steps SHOW_WINNER_SUBSTATE through 0 to 7, one step per frame unless a step waits on the
    /// curtain or on audio; any step that calls Wait is held off by the Waiting check until that
    /// timer stops. By the time this runs, players has been sorted by points, so players[0] is the
    /// top scorer.
    /// </summary>
    void ShowWinner()
    {
        if (Waiting())
            return;
        switch (SHOW_WINNER_SUBSTATE)
        {
            case 0:
                // Nothing starts until the curtain opened by the entry step of ShowWinner has
                // finished opening.
                if (CurtainUI.GetComponent<Curtain_handler>().IsOpened())
                {
                    LobbyMusic.PlayOneShot(WinnerReveal);
                    Wait(6, false);
                    SHOW_WINNER_SUBSTATE++;
                }
                break;

            case 1:
                // Vector3.one * 0 is the zero vector, so the avatar is placed at local position
                // (0, -100, 0).
                players[0].Avatar.transform.localPosition = Vector3.one * 0 + new Vector3(0, -100f, 0);
                players[0].Avatar.GetComponent<SpriteRenderer>().enabled = true;
                Wait(1, false);
                SHOW_WINNER_SUBSTATE++;
                break;

            case 2:
                players[0].Avatar.GetComponent<Animation_controller>().win();
                SHOW_WINNER_SUBSTATE++;
                break;


            case 3:
                // Waits for the win animation's sound on the avatar to finish before the applause.
                if (!players[0].Avatar.GetComponent<AudioSource>().isPlaying)
                {
                    SHOW_WINNER_SUBSTATE++;
                    LobbyMusic.PlayOneShot(Applause);
                    Wait(7, false);
                }
                break;

            case 4:
                ScoresUI.SetActive(true);
                ScoresUI.transform.GetChild(0).GetComponent<Animator>().SetBool("Visible", true);
                Wait(2, false);
                SHOW_WINNER_SUBSTATE++;
                
                break;

            case 5:
				// Plays WinnerSong, loaded on entry to ShowWinner, and starts revealing the first
				// score row.
				playbackEngine.Play(8);
				ScoreList[0].GetComponent<ScoreRow>().setShow(true);
                SHOW_WINNER_SUBSTATE++;
                break;
            case 6:
                // The rows keep being revealed on every frame until playback ends; after that the
                // scoreboard hides, the thank-you text shows, and a 6-second wait leads to the
                // last step.
                if (!playbackEngine.Running())
                {
                    ScoresUI.transform.GetChild(0).GetComponent<Animator>().SetBool("Visible", false);
                    SHOW_WINNER_SUBSTATE++;
                    ThankYouText.SetActive(true);
                    Wait(6, false);
                }
                // Reveals the rows one at a time: a row starts once the active row above it
                // reports showingDone. The loop stops one short of the end because it reads row i
                // + 1.
                for (int i = 0;i < ScoreList.Count - 1; i++)
                {
                    if (ScoreList[i].activeInHierarchy)
                    {
                        if (ScoreList[i].GetComponent<ScoreRow>().showingDone && !ScoreList[i + 1].GetComponent<ScoreRow>().showingDone)
                        {
                            ScoreList[i + 1].GetComponent<ScoreRow>().setShow(true);
                        }
                    }
                }
                break;
             case 7:
				// Shuts down hosting, destroys the NetworkManager object and loads ReleaseScene,
				// which ends this server session.
				networkManager.StopHost();
				Destroy(networkManager.gameObject);
				SceneManager.LoadScene("ReleaseScene");
                
                break;

        }
    }

    void ShowResult()
    {
        
    }

    /// <summary>
    /// Runs one pairing at a time between the round leader and the next challenger. Example with
    /// A_WON true, winningIndex 0 and compareIndex 1: A is players[0] and B is players[1]. If B
    /// wins, winningIndex becomes 1 and compareIndex 2, so the next pairing has A as players[2] and
    /// B as players[1]. Every Wait call here holds the next substate off through the Waiting check
    /// at the top.
    /// </summary>
    void WaitForVotes()
    {
        if (Waiting())
            return;

        switch (VOTING_SUBSTATE)
        {
            case (int)VotingSubStates.StartVotingSession:
				
                if (CurtainUI.GetComponent<Curtain_handler>().IsOpened())
                {
					if (ShowA.activeInHierarchy)
						if (!ShowA.GetComponent<GreynoteController>().visible)
                            ShowA.GetComponent<GreynoteController>().visible = true;
					if (ShowB.activeInHierarchy)
						if (!ShowB.GetComponent<GreynoteController>().visible)
                            ShowB.GetComponent<GreynoteController>().visible = true;
					// Votes are reset to "?" at the start of each pairing, so a vote from an
					// earlier pairing cannot count again.
					foreach (PlayerData p in players)
                    {
                        p.container.vote = "?";
                    }
                    if (A_WON)
                    {
                        A = players[winningIndex];
                        B = players[compareIndex];
                    }
                    if (!A_WON)
                    {
                        A = players[compareIndex];
                        B = players[winningIndex];
                    }
                    Wait(2, false);
                    VotingText.SetActive(true);
                    VOTING_SUBSTATE = (int)VotingSubStates.PlaySongA;
                }
                break;


            case (int)VotingSubStates.PlaySongA:
				// The particle system also acts as a phase flag. On a frame with playback idle and
				// particles off, the track is loaded and both are started; on a later frame with
				// playback idle and particles still on, the track has ended, so the particles stop
				// and side B is next.
				if (!playbackEngine.Running() && !ShowA.GetComponent<ParticleSystem>().isPlaying)
				{
					playbackEngine.LoadSong(A.song.songtracks[ROUND]);
					playbackEngine.Play(2);
					ShowA.GetComponent<ParticleSystem>().Play();
				}
				else if (!playbackEngine.Running() && ShowA.GetComponent<ParticleSystem>().isPlaying)
				{
					ShowA.GetComponent<ParticleSystem>().Stop();
					VOTING_SUBSTATE = (int)VotingSubStates.PlaySongB;
					Wait(2, false);
				}
				break;

            case (int)VotingSubStates.PlaySongB:
				if (!playbackEngine.Running() && !ShowB.GetComponent<ParticleSystem>().isPlaying)
				{
					playbackEngine.LoadSong(B.song.songtracks[ROUND]);
					playbackEngine.Play(2);
					ShowB.GetComponent<ParticleSystem>().Play();
				}
				else if (!playbackEngine.Running() && ShowB.GetComponent<ParticleSystem>().isPlaying)
				{
					ShowB.GetComponent<ParticleSystem>().Stop();
					VOTING_SUBSTATE = (int)VotingSubStates.GetVotes;
					Wait(2, false);
					// Any player who has not voted by the end of track B is marked "e".
					foreach (PlayerData p in players)
					{
						if (p.container.vote.Equals("?"))
						{
							p.container.vote = "e";
						}
					}
				}
				break;
            case (int)VotingSubStates.GetVotes:
                // The substate advances only when every vote is "a" or "b"; a "?" or "e" keeps it
                // waiting, and an empty players list advances at once.
                bool notdone = false;
                foreach (PlayerData p in players)
                {
                    if (!p.container.vote.Equals("a") && !p.container.vote.Equals("b"))
                        notdone = true;
                }
                if (!notdone)
                    VOTING_SUBSTATE = (int)VotingSubStates.CalculatePoints;
                break;
            case (int)VotingSubStates.CalculatePoints:
                int asd = 0;
                int fgh = 0;
                int aPointsToA = 0;
                int bPointsToB = 0;
                foreach (PlayerData p in players)
                {
                    if (p.container.vote.Equals("a"))
                        asd += 1;
                    if (p.container.vote.Equals("b"))
                        fgh += 1;
                }
                // Each vote is worth 100 + 50 * compareIndex, read before the increment below. For
                // example, at compareIndex 2, three votes for A give A 3 * 200 = 600 points.
                aPointsToA = asd * (100 + (compareIndex * 50));
                bPointsToB = fgh * (100 + (compareIndex * 50));
                // On a tie A wins. winningIndex changes only when the player who won is the
                // challenger at compareIndex; when the leader wins it stays put.
                if (asd >= fgh)
                {
                    A_WON = true;
                    if (players[compareIndex] == A)
                        winningIndex = compareIndex;
                }
                else
                {
                    A_WON = false;
                    if (players[compareIndex] == B)
                        winningIndex = compareIndex;
                }
                // Incremented before DisplayPoints so that there, compareIndex == players.Count
                // marks the last pairing of the round.
                compareIndex++;

                A.points += aPointsToA;
                B.points += bPointsToB;
                ScoreRollerA.SetActive(true);
                ScoreRollerA.GetComponent<ScoreScroller>().AddScores(aPointsToA);
                ScoreRollerB.SetActive(true);
                ScoreRollerB.GetComponent<ScoreScroller>().AddScores(bPointsToB);
                VOTING_SUBSTATE = (int)VotingSubStates.DisplayPoints;
                Wait(4, false);
                break;
            case (int)VotingSubStates.DisplayPoints:
                // Runs when the 4-second score display ends. Both avatars are moved onto their
                // sides, and on either path the loser's note is hidden and its avatar shown with
                // the sad animation.
                if (OnWaitEnd())
                {
                    A.Avatar.transform.localPosition = ShowA.transform.localPosition;
                    B.Avatar.transform.localPosition = ShowB.transform.localPosition;
					bool NewRound = compareIndex == players.Count;
					ScoreRollerA.SetActive(false);
                    ScoreRollerB.SetActive(false);
                    if(A_WON)
                    {
						if (!NewRound)
							ShowB.GetComponent<GreynoteController>().visible = false;
						if (NewRound)
							ShowB.GetComponent<GreynoteController>().visible = false;
						B.Avatar.GetComponent<SpriteRenderer>().enabled = true;
                        B.Avatar.GetComponent<Animation_controller>().sad();
                    }
                    if(!A_WON)
                    {
						if (!NewRound)
							ShowA.GetComponent<GreynoteController>().visible = false;
						if (NewRound)
							ShowA.GetComponent<GreynoteController>().visible = false;
						A.Avatar.GetComponent<SpriteRenderer>().enabled = true;
                        A.Avatar.GetComponent<Animation_controller>().sad();
                    }
                   
                    Wait(4, false);
                    VOTING_SUBSTATE = (int)VotingSubStates.NewRound;
                }
                break;


            case (int)VotingSubStates.NewRound:
                // Hides both avatars as the wait ends; the exception handler swallows any failure
                // in doing so.
                if (OnWaitEnd())
                {
                    try
                    {
                        B.Avatar.GetComponent<SpriteRenderer>().enabled = false;
                        A.Avatar.GetComponent<SpriteRenderer>().enabled = false;
                    } catch (Exception)
                    {

                    }
                }
                // This check runs even when OnWaitEnd is false, but the Waiting guard has already
                // held the substate until the timer stopped. Any pairing but the last returns
                // straight to StartVotingSession.
                if (compareIndex == players.Count)
                {
                    ShowB.GetComponent<GreynoteController>().visible = false;
                    ShowA.GetComponent<GreynoteController>().visible = false;
                    // The round leader's track becomes part of the final song, and the leader
                    // earns a bonus of (ROUND + 1) * 100 * players.Count. For example, ROUND 1
                    // with 4 players gives 800.
                    WinnerSong.AddSongTrack(players[winningIndex].song.songtracks[ROUND]);
                    int win = (ROUND + 1) * 100 * players.Count;
                    players[winningIndex].points += win;
                    VOTING_SUBSTATE = (int)VotingSubStates.ShowWinnerOfVotingRound;
                    if (A_WON)
                    {
                        ScoreRollerA.SetActive(true);
                        ScoreRollerA.GetComponent<ScoreScroller>().AddScores(win);
                        A.Avatar.GetComponent<SpriteRenderer>().enabled = true;
                        A.Avatar.GetComponent<Animation_controller>().win();
                    }
                    if (!A_WON)
                    {
                        ScoreRollerB.SetActive(true);
                        ScoreRollerB.GetComponent<ScoreScroller>().AddScores(win);
                        B.Avatar.GetComponent<SpriteRenderer>().enabled = true;
                        B.Avatar.GetComponent<Animation_controller>().win();
                    }
                    
                    Wait(4, false);
                }
                else
                    VOTING_SUBSTATE = (int)VotingSubStates.StartVotingSession;
                break;
            case (int)VotingSubStates.ShowWinnerOfVotingRound:
                if (OnWaitEnd())
                {
                    if (A_WON)
                    {
                        ScoreRollerA.SetActive(false);
                        A.Avatar.GetComponent<SpriteRenderer>().enabled = false;
                    }
                    if (!A_WON)
                    {
                        ScoreRollerB.SetActive(false);
                        B.Avatar.GetComponent<SpriteRenderer>().enabled = false;
                    }
                    // The game ends after the round whose index is the last track of players[0]'s
                    // song; otherwise the next track's instructions follow. The exit step of
                    // WaitForVotes increments ROUND during the ChangeGameState call.
                    if (ROUND == players[0].song.songtracks.Count - 1)
                    {
                        ChangeGameState((int)ServerGameStates.ShowWinner);
                        
                    } else
                    {
                        ChangeGameState((int)ServerGameStates.InctructionsForSongTrack);
                    }
                }
                break;
        }
    }
    /// <summary>
    /// True only while the Timer is both visible and counting. OnWaitEnd is its counterpart, true
    /// when the Timer is visible but stopped.
    /// </summary>
    bool Waiting()
    {
        if(Timer.gameObject.activeInHierarchy && Timer.running)
        {
            return true;
        }
        return false;
    }
    void ShowCompetitors()
    {
        // Once the announcer's audio has finished, the curtain is told to close on every frame,
        // and the state moves on when it reports closed.
        if (!Annouser.GetComponent<AudioSource>().isPlaying)
        {
            CurtainUI.GetComponent<Curtain_handler>().Open = false;
            if (CurtainUI.GetComponent<Curtain_handler>().IsClosed())
            {
                ChangeGameState((int)ServerGameStates.InctructionsForSongTrack);
            }
        }
    }
    /// <summary>
    /// Each player that has left PlayerComposing lights up its ready slot with its character
    /// sprite. Players still composing are warned once under 10 seconds remain, and they keep
    /// allDone false.
    /// </summary>
    void WaitForPlayerCompose()
    {
        bool allDone = true;
        for (int i = 0; i < players.Count; i++)
        {
            if (players[i].container.gameState != (int)PlayerGameState.PlayerComposing)
            {
                readyPlayers[i].GetComponent<Image>().color = new Color(255, 255, 255, 255);
                readyPlayers[i].GetComponent<Image>().sprite = players[i].Character;
            }
            else
            {
				if (CountDownTimer.TimeLeft() < 10)
				{
					players[i].container.TimeRunningOut = true;
				}
				allDone = false;
            }
        }
        // && binds tighter than ||, so voting instructions start either when the visible countdown
        // has stopped or when all players are done.
        if (CountDownTimer.gameObject.activeInHierarchy && !CountDownTimer.running || allDone)
        {
            ChangeGameState((int)ServerGameStates.GiveVotingInstructions);
        }
    }
    void GiveVotingInstructions()
    {
        // Moves on when the instruction wait ends or every player is already waiting. The Timer is
        // stopped first, so an instruction wait cut short does not keep running into WaitForVotes,
        // where Waiting would otherwise hold the first substate.
        if (OnWaitEnd() || AllPlayersWaiting())
        {
            ForceWaitEnd();
            ChangeGameState((int)ServerGameStates.WaitForVotes);
        }
    }
    void ForceWaitEnd()
    {
        Timer.GetComponent<Timer>().Stop();
    }
    /// <summary>
    /// An empty players list counts as all waiting.
    /// </summary>
    bool AllPlayersWaiting()
    {
        bool allDone = true;
        foreach(PlayerData player in players)
        {
            if(player.container.gameState != (int)PlayerGameState.PlayerWaitingForSongsToEnd)
            {
                allDone = false;
            }
        }
        return allDone;
    }
    /// <summary>
    /// The instructions end only when every container reports PlayerWaitingForSongsToEnd, no wait
    /// is running, and the curtain is closed. On ROUND 0, entry sets PlayerWaitingForMelody, so
    /// this waits until each container's state has moved on.
    /// </summary>
    void GiveInstructionsForSongTrack()
    {
        bool allPlayersReady = true;
        foreach (PlayerData player in players)
        {
            if (player.container.gameState != (int)PlayerGameState.PlayerWaitingForSongsToEnd)
            {
                allPlayersReady = false;
            }
        }
        if (allPlayersReady && !Waiting() && CurtainUI.GetComponent<Curtain_handler>().IsClosed())
        {
            ChangeGameState((int)ServerGameStates.WaitForTrackComposition);
        }
    }

    void WaitForPlayersToJoin()
    {
        // The curtain opens once the 1.5-second wait set when WaitForPlayers is entered has ended.
        if (OnWaitEnd() && CurtainUI.GetComponent<Curtain_handler>().IsClosed())
        {
            CurtainUI.GetComponent<Curtain_handler>().Open = true;
        }
        if (CurtainUI.GetComponent<Curtain_handler>().IsOpened() && !LobbyMusic.isPlaying)
        {
            LobbyMusic.Play();
        }
        if (joinedPlayerSlots == null || joinedPlayerSlots.Length == 0)
        {
            joinedPlayerSlots = GameObject.FindGameObjectsWithTag("joinedPlayerSlot");
        }

        selectedCharacters.Clear();

        foreach (PlayerContainer connectedPlayer in ConnectedPlayers)
        {
            // A container that has initialized locally and still has gameState -1 is moved into
            // the lobby exactly once, with initChange set so the change is pushed.
            if (connectedPlayer.HasLocalInitialized() && connectedPlayer.gameState.Equals(-1))
            {
                connectedPlayer.initChange = true;
                connectedPlayer.gameState = (int)PlayerGameState.PlayerInGameLobby;
            }
            string characterName = connectedPlayer.GetCharacterName();
            if (characterName != null)
            {
                selectedCharacters.Add(characterName);
            }
        }

        foreach (PlayerContainer connectedPlayer in ConnectedPlayers)
        {
            connectedPlayer.selectedCharacters.Clear();
            foreach (string selectedCharacter in selectedCharacters)
            {
                connectedPlayer.selectedCharacters.Add(selectedCharacter);
            }
        }

        // Each ready player whose GameState() is 0 is added to ConnectedReadyPlayers and given an
        // avatar under ServerUICanvas and a PlayerData whose song is built from instrumentSet. Its
        // gameState is then set to PlayerWaitingForSongsToEnd in the same step.
        for (int i = 0; i < ConnectedPlayers.Count; i++)
        {
            if (joinedPlayerSlots != null && joinedPlayerSlots.Length > 0 && ConnectedPlayers[i].isReady)
            {
                if (ConnectedPlayers[i].GameState().Equals(0))
                {
                    ConnectedPlayers[i].initChange = true;
                    ConnectedPlayers[i].gameState = (int)PlayerGameState.PlayerWaitingForSongsToEnd;
                    ConnectedReadyPlayers.Add(ConnectedPlayers[i]);
                    Debug.Log("players " + ConnectedReadyPlayers.Count);
                    GameObject playerAvatar = Instantiate(PlayerAvatar);
                    GameObject Canvas = GameObject.Find("ServerUICanvas");
                    playerAvatar.transform.SetParent(Canvas.transform);
                    playerAvatar.transform.localScale = Vector3.one * 15;
                    PlayerData data = new PlayerData(ConnectedPlayers[i], playerAvatar);
                    data.SetSong(instrumentSet);
                    data.Avatar.GetComponent<Animation_controller>().basic();
                    data.Avatar.GetComponent<SpriteRenderer>().enabled = false;
                    players.Add(data);
                }
                
            }
        }
        // Slots are painted in ready order, so joinedPlayerSlots needs at least as many entries as
        // there are ready players. The first ready player is captain and gets the joined and ready
        // counts.
        for (int i = 0; i < ConnectedReadyPlayers.Count; i++)
        {
            if (i == 0)
            {
                ConnectedReadyPlayers[i].isCaptain = true;
                ConnectedReadyPlayers[i].JoinedPlayers = ConnectedPlayers.Count;
                ConnectedReadyPlayers[i].JoinedReadyPlayers = ConnectedReadyPlayers.Count;
            }
            PlayerData Player = players.FirstOrDefault(p => p.ID.Equals(ConnectedReadyPlayers[i].ID));
            GameObject playerAvatar = Player.Avatar;

            // An avatar with an animator controller is shown animated in the slot at scale 14;
            // otherwise the slot shows a static sprite loaded from Resources by playerCharacter,
            // with the player's name, wrapped in asterisks for the captain.
            if (playerAvatar.GetComponent<Animator>().runtimeAnimatorController != null)
            {
                joinedPlayerSlots[i].GetComponent<SpriteRenderer>().enabled = true;
                joinedPlayerSlots[i].transform.localScale = Vector3.one * 14;
                joinedPlayerSlots[i].GetComponent<Animator>().runtimeAnimatorController = playerAvatar.GetComponent<Animator>().runtimeAnimatorController;
                joinedPlayerSlots[i].GetComponent<Image>().enabled = false;
                
            }
            else
            {
                joinedPlayerSlots[i].GetComponent<Image>().enabled = true;
                joinedPlayerSlots[i].transform.localScale = Vector3.one * 1.5f;
                joinedPlayerSlots[i].GetComponent<SpriteRenderer>().enabled = false;
                joinedPlayerSlots[i].GetComponent<Image>().color = new Color(255, 255, 255, 255);
                joinedPlayerSlots[i].GetComponent<Image>().sprite = Resources.Load<Sprite>(ConnectedReadyPlayers[i].playerCharacter);

                joinedPlayerSlots[i].GetComponentInChildren<Text>().text = (i == 0) ? "*" + ConnectedReadyPlayers[i].playerName + "*" : ConnectedReadyPlayers[i].playerName;
            }
        }
        // The lobby ends in the frame the shared Timer stops while the curtain is open. The
        // 5-second start wait is set only when the captain's container has StartGame set and no
        // Timer is showing, so it is not restarted while running.
        if (OnWaitEnd() && CurtainUI.GetComponent<Curtain_handler>().IsOpened())
        {
            ChangeGameState((int)ServerGameStates.ShowCompeting);

        } else
        {
            PlayerContainer kapu = ConnectedPlayers.FirstOrDefault(p => p.isCaptain == true);
            if (kapu != null && kapu.StartGame && !Timer.gameObject.activeInHierarchy)
            {
                LobbyUI.transform.GetChild(0).GetComponent<Text>().text = "The game is starting!";
                Wait(5);
            }
        }
        
    }
    bool OnWaitEnd()
    {
        if (Timer.gameObject.activeInHierarchy && !Timer.running)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// The first switch undoes what the old state showed; GAME_STATE is then replaced, and the
    /// second switch sets up the new state. Callers pass the target state, and the current one is
    /// taken from GAME_STATE.
    /// </summary>
    void ChangeGameState(int STATE)
    {
		switch(GAME_STATE)
		{
			case (int)ServerGameStates.WaitForPlayers:
				Timer.gameObject.SetActive(false);
				ROUND = 0;
                // A random instrument set is drawn only if none exists: one sized by MAXROUNDS
                // when it is positive, and the helper's default set when it is 0.
                if (MAXROUNDS > 0 && instrumentSet == null)
                {
                    instrumentSet = GameObject.FindGameObjectWithTag("InstrumentHelper").GetComponent<InstrumentHelper>().getRandomSet(MAXROUNDS);
                }
                if (MAXROUNDS == 0 && instrumentSet == null)
                {
                    instrumentSet = GameObject.FindGameObjectWithTag("InstrumentHelper").GetComponent<InstrumentHelper>().getRandomSet();
                }
                LobbyMusic.Stop();
				break;
			case (int)ServerGameStates.InctructionsForSongTrack:
                SongInstructionsText.SetActive(false);
                Annouser.GetComponent<SpriteRenderer>().enabled = false;
				Timer.gameObject.SetActive(false);
				break;
			case (int)ServerGameStates.WaitForTrackComposition:

				ReadyPlayerPanel.SetActive(false);
				CountDownTimer.gameObject.SetActive(false);
				
				break;
            case (int)ServerGameStates.ShowCompeting:
                Annouser.GetComponent<SpriteRenderer>().enabled = false;
				LobbyUI.SetActive(false);
                break;
            case (int)ServerGameStates.WaitForVotes:
                CurtainUI.GetComponent<Curtain_handler>().Open = false;
				playbackEngine.Stop();
				VotingText.SetActive(false);
				ShowA.SetActive(false);
                ShowB.SetActive(false);
                // Headphones are shown only if another round follows. For example, with MAXROUNDS
                // 4, leaving the vote of ROUND 3 gives ROUND + 1 == 4, so they stay hidden.
                if (ROUND + 1 != MAXROUNDS)
                {
                    HeadphonesOn.SetActive(true);
                }
                ROUND++;
                break;
            case (int)ServerGameStates.ShowResults:

                break;
            case (int)ServerGameStates.ShowWinner:

                break;
            case (int)ServerGameStates.InstructionsForWholeSong:

                break;
            case (int)ServerGameStates.GiveVotingInstructions:
                for (int i = 0; i < readyPlayers.Length; i++)
                {
                    readyPlayers[i].GetComponent<Image>().sprite = UIMask;
                }
                CountDownTimer.gameObject.SetActive(false);
                break;
            default:
                break;
		}
        GAME_STATE = STATE;
        switch (GAME_STATE)
        {
            

            case (int)ServerGameStates.WaitForPlayers:
                LobbyUI.SetActive(true);
                CurtainUI.SetActive(true);
                // The 1.5-second wait gives WaitForPlayersToJoin its signal to open the curtain.
                Wait(1.5f, false);
                break;
            case (int)ServerGameStates.InctructionsForSongTrack:

                SongInstructionsText.SetActive(true);
                // Each player's track for this ROUND is turned into a matrix and sent to its
                // container. Only ROUND 0 asks players for a melody, and initChange is set after
                // the new gameState so it is pushed.
                for (int i = 0; i < players.Count; i++)
                {
                    players[i].container.SetArrayStuff(SongCreator.MakeSongTrackMatrix(players[i].song.songtracks[ROUND]));
                    if(ROUND == 0)
                    {
                        players[i].container.gameState = (int)PlayerGameState.PlayerWaitingForMelody;
                    } else
                    {
                        players[i].container.gameState = (int)PlayerGameState.PlayerWaitingForSongsToEnd;
                    }
                    players[i].container.initChange = true;
                }
                Wait(5, false);
                break;
            case (int)ServerGameStates.WaitForTrackComposition:
                ReadyPlayerPanel.SetActive(true);
                // Composition is limited to 60 seconds; WaitForPlayerCompose ends it early when
                // everyone is done.
                CountDownTimer.gameObject.SetActive(true);
                CountDownTimer.setTimer(60);
                CountDownTimer.StartTimer();
                for (int i = 0; i < players.Count; i++)
                {
                    players[i].container.gameState = (int)PlayerGameState.PlayerComposing;
                    players[i].container.initChange = true;
                }
                break;
            case (int)ServerGameStates.ShowCompeting:
                Annouser.GetComponent<SpriteRenderer>().enabled = true;
                Annouser.GetComponent<Annouser_controller>().Play(Annouser.GetComponent<Annouser_controller>().pelin_alku);
				LobbyUI.transform.GetChild(0).gameObject.SetActive(false);
                break;
            case (int)ServerGameStates.WaitForVotes:
                foreach (PlayerData p in players)
                {
                    // Every composed array is parsed back into songtracks[ROUND] before voting, so
                    // playback and WinnerSong use the submitted tracks.
                    p.song.songtracks[ROUND] = SongCreator.ParseSongTrack(p.container.getArray());
                    p.container.initChange = true;
                    p.container.gameState = (int)PlayerGameState.PlayerWaitingForVoting;
                    p.container.vote = "?";
                }
                A_WON = true;
                // The shuffle decides the pairing order; the voting indices are reset to the first
                // pair, players[0] against players[1].
                ShufflePlayers();
                ShowA.SetActive(true);
                ShowB.SetActive(true);
                VOTING_SUBSTATE = (int)VotingSubStates.StartVotingSession;
                CurtainUI.GetComponent<Curtain_handler>().Open = true;
				VotingText.SetActive(false);
				playbackEngine.Stop();
				winningIndex = 0;
				compareIndex = 1;
				break;
			case (int)ServerGameStates.ShowResults:

				break;
			case (int)ServerGameStates.ShowWinner:

				// A selection sort orders players by points, highest first, moving only on
				// strictly greater points. For example, points [100, 400, 250] become [400, 100,
				// 250] after i = 0 and [400, 250, 100] after i = 1.
				for (int i = 0; i < players.Count; i++)
				{
					int maxIndex = i;
					for (int j = i + 1; j < players.Count; j++)
					{
						if (players[maxIndex].points < players[j].points)
						{
							maxIndex = j;
						}
					}
					PlayerData temp = players[i];
					players[i] = players[maxIndex];
					players[maxIndex] = temp;
				}

				// Score rows are the children of the scoreboard's second inner child. Rows are
				// filled in rank order, so there must be at least players.Count rows, and rows
				// left empty are hidden.
				ScoreList = new List<GameObject>();
				for (int i = 0; i < ScoresUI.transform.GetChild(0).GetChild(1).childCount; i++)
				{
					ScoreList.Add(ScoresUI.transform.GetChild(0).GetChild(1).GetChild(i).gameObject);
				}
				for (int i = 0; i < players.Count; i++)
				{
					ScoreList[i].GetComponent<ScoreRow>().SetPlayer(players[i]);
				}
				for (int i = 0; i < ScoreList.Count; i++)
				{
					if (ScoreList[i].GetComponent<ScoreRow>().IsEmpty())
					{
						ScoreList[i].SetActive(false);
					}
				}
                SHOW_WINNER_SUBSTATE = 0;
                playbackEngine.LoadSong(WinnerSong);
                CurtainUI.GetComponent<Curtain_handler>().Open = true;
                Wait(2, false);
				break;
			case (int)ServerGameStates.InstructionsForWholeSong:

				break;
			case (int)ServerGameStates.GiveVotingInstructions:
                // The first round gets a 12-second wait and a state that includes feedback on the
                // song track; later rounds wait 3 seconds.
                if (ROUND == 0)
                {
                    foreach (PlayerData p in players)
                    {
                        p.container.initChange = true;
                        p.container.gameState = (int)PlayerGameState.PlayerWaitingForVotingWithSongTrackFeedback;
                    }
                    Wait(12, false);
                } else
                {
                    foreach (PlayerData p in players)
                    {
                        p.container.initChange = true;
                        p.container.gameState = (int)PlayerGameState.PlayerWaitingForVoting;
                    }
                    Wait(3, false);
                    
                }
				break;
			default:
				
				break;
        }
    }
	/// <summary>
	/// Makes 100 random swaps; the int Range excludes its upper bound, and a swap of an index with
	/// itself changes nothing.
	/// </summary>
	public void ShufflePlayers()
    {
        for (int i = 0; i < 100; i++)
        {
            int index1 = UnityEngine.Random.Range(0, players.Count);
            int index2 = UnityEngine.Random.Range(0, players.Count);
            PlayerData temp = players[index1];
            players[index1] = players[index2];
            players[index2] = temp;
        }
    }

    /// <summary>
    /// Dropdown values 0 to 2 set MAXROUNDS and instrumentSet: 0 uses the beatbox set with 4
    /// rounds, 1 a random set of 4, and 2 a random set of 1. Any other value leaves both unchanged.
    /// </summary>
    public void SetSettings()
    {
        switch (GameModeSelect.value)
        {
            

            case 0:
                MAXROUNDS = 4;
                instrumentSet = GameObject.FindGameObjectWithTag("InstrumentHelper").GetComponent<InstrumentHelper>().GetInstrumentSet(StaticHelper.InstrumentSetBeatbox);
                break;

            case 1:
                MAXROUNDS = 4;
                instrumentSet = GameObject.FindGameObjectWithTag("InstrumentHelper").GetComponent<InstrumentHelper>().getRandomSet(MAXROUNDS);
                break;

            case 2:
                MAXROUNDS = 1;
                instrumentSet = GameObject.FindGameObjectWithTag("InstrumentHelper").GetComponent<InstrumentHelper>().getRandomSet(MAXROUNDS);
                break;
        }
    }
}
