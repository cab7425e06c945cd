using UnityEngine;

/// <summary>
/// Ints cross the network, so reordering members changes what peers receive.
/// </summary>
public enum PlayerGameStates { CharacterSelect, WaitForServerPrompt, ComposeSongTrack, VoteAorB, ComposeWholeSong, GiveInstructionsForSongTrack, GiveVotingInstructions}//network data is transferred via int

/// <summary>
/// Sent as int too; keep the order in step on server and clients.
/// </summary>
public enum ServerGameStates { WaitForPlayersToJoin, GiveInstructionsForSongTrack, WaitForPlayerCompose, ShowCompetitors,
 WaitForVotes, ShowResult, ShowWinner, GiveInstructionsForWholeSong, GiveVotingInstructions}//network data is transferred via int
