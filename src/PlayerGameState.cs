using UnityEngine;

/// <summary>
/// Ints cross the network, so reordering members changes what peers receive.
/// </summary>
public enum PlayerGameState { PlayerInGameLobby, PlayerWaitingForSongsToEnd, PlayerComposing, PlayerWaitingForVoting, ComposeWholeSong, PlayerWaitingForMelody, PlayerWaitingForVotingWithSongTrackFeedback}//network data is transferred via int

/// <summary>
/// Sent as int too; keep the order in step on server and clients.
/// </summary>
public enum ServerGameStates { WaitForPlayers, InctructionsForSongTrack, WaitForTrackComposition, ShowCompeting,
 WaitForVotes, ShowResults, ShowWinner, InstructionsForWholeSong, GiveVotingInstructions}//network data is transferred via int
