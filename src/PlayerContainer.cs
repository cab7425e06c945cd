/*
 * Holds one player's networked lobby and game state as replicated fields, which clients change by
 * sending commands to the server. Start runs only on the local player's copy: it clears character,
 * ready and change, finds the music manager, hands this container to the player script, and then
 * marks itself initialized. The server's values reach every client, and the plain getters read
 * those replicated values. Two int-list helpers and a string-list helper copy the synced lists
 * into ordinary arrays or lists, so callers work with a snapshot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class PlayerContainer : NetworkBehaviour
{
    public GameObject localPlayer;
    public GameObject musicManager;
    private PlaybackEngine playbackEngine;
    private float time;


    /// <summary>
    /// The commands are sent only from the local player's copy. CmdLocalInitialize is sent last,
    /// after the reset commands and after the player script has received this container.
    /// </summary>
    void Start()
    {
        if (isLocalPlayer)
        {
            CmdSetCharacter(null);
            CmdSetReadyState(false);
            CmdSetChange(false);
            

            musicManager = GameObject.FindGameObjectWithTag("musicmanager");
            // This throws if no object tagged Player exists or if that object has no PlayerScript,
            // because FindGameObjectWithTag then returns null.
            GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>().InitializeContainer(this);
            CmdLocalInitialize(true);
        }
        else
        {

        }
    }

    [SyncVar]
    public bool TimeRunningOut;
    /// <summary>
    /// Command bodies run on the server, so each Cmd setter below changes the field there, and the
    /// new value is then copied out to clients.
    /// </summary>
    [Command]
    public void CmdSetTimeRunningOut(bool b)
    {
        TimeRunningOut = b;
    }

    [SyncVar]
    public int JoinedPlayers;
    [SyncVar]
    public int JoinedReadyPlayers;
    [SyncVar]
    public bool StartGame;
    [Command]
    public void CmdStartGame(bool b)
    {
        StartGame = b;
    }

    [SyncVar]
    public bool isCaptain;

    [SyncVar]
    public string playerName = string.Empty;

    [Command]
    public void CmdSetName(string n)
    {
        playerName = n;
    }

    [SyncVar]
    public bool skipInstructions;
    [Command]
    public void CmdSetSkipInstructinos(bool b)
    {
        skipInstructions = b;
    }


    [SyncVar]
    private bool localInitialized = false;
    [Command]
    public void CmdLocalInitialize(bool value)
    {
        localInitialized = value;
    }
    public bool HasLocalInitialized()
    {
        return localInitialized;
    }
    

    [SyncVar]
    public SyncListInt arrayStuffi = new SyncListInt();
    
    /// <summary>
    /// The list is cleared before it is refilled, so it is replaced rather than appended to. For
    /// example, [1,2] followed by [3] gives [3], not [1,2,3].
    /// </summary>
    [Command]
    public void CmdSetArray(int[] arr)
    {
        arrayStuffi.Clear();
        for (int i = 0; i < arr.Length; i++)
        {
            arrayStuffi.Add(arr[i]);
        }
    }

    [SyncVar]
    public bool initChange = default;
    [Command]
    public void CmdSetChange(bool _initChange)
    {
        initChange = _initChange;
    }

    [SyncVar]
    public int gameState = -1;   //-1 = nothing, 0 = thinking, 1 = whispering;
    [Command]
    public void CmdSetGameState(int value)
    {
        gameState = value;
    }
    public int GameState()
    {
        return gameState;
    }

    [SyncVar]
    public int ID = -1;
    [SyncVar]
    public string vote = "?";


    [Command]
    public void CmdSetVote(string _vote)
    {
        vote = _vote;
    }

    [Command]
    public void CmdSetID(int _id)
    {
        ID = _id;
    }



    [SyncVar]
    public string playerCharacter;

    [Command]
    public void CmdSetCharacter(string chara)
    {
        playerCharacter = chara;
    }

    [SyncVar]
    public SyncListString selectedCharacters = new SyncListString();

    [Command]
    public void CmdSelectedCharacters(string[] arr)
    {
        selectedCharacters.Clear();

        foreach(string i in arr)
        {
            selectedCharacters.Add(i);
        }
    }


    /// <summary>
    /// The names are copied into a new List, so callers can change it without touching the synced
    /// list. If enumeration throws, the exception is logged and an empty list is returned.
    /// </summary>
    public List<string> GetSelectedCharacters()
    {
        try
        {
            List<string> myresult = new List<string>();

            foreach(string i in selectedCharacters)
            {
                myresult.Add(i);
            }

            return myresult;
        }
        catch(System.Exception e)
        {
            Debug.Log(e);

            return new List<string>();
        }
    }


    [SyncVar]
    public bool isReady = false;

    [Command]
    public void CmdSetReadyState(bool _isReady)
    {
        isReady = _isReady;
    }


    public string GetCharacterName()
    {
        return playerCharacter;
    }


    internal object getVote()
    {
        return vote;
    }

    internal bool InitChange()
    {
        return initChange;
    }

    /// <summary>
    /// The synced list is copied into a new array of the same length, so an empty list gives a
    /// zero-length array.
    /// </summary>
    internal int[] getArray()
    {
        int[] arr = new int[arrayStuffi.Count];

        for (int i = 0; i < arrayStuffi.Count; i++)
        {
            arr[i] = arrayStuffi[i];
        }

        return arr;
    }

    /// <summary>
    /// This uses the same clear-and-refill as CmdSetArray, but it runs on the calling side instead
    /// of going through a command.
    /// </summary>
    internal void SetArrayStuff(int[] arr)
    {
        arrayStuffi.Clear();
        for (int i = 0; i < arr.Length; i++)
        {
            arrayStuffi.Add(arr[i]);
        }

    }
}
