/*
 * Drives the mobile player's screens from a game-state number that a networked PlayerContainer
 * shares with the server. Start hides every panel and waits in state -1. InitializeContainer binds
 * the container, and only after that does Update run any state logic. Each frame, Update asks the
 * container whether a state change is pending and, if so, calls ChangeGameState, which first tears
 * down the panels of the old state and then sets up the new one. Update then runs the handler for
 * the current state. Button handlers forward the player's choices to the container's Cmd-prefixed
 * methods.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.UI;


/// <summary>
/// Expects the panel, button and announcer references to be assigned in the Inspector; most methods
/// dereference them without null checks, and only some wrap this in a try that logs.
/// </summary>
public class PlayerScript : MonoBehaviour
{

    //Audio Component for Playing selected songs
    public GameObject musicManager; //MusicManager Game Object
    /// <summary>
    /// Replaced in Start by the component on the object tagged musicmanager; ChangeGameState uses
    /// it to load and stop the song when entering or leaving composing state 2.
    /// </summary>
    public PlaybackEngine playbackEngine; //PlaybackEngine component from MusicMaganer

    /// <summary>
    /// Adjective pool for GetRandomName; with 20 entries here and 17 in second, 340 distinct
    /// default names are possible.
    /// </summary>
    string[] first = { "Great", "Magnificent" , "Yellow", "Blue","Fancy","Naughty","Addicting","Attractive","Beautiful","Dazzling","Muscular","Chubby","Shapely","Shy","Glamorous","Fast","Slow","Furry","Flying","Fuzzy"};
    string[] second = { "Bunny", "Bear", "Duck", "Rabbit", "Dog", "Cat", "Whale", "Narwhal","Manatee","Tortoise","Buffalo","Raindeer","Mantis", "Robot", "Hedgehog", "Spider", "Caterpillar"};
    //Gameobject NameField contains the name of the client GameObject
    public GameObject NameField;
    /// <summary>
    /// Stays null if NameField is not assigned, and is then passed to CmdSetName as it is.
    /// </summary>
    string nameText;
    /// <summary>
    /// Local copy of the game phase: -1 waiting for the container, 0 character select, 1 waiting, 2
    /// composing, 3 voting, 5 and 6 announcer instructions that lead to state 1. Update dispatches
    /// on it, and ChangeGameState reads the old value to tear down panels before storing the new
    /// one.
    /// </summary>
    int GAME_STATE;
    /// <summary>
    /// Rebuilt from the container's array each time state 2 is entered, then handed to the playback
    /// engine.
    /// </summary>
    public Song currentSong;
    /// <summary>
    /// First track of currentSong; read when leaving state 2 or in sendSongTrack to build the
    /// matrix sent to the server. Null until state 2 is entered for the first time.
    /// </summary>
    SongTrack visibleSongTrack;
    int visibleSongTrackIndex;

    /// <summary>
    /// Latch so that HurryUp and alarm mode fire only once per composing round; cleared when
    /// leaving state 2.
    /// </summary>
    bool Panic;

    public GameObject Announcer;

    //UI Panels for Monipieru (Mobile Client)
    public GameObject VotingPanelUI;            // VOTING PROMPT PANEL UI GameObject
    public GameObject sendSongButtonUI;         //send song UI
    public GameObject CharacterSelectUI;        // CHARACTER SELECT UI
    public GameObject WaitCharacterSelectUI;    //CHARACTER WAIT UI
    public GameObject SongTrackUI;              //SONGTRACK LANE UI
    /// <summary>
    /// Character buttons found by tag; DisableSelected looks them up by object name, so those names
    /// must match the pairs it tests.
    /// </summary>
    public GameObject[] Buttons;
    /// <summary>
    /// Only index 0 is used, by CharacterSelect.
    /// </summary>
    public GameObject[] SelectButtons;
    public GameObject MenuBackground;
    public GameObject PlayerAvatar;
    public GameObject SkipInstructionsButton;
    public GameObject DropMenu;
    public GameObject HeadphonesOn;
    public GameObject HeadphonesOff;
    public GameObject PlayButton;
    public GameObject PauseButton;

    /// <summary>
    /// Networked per-player container; null until InitializeContainer runs. Every Cmd call and
    /// every synchronized value read here goes through it.
    /// </summary>
    public PlayerContainer cont;

    public GameObject CharacterImage;

    /// <summary>
    /// Makes sure the captain options are set up at most once during this script's lifetime.
    /// </summary>
    private bool isCaptainInit = false;



    // Use this for initialization
	void Start () {
        // Any exception in this block is only logged, and the remaining steps of Start are
        // skipped.
        try
        {
            musicManager = GameObject.FindGameObjectWithTag("musicmanager"); //Finding MusicManager GameObject
            playbackEngine = musicManager.GetComponent<PlaybackEngine>(); //Getting the PlaybackEngine Component from MusicManager
                                                                          // Disable All UI panels
            VotingPanelUI.SetActive(false);
            sendSongButtonUI.SetActive(false);
            WaitCharacterSelectUI.SetActive(false);
            CharacterSelectUI.SetActive(false);
            SongTrackUI.SetActive(false);
            // Gives the track UI a reference back to this script before any state logic can run.
            SongTrackUI.GetComponent<TracksTenoriUI>().Init(this); //send reference of this to
                                                            //song track ui component

            GAME_STATE = -1;
        }
        catch(Exception e_)
        {
            Debug.Log(e_);
        }
    }

    string GetRandomName()
    {
        
        // Random.Range with int arguments excludes the upper bound, so both indices stay in range;
        // for example, picks of 19 and 13 give "The Fuzzy Robot".
        return "The "+first[UnityEngine.Random.Range(0, first.Length)] +" " + second[UnityEngine.Random.Range(0, second.Length)];
    }

    /// <summary>
    /// Binds the container, copies its current state into GAME_STATE, and sends the player name and
    /// a false start flag through it. Once this has run, Update starts its state logic. If the
    /// container later becomes null while GAME_STATE is not -1, Update leaves to the menu.
    /// </summary>
    public void InitializeContainer(PlayerContainer _cont)
    {

        try
        {
            //Setting
            //Containging player client identifiers
            //and game state

            cont = _cont;
            //With received

            GAME_STATE = cont.gameState;
            
            //If name field has some input
            //set it
            if (NameField != null)
            {
                // Uses the typed name when it is not empty and otherwise a random one, so an empty
                // field gives something like "The Shy Cat".
                nameText = (!string.IsNullOrEmpty(NameField.GetComponent<Text>().text)) ? NameField.GetComponent<Text>().text : GetRandomName();
            }
            //send name to Server
            //let the Playercontainer know the name
            //data from input field
            cont.CmdSetName(nameText);

            //Indicate that we are not captain
            cont.CmdStartGame(false);
            //Fetch Buttons GameObjects for disabling
            //and initializing
            Buttons = GameObject.FindGameObjectsWithTag("characterButton");

            //init done
        }
        catch (Exception e_)
        {
            Debug.Log(e_);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Once a state other than -1 has been reached, a null container means the session is gone,
        // so the client leaves to the menu. Unity's == also counts a destroyed object as null.
        if(cont == null && GAME_STATE != -1)
        {
            ExitToMenu();
        }
        if(cont == null)
        {
            return; //After this point, we do our gamestate logic
        }
        //Checking the current gamestate
        //received (synchronized) from server
        //and setting it locally
        if (cont.InitChange()) {
            bool success = cont.InitChange();
            ChangeGameState(cont.GameState());

        }
        // Per-frame handlers for the current state; state -1 and any unlisted value do nothing.
        switch (GAME_STATE) {
            //Based on gamestates
            case -1:
                //waiting for server init
                //disable all specific ui components
                break;
            case 0:
                
                //Character select case gamestate 0
                CharacterSelect();

                break;

            // Composing: raises the time warning once and sets which track lanes are visible.
            case 2:
                //Songtrackcomposing case gamestate 2
                ComposeSongTrack();

                break;

            // Voting: matches the panels to whether a vote has been recorded.
            case 3:
                //Votesong case gamestate 3
                VoteAorB();
                break;


            case 1:
                //Our song is not chosen to be played
                //we wait for indications from server
                WaitForServerPrompt();
                break;
            // States 5 and 6 wait until the announcer's audio stops, either because it ended or
            // because SkipInstructions stopped it, and then switch locally to state 1.
            case 5:
                GiveInstructionsForSongTrack();
                break;
            case 6:
                GiveVotingInstructions();
                break;
        }
    }

    /// <summary>
    /// Stops the network client, destroys the network manager object and loads the menu scene;
    /// Update calls it when the container is lost.
    /// </summary>
    public void ExitToMenu()
    {
        GameObject.FindGameObjectWithTag("networkmanager").GetComponent<NetworkManager>().StopClient();
        Destroy(GameObject.FindGameObjectWithTag("networkmanager"));
        SceneManager.LoadScene("ReleaseScene");
    }

    /// <summary>
    /// Runs every frame in state 0. The first select button becomes interactable once the container
    /// holds a chosen character, and this method never makes it non-interactable again. After that,
    /// the availability of every character button is refreshed.
    /// </summary>
    void CharacterSelect()
    {
        try {
            //Based on Characters selected from other
            //users
            //enable or disable selected ui 
            //char buttons
            if (cont != null && !string.IsNullOrEmpty(cont.playerCharacter)) {

                SelectButtons[0].GetComponent<Button>().interactable = true;
            }
            else {
                Debug.Log("No selection");

            }


            DisableSelected(); //Disabling ui char buttons based on characters other

            //clients selected
        }
        catch (Exception e_)
        {
            Debug.Log(e_);
        }
    }




    //Method to disable ui char buttons that are selected
    //by other players
    void DisableSelected()
    {
        // Buttons come in pairs that stand for one character. A pair is made non-interactable when
        // the selected list contains that character's path. The second button's disabled colour is
        // half-transparent green when the local player owns that character and faint grey
        // otherwise, which sets the player's own pick apart from other players' picks. A pair is
        // handled once for each of its members found in Buttons, so twice per call when both are
        // present.
        try
        {
            if (cont != null)
            {
                //Required int for iteration of
                //buttons for initialization and disabling

                //Container list for
                //selected characters
                List<string> selectedChar= cont.GetComponent<PlayerContainer>().GetSelectedCharacters();

                //Iterating char buttons
                foreach (GameObject gm in Buttons)
                {
                    //Checking image paths for char disabling

                    if (gm.name.Equals("Crazy") || gm.name.Equals("Farm")  )
                    {
                        // If either button of a pair is absent from Buttons, FirstOrDefault
                        // returns null. The resulting exception jumps to the catch, and the
                        // remaining buttons are not updated this frame.
                        Buttons.FirstOrDefault(b => b.name.Equals("Crazy")).GetComponent<Button>().interactable = (selectedChar.Contains(StaticHelper.SpritePath.Characters.crazy1)) ? false : true;
                        Buttons.FirstOrDefault(b => b.name.Equals("Farm")).GetComponent<Button>().interactable = (selectedChar.Contains(StaticHelper.SpritePath.Characters.crazy1)) ? false : true;
                        //Special Case for leader couple disablation
                        if (!string.IsNullOrEmpty(cont.GetComponent<PlayerContainer>().playerCharacter) && cont.GetComponent<PlayerContainer>().playerCharacter.Equals(StaticHelper.SpritePath.Characters.crazy1)) {
                            var colors = Buttons.FirstOrDefault(b => b.name.Equals("Farm")).GetComponent<Button>().colors;
                            // Half-transparent green marks the character that this player holds.
                            colors.disabledColor = new Color(0.2f, 1.0f, 0.2f, 0.5f);
                        Buttons.FirstOrDefault(b => b.name.Equals("Farm")).GetComponent<Button>().colors = colors;

                        }
                        else {
                            var colors = Buttons.FirstOrDefault(b => b.name.Equals("Farm")).GetComponent<Button>().colors;
                            // Faint, mostly transparent grey is used whenever this player does not
                            // hold this character.
                            colors.disabledColor =new Color (0.9f, 0.9f, 0.9f, 0.25f);
                            Buttons.FirstOrDefault(b => b.name.Equals("Farm")).GetComponent<Button>().colors = colors;

                        }

                    }
                    else if (gm.name.Equals("Fur") || gm.name.Equals("Cabin" ) )
                    {
                        // Fur and Cabin both follow the furHat2 path.
                        Buttons.FirstOrDefault(b => b.name.Equals("Fur")).GetComponent<Button>().interactable = (selectedChar.Contains(StaticHelper.SpritePath.Characters.furHat2)) ? false : true;
                        Buttons.FirstOrDefault(b => b.name.Equals("Cabin")).GetComponent<Button>().interactable = (selectedChar.Contains(StaticHelper.SpritePath.Characters.furHat2)) ? false : true;
                        if (!string.IsNullOrEmpty(cont.GetComponent<PlayerContainer>().playerCharacter) && cont.GetComponent<PlayerContainer>().playerCharacter.Equals(StaticHelper.SpritePath.Characters.furHat2)) {
                            var colors = Buttons.FirstOrDefault(b => b.name.Equals("Cabin")).GetComponent<Button>().colors;
                            colors.disabledColor = new Color(0.2f, 1.0f, 0.2f, 0.5f);
                        Buttons.FirstOrDefault(b => b.name.Equals("Cabin")).GetComponent<Button>().colors = colors;

                        }
                        else {
                            var colors = Buttons.FirstOrDefault(b => b.name.Equals("Cabin")).GetComponent<Button>().colors;
                            colors.disabledColor = new Color(0.9f, 0.9f, 0.9f, 0.25f);
                            Buttons.FirstOrDefault(b => b.name.Equals("Cabin")).GetComponent<Button>().colors = colors;

                        }

                    }
                    else if (gm.name.Equals("Grumpy") || gm.name.Equals("Forest")  )
                    {
                        // Grumpy and Forest both follow the grumpy3 path.
                        Buttons.FirstOrDefault(b => b.name.Equals("Grumpy")).GetComponent<Button>().interactable = (selectedChar.Contains(StaticHelper.SpritePath.Characters.grumpy3)) ? false : true;
                        Buttons.FirstOrDefault(b => b.name.Equals("Forest")).GetComponent<Button>().interactable = (selectedChar.Contains(StaticHelper.SpritePath.Characters.grumpy3)) ? false : true;
                        if (!string.IsNullOrEmpty(cont.GetComponent<PlayerContainer>().playerCharacter) && cont.GetComponent<PlayerContainer>().playerCharacter.Equals(StaticHelper.SpritePath.Characters.grumpy3)) {
                            var colors = Buttons.FirstOrDefault(b => b.name.Equals("Forest")).GetComponent<Button>().colors;
                            colors.disabledColor = new Color(0.2f, 1.0f, 0.2f, 0.5f);
                        Buttons.FirstOrDefault(b => b.name.Equals("Forest")).GetComponent<Button>().colors = colors;

                        }
                        else {
                            var colors = Buttons.FirstOrDefault(b => b.name.Equals("Forest")).GetComponent<Button>().colors;
                            colors.disabledColor = new Color(0.9f, 0.9f, 0.9f, 0.25f);
                            Buttons.FirstOrDefault(b => b.name.Equals("Forest")).GetComponent<Button>().colors = colors;

                        }

                    }
                    else if (gm.name.Equals("Jungle") || gm.name.Equals("Island") )
                    {
                        // Jungle and Island both follow the jungle4 path.
                        Buttons.FirstOrDefault(b => b.name.Equals("Jungle")).GetComponent<Button>().interactable = (selectedChar.Contains(StaticHelper.SpritePath.Characters.jungle4)) ? false : true;
                        Buttons.FirstOrDefault(b => b.name.Equals("Island")).GetComponent<Button>().interactable = (selectedChar.Contains(StaticHelper.SpritePath.Characters.jungle4)) ? false : true;
                        if (!string.IsNullOrEmpty(cont.GetComponent<PlayerContainer>().playerCharacter) && cont.GetComponent<PlayerContainer>().playerCharacter.Equals(StaticHelper.SpritePath.Characters.jungle4)) {
                            var colors = Buttons.FirstOrDefault(b => b.name.Equals("Island")).GetComponent<Button>().colors;
                            colors.disabledColor = new Color(0.2f, 1.0f, 0.2f, 0.5f);
                            Buttons.FirstOrDefault(b => b.name.Equals("Island")).GetComponent<Button>().colors = colors;

                        }
                        else {
                            var colors = Buttons.FirstOrDefault(b => b.name.Equals("Island")).GetComponent<Button>().colors;
                            colors.disabledColor = new Color(0.9f, 0.9f, 0.9f, 0.25f);
                            Buttons.FirstOrDefault(b => b.name.Equals("Island")).GetComponent<Button>().colors = colors;

                        }

                    }
                    else if (gm.name.Equals("Baby") || gm.name.Equals("Town") )
                    {
                        // Baby and Town both follow the mom5 path.
                        Buttons.FirstOrDefault(b => b.name.Equals("Baby")).GetComponent<Button>().interactable = (selectedChar.Contains(StaticHelper.SpritePath.Characters.mom5)) ? false : true;
                        Buttons.FirstOrDefault(b => b.name.Equals("Town")).GetComponent<Button>().interactable = (selectedChar.Contains(StaticHelper.SpritePath.Characters.mom5)) ? false : true;
                        if (!string.IsNullOrEmpty(cont.GetComponent<PlayerContainer>().playerCharacter) && cont.GetComponent<PlayerContainer>().playerCharacter.Equals(StaticHelper.SpritePath.Characters.mom5)) {

                            var colors = Buttons.FirstOrDefault(b => b.name.Equals("Town")).GetComponent<Button>().colors;
                            colors.disabledColor = new Color(0.2f, 1.0f, 0.2f, 0.5f);
                            Buttons.FirstOrDefault(b => b.name.Equals("Town")).GetComponent<Button>().colors = colors;

                        }
                        else {
                            var colors = Buttons.FirstOrDefault(b => b.name.Equals("Town")).GetComponent<Button>().colors;
                            colors.disabledColor = new Color(0.9f, 0.9f, 0.9f, 0.25f);
                            Buttons.FirstOrDefault(b => b.name.Equals("Town")).GetComponent<Button>().colors = colors;

                        }

                    }
                    else if (gm.name.Equals("Nerd") || gm.name.Equals("Mountain"))
                    {
                        // Nerd and Mountain both follow the nerd6 path.
                        Buttons.FirstOrDefault(b => b.name.Equals("Nerd")).GetComponent<Button>().interactable = (selectedChar.Contains(StaticHelper.SpritePath.Characters.nerd6)) ? false : true;
                        Buttons.FirstOrDefault(b => b.name.Equals("Mountain")).GetComponent<Button>().interactable = (selectedChar.Contains(StaticHelper.SpritePath.Characters.nerd6)) ? false : true;
                        if (!string.IsNullOrEmpty(cont.GetComponent<PlayerContainer>().playerCharacter) && cont.GetComponent<PlayerContainer>().playerCharacter.Equals(StaticHelper.SpritePath.Characters.nerd6)) {
                            var colors = Buttons.FirstOrDefault(b => b.name.Equals("Mountain")).GetComponent<Button>().colors;
                            colors.disabledColor = new Color(0.2f, 1.0f, 0.2f, 0.5f);
                            Buttons.FirstOrDefault(b => b.name.Equals("Mountain")).GetComponent<Button>().colors = colors;

                        }
                        else {
                            var colors = Buttons.FirstOrDefault(b => b.name.Equals("Mountain")).GetComponent<Button>().colors;
                            colors.disabledColor = new Color(0.9f, 0.9f, 0.9f, 0.25f);
                            Buttons.FirstOrDefault(b => b.name.Equals("Mountain")).GetComponent<Button>().colors = colors;

                        }

                    }
                    else if (gm.name.Equals("RockStar") || gm.name.Equals("Desert") )
                    {
                        // RockStar and Desert both follow the rock7 path.
                        Buttons.FirstOrDefault(b => b.name.Equals("RockStar")).GetComponent<Button>().interactable = (selectedChar.Contains(StaticHelper.SpritePath.Characters.rock7)) ? false : true;
                        Buttons.FirstOrDefault(b => b.name.Equals("Desert")).GetComponent<Button>().interactable = (selectedChar.Contains(StaticHelper.SpritePath.Characters.rock7)) ? false : true;
                        if (!string.IsNullOrEmpty(cont.GetComponent<PlayerContainer>().playerCharacter) && cont.GetComponent<PlayerContainer>().playerCharacter.Equals(StaticHelper.SpritePath.Characters.rock7)) {
                            var colors = Buttons.FirstOrDefault(b => b.name.Equals("Desert")).GetComponent<Button>().colors;
                            colors.disabledColor = new Color(0.2f, 1.0f, 0.2f, 0.5f);
                            Buttons.FirstOrDefault(b => b.name.Equals("Desert")).GetComponent<Button>().colors = colors;

                        }
                        else {
                            var colors = Buttons.FirstOrDefault(b => b.name.Equals("Desert")).GetComponent<Button>().colors;
                            colors.disabledColor = new Color(0.9f, 0.9f, 0.9f, 0.25f);
                            Buttons.FirstOrDefault(b => b.name.Equals("Desert")).GetComponent<Button>().colors = colors;

                        }

                    }
                    else if (gm.name.Equals("Pretty") || gm.name.Equals("City")  )
                    {
                        // Pretty and City both follow the white8 path.
                        Buttons.FirstOrDefault(b => b.name.Equals("Pretty")).GetComponent<Button>().interactable = (selectedChar.Contains(StaticHelper.SpritePath.Characters.white8)) ? false : true;
                        Buttons.FirstOrDefault(b => b.name.Equals("City")).GetComponent<Button>().interactable = (selectedChar.Contains(StaticHelper.SpritePath.Characters.white8)) ? false : true;
                        if (!string.IsNullOrEmpty(cont.GetComponent<PlayerContainer>().playerCharacter) && cont.GetComponent<PlayerContainer>().playerCharacter.Equals(StaticHelper.SpritePath.Characters.white8)) {
                            var colors = Buttons.FirstOrDefault(b => b.name.Equals("City")).GetComponent<Button>().colors;
                            colors.disabledColor = new Color(0.2f, 1.0f, 0.2f, 0.5f);
                            Buttons.FirstOrDefault(b => b.name.Equals("City")).GetComponent<Button>().colors = colors;

                        }
                        else {
                            var colors = Buttons.FirstOrDefault(b => b.name.Equals("City")).GetComponent<Button>().colors;
                            colors.disabledColor = new Color(0.9f, 0.9f, 0.9f, 0.25f);
                            Buttons.FirstOrDefault(b => b.name.Equals("City")).GetComponent<Button>().colors = colors;

                        }

                    }

                }
            }
        }
        catch (Exception e_)
        {
            Debug.Log("Virhe DisableSelectedissä: " + e_);
        }


    }

    //Method to compose songtrack
    void ComposeSongTrack()
    {

        // TimeRunningOut comes from the container; Panic keeps the announcement and alarm mode
        // from being triggered again every frame.
        if (cont.TimeRunningOut && !Panic) {
            Panic = true;
            Announcer.GetComponent<Annouser_controller>().HurryUp();
            SongTrackUI.GetComponent<TracksTenoriUI>().AlarmMode = true;
        }

        //Disabling trackboard switch
        for (int i = 0; i < SongTrackUI.GetComponent<TracksTenoriUI>().tracksUI.Count; i++) {
            if (SongTrackUI.GetComponent<TracksTenoriUI>().Player.cont != cont) {
                SongTrackUI.GetComponent<TracksTenoriUI>().tracksUI[i].gameObject.SetActive(false);
            }
        }
    }

    //Method to send result of voting
    //member value Vote
    //1 for songA
    //0 for songB
    void VoteAorB()
    {
        //Checking if our vote was already processed
        //if so we deactivate the song voting panel
        if (!cont.getVote().Equals("e")) {

            VotingPanelUI.SetActive(false);
            WaitCharacterSelectUI.SetActive(true);
        }

        if (cont.getVote().Equals("e")) {

            WaitCharacterSelectUI.SetActive(false);
            VotingPanelUI.SetActive(true);
        }

    }

    void WaitForServerPrompt()
    {
        // Runs every frame in state 1. For a captain whose game has not been started, child 1 of
        // the wait panel shows captain options bound to this container, and this happens only
        // once. Child 0's sprite is loaded from the player's character path only while it is still
        // empty; InitPlayerAvatar normally fills it on entering the state, so this mostly matters
        // when that load produced no sprite.
        try
        {

            if (cont != null && cont.isCaptain && !cont.StartGame && !isCaptainInit) { //Checking captain
                 WaitCharacterSelectUI.transform.GetChild(1).gameObject.SetActive(true);
                WaitCharacterSelectUI.transform.GetChild(1).GetComponent<CaptainOptions>().SetPlayerContainer(cont);
                isCaptainInit = true;
            }

            if(WaitCharacterSelectUI.transform.GetChild(0).GetComponent<Image>().sprite == null)
            {
                WaitCharacterSelectUI.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>(cont.playerCharacter);

                // For white8, the static image in child 0 is replaced by the animated child 2 with
                // its controller and sound folder.
                if ( cont.playerCharacter.Equals(StaticHelper.SpritePath.Characters.white8)  ){
                    WaitCharacterSelectUI.transform.GetChild(0).gameObject.SetActive(false);
                    WaitCharacterSelectUI.transform.GetChild(2).gameObject.SetActive(true);
                    WaitCharacterSelectUI.transform.GetChild(2).GetComponent<Animator>().runtimeAnimatorController = Resources.Load("Animations/White/1a") as RuntimeAnimatorController;
                    WaitCharacterSelectUI.transform.GetChild(2).GetComponent<Animation_controller>().InitializeSounds("Sounds/Characters/Pretty/");
                }

            }

        }
        catch(Exception e_)
        {
            Debug.Log(e_);
        }
    }

    void GiveInstructionsForSongTrack()
    {
        // Switches to waiting state 1 as soon as the announcer's audio is not playing.
        if(!Announcer.GetComponent<AudioSource>().isPlaying)
        {
            ChangeGameState(1);
        }
    }

    void GiveVotingInstructions()
    {
        // Same rule as GiveInstructionsForSongTrack, applied to the voting instructions of state
        // 6.
        if (!Announcer.GetComponent<AudioSource>().isPlaying)
        {
            ChangeGameState(1);
        }
    }

    //Method to change UI Panels based on received gamestate(int value)
    //from server
    public void ChangeGameState(int state)
    {
        //Handling starting states
        //set "change" boolean to false (kind of lock)
        //infroming server also
        //first we resetting the game state to last one
        //fetched from the container

        cont.CmdSetChange(false);

        //checking our change boolean

        bool value = cont.InitChange(); //redundant but check
        // Clears the container's local change flag as well as asking the server to do so, so that
        // Update does not apply the same change a second time.
        cont.initChange = false;
        value = cont.InitChange(); //redundant but check




        // First pass: tears down the panels of the state being left, using the old GAME_STATE. It
        // must run before GAME_STATE is overwritten below.
        switch (GAME_STATE)
        {
            case 0:
                //Disabling character selection
                CharacterSelectUI.SetActive(false);
                WaitCharacterSelectUI.SetActive(false);
                
                
                break;
            // Leaving composing stops playback, submits the visible track as a matrix and resets
            // the time warning so the next round can raise it again. Because the submission
            // happens here, a track is sent even if the player never pressed send.
            case 2:
                //Disabling song track making panel UI

                PlayButton.SetActive(false);
                PauseButton.SetActive(false);
                SongTrackUI.GetComponent<TracksTenoriUI>().AlarmMode = false;
                sendSongButtonUI.SetActive(false);
                sendSongButtonUI.SetActive(false);

                SongTrackUI.SetActive(false);
                playbackEngine.Stop();
                // Uses visibleSongTrack before the setup pass can replace it, so the track that
                // was on screen is the one sent.
                cont.CmdSetArray(SongCreator.MakeSongTrackMatrix(visibleSongTrack));
                cont.CmdSetTimeRunningOut(false);
                Panic = false;

                break;
            case 3:
                //Disabling single song preview UI
                VotingPanelUI.SetActive(false);
                WaitCharacterSelectUI.SetActive(false);

                break;
            case 1:
                //Disabling Wait UI
                WaitCharacterSelectUI.SetActive(false);
                SkipInstructionsButton.SetActive(false);
                break;

            // Leaving an instruction state hides the announcer's sprite and the skip button.
            case 5:
                Announcer.GetComponent<SpriteRenderer>().enabled = false;
                SkipInstructionsButton.SetActive(false);
                break;
            case 6:
                Announcer.GetComponent<SpriteRenderer>().enabled = false;
                SkipInstructionsButton.SetActive(false);
                break;

        }

        //Setting current gamestate
        GAME_STATE = state;
        // Reports the new state back through the container.
        cont.CmdSetGameState(GAME_STATE); //Informing server
        //checking for specific state
        switch (GAME_STATE)
        {
            // Showing CharacterSelectUI before the two tag searches lets them find its now-active
            // buttons.
            case 0:
                DropMenu.SetActive(true);
                MenuBackground.SetActive(false);
                CharacterSelectUI.SetActive(true);
                Buttons = GameObject.FindGameObjectsWithTag("characterButton");
                SelectButtons = GameObject.FindGameObjectsWithTag("selectCharButton");
               
                break;
            case 2:
                //Composing soungs

                PauseButton.SetActive(false);
                PlayButton.SetActive(true);

                // Picks a camera zoom from the ratio of the longer screen side to the shorter one.
                // Below 1.4 the size is 6.55 (for example, 1024x768 gives 1.33). From 1.4 up to
                // below 1.7 it is 5.4 (2560x1600 gives 1.6). At 1.7 or more (1920x1080 gives
                // 1.78), the camera is left as it is.
                if (Screen.currentResolution.width > Screen.currentResolution.height)
                {
                    // The float cast avoids integer division, which would turn 1.33 into 1 and
                    // always pick the first size.
                    if((float)Screen.currentResolution.width / Screen.currentResolution.height < 1.4f)
                    {
                        Camera.main.orthographicSize = 6.55f;
                        Camera.main.transform.position = new Vector3(-0.83f,1f, -10f);
                    }
                    else
                    {
                        if((float)Screen.currentResolution.width / Screen.currentResolution.height < 1.7f)
                        {
                            Camera.main.orthographicSize = 5.4f;
                            Camera.main.transform.position = new Vector3(-0.83f, 1f, -10f);
                        }
                        
                    }
                }

                else
                {
                    // Portrait branch: the same thresholds applied to height divided by width.
                    if((float)Screen.currentResolution.height / Screen.currentResolution.width < 1.4f)
                    {
                        Camera.main.orthographicSize = 6.55f;
                        Camera.main.transform.position = new Vector3(-0.83f, 1f, -10f);
                    }
                    else
                    {
                        if((float)Screen.currentResolution.height / Screen.currentResolution.width < 1.7f)
                        {
                            Camera.main.orthographicSize = 5.4f;
                            Camera.main.transform.position = new Vector3(-0.83f, 1f, -10f);
                        }
                    }
                }
                    
                // Rebuilds the song from the container's array and shows its first track; the
                // engine is loaded and then stopped, so playback does not start on entry.
                currentSong = new Song(SongCreator.ParseSongTrack(cont.getArray()));
                playbackEngine.LoadSong(currentSong);
                 visibleSongTrack = currentSong.songtracks[0];
                SongTrackUI.SetActive(true);
                SongTrackUI.SetActive(true);
                    sendSongButtonUI.SetActive(true);
                playbackEngine.Stop();

                break;
            case 3:
                //song voting
                VotingPanelUI.SetActive(true);
                // Entering voting shows the voting panel and the headphones-off indicator.
                HeadphonesOff.SetActive(true);
                break;
            case 1:
                //waiting state
                WaitCharacterSelectUI.SetActive(true);
                SkipInstructionsButton.SetActive(true);
                SkipInstructionsButton.GetComponent<Button>().interactable = true;
                InitPlayerAvatar();
                // Only an active object with this tag is found; when none is found, the character
                // image step is skipped.
                CharacterImage = GameObject.FindGameObjectWithTag("characterImage"); //Finding character image game object from GameScene
                if(CharacterImage != null) //initializing its sprite from chosen character
                {
                    var sprite = Resources.Load<Sprite>(cont.playerCharacter);
                    CharacterImage.GetComponent<Image>().sprite = Resources.Load<Sprite>(cont.playerCharacter);

                    // Runs after InitPlayerAvatar, so for white8 the controller assigned here
                    // replaces the one InitPlayerAvatar set.
                    if (cont.playerCharacter.Equals(StaticHelper.SpritePath.Characters.white8)) {
                        WaitCharacterSelectUI.transform.GetChild(0).gameObject.SetActive(false);
                        WaitCharacterSelectUI.transform.GetChild(2).gameObject.SetActive(true);
                        WaitCharacterSelectUI.transform.GetChild(2).GetComponent<Animator>().runtimeAnimatorController = Resources.Load("Animations/White/1a") as RuntimeAnimatorController;
                        WaitCharacterSelectUI.transform.GetChild(2).GetComponent<Animation_controller>().InitializeSounds("Sounds/Characters/Pretty/");
                    }

                }

                break;

            case 5:
                // Entering an instruction state plays the announcer clip and shows the announcer;
                // the state's per-frame handler then waits for the audio to end.
                Announcer.GetComponent<Annouser_controller>().Play(Announcer.GetComponent<Annouser_controller>().kierros1_ohje);
                Announcer.GetComponent<SpriteRenderer>().enabled = true;
                SkipInstructionsButton.SetActive(true);
                SkipInstructionsButton.GetComponent<Button>().interactable = true;
                break;
            case 6:
                Announcer.GetComponent<SpriteRenderer>().enabled = true;
                Announcer.GetComponent<Annouser_controller>().Play(Announcer.GetComponent<Annouser_controller>().aanestysOhje);
                SkipInstructionsButton.SetActive(true);
                SkipInstructionsButton.GetComponent<Button>().interactable = true;
                break;



        }
    }

    [Obsolete("Uses old method of TracksTenorUI. Do not use")]
    void InitTracksUI()
    {
        SongTrackUI.GetComponent<TracksTenoriUI>().Initialize(visibleSongTrack, this);
    }

    /// <summary>
    /// Submits the visible track and switches to state 1. Because GAME_STATE is normally 2 at this
    /// point, the teardown in ChangeGameState sends the matrix once more and also stops playback.
    /// </summary>
    public void sendSongTrack()
    {
        cont.CmdSetArray(SongCreator.MakeSongTrackMatrix(visibleSongTrack));
        ChangeGameState(1);
    }
    /// <summary>
    /// The string is passed through unchanged; VoteAorB treats any value other than "e" as a
    /// recorded vote.
    /// </summary>
    public void vote(string vote)
    {
        //Sending vote to server
        //should be called by
        //clicking buttons 
        cont.CmdSetVote(vote);
    }

    //Method for selecting UI character
    //Modifies playercontainer variable and
    //playerCharacter name
    public void SelectCharacterClick()
    {
        // Only marks this player ready; the character itself was sent earlier through
        // ClickSwitchCharacter.
        try {
            //Unity networking native
            //method to call a function on the server
            cont.CmdSetReadyState(true);
        }
        catch(Exception e_)
        {
            Debug.Log(e_);
        }

    }


    //Method for Monipieru (MonoBrain)
    //to switch selected character
    //chara indicates
    //character gameobject id
    //after server validation
    //server informs monobrain
    //with ChangeCharacterUI method
    //in playerscript with starting id
    //to change ui panel accordingly
    public void ClickSwitchCharacter(string chara)
    {
        try
        {
            //Setting players character by using serial checkups
            if (cont != null)
            {
                // Keys not listed here are ignored, and no Cmd call is made for them.
                switch (chara)
                {
                    case "crazy":
                        cont.CmdSetCharacter(StaticHelper.SpritePath.Characters.crazy1);
                        break;
                    case "fur":
                        cont.CmdSetCharacter(StaticHelper.SpritePath.Characters.furHat2);
                        break;
                    case "grumpy":
                        cont.CmdSetCharacter(StaticHelper.SpritePath.Characters.grumpy3);
                        break;
                    case "jungle":
                        cont.CmdSetCharacter(StaticHelper.SpritePath.Characters.jungle4);
                        break;
                    case "mom":
                        cont.CmdSetCharacter(StaticHelper.SpritePath.Characters.mom5);
                        break;
                    case "nerd":
                        cont.CmdSetCharacter(StaticHelper.SpritePath.Characters.nerd6);
                        break;
                    case "rock":
                        cont.CmdSetCharacter(StaticHelper.SpritePath.Characters.rock7);
                        break;
                    case "white":
                        cont.CmdSetCharacter(StaticHelper.SpritePath.Characters.white8);
                        break;

                }
            }
        }
        catch(Exception e_)
        {
            Debug.Log(e_);
        }
    }
        
    public void StartGame()
    {
        // Sends a true start flag, the counterpart of the false sent in InitializeContainer;
        // WaitForServerPrompt sets up captain options only while the container's StartGame is
        // still false.
        if (cont != null) {
            cont.CmdStartGame(true);
        }
    }

    //Gettter for visibleSongTrack
    //used by PlaybackEngine
    //member.
    internal SongTrack getVisibleSong()
    {
       // Null until state 2 has been entered at least once.
       return visibleSongTrack;
    }

    /// <summary>
    /// Called on entering state 1, and does nothing if child 0 of the wait panel already has a
    /// sprite. Otherwise it loads the character sprite and, for each known character path, sets the
    /// panel's background sprite, hides the static image, shows child 2 and gives it that
    /// character's animator controller and sound folder. A path that matches none of these keeps
    /// the static image.
    /// </summary>
    void InitPlayerAvatar() {
        if (WaitCharacterSelectUI.transform.GetChild(0).GetComponent<Image>().sprite == null) {

            WaitCharacterSelectUI.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>(cont.playerCharacter);

            if (cont.playerCharacter.Equals(StaticHelper.SpritePath.Characters.crazy1)) {

                WaitCharacterSelectUI.transform.GetChild(0).gameObject.SetActive(false);
                WaitCharacterSelectUI.transform.GetChild(2).gameObject.SetActive(true);
                WaitCharacterSelectUI.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Images/Background_Images/crazy");
                WaitCharacterSelectUI.transform.GetChild(2).GetComponent<Animator>().runtimeAnimatorController = Resources.Load("Animations/Crazy/crazy") as RuntimeAnimatorController;
                WaitCharacterSelectUI.transform.GetChild(2).GetComponent<Animation_controller>().InitializeSounds("Sounds/Characters/Crazy/");
            }

            if (cont.playerCharacter.Equals(StaticHelper.SpritePath.Characters.furHat2)) {

                WaitCharacterSelectUI.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Images/Background_Images/fur");

                WaitCharacterSelectUI.transform.GetChild(0).gameObject.SetActive(false);
                WaitCharacterSelectUI.transform.GetChild(2).gameObject.SetActive(true);
                WaitCharacterSelectUI.transform.GetChild(2).GetComponent<Animator>().runtimeAnimatorController = Resources.Load("Animations/FurHat/Fur") as RuntimeAnimatorController;

                WaitCharacterSelectUI.transform.GetChild(2).GetComponent<Animation_controller>().InitializeSounds("Sounds/Characters/Fur/");



            }

            if (cont.playerCharacter.Equals(StaticHelper.SpritePath.Characters.grumpy3)) {

                WaitCharacterSelectUI.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Images/Background_Images/grumpy");

                WaitCharacterSelectUI.transform.GetChild(0).gameObject.SetActive(false);
                WaitCharacterSelectUI.transform.GetChild(2).gameObject.SetActive(true);
                WaitCharacterSelectUI.transform.GetChild(2).GetComponent<Animator>().runtimeAnimatorController = Resources.Load("Animations/Grumpy/Grumpy") as RuntimeAnimatorController;

                WaitCharacterSelectUI.transform.GetChild(2).GetComponent<Animation_controller>().InitializeSounds("Sounds/Characters/Grumpy/");

            }

            if (cont.playerCharacter.Equals(StaticHelper.SpritePath.Characters.jungle4)) {

                WaitCharacterSelectUI.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Images/Background_Images/iso");


                WaitCharacterSelectUI.transform.GetChild(0).gameObject.SetActive(false);
                WaitCharacterSelectUI.transform.GetChild(2).gameObject.SetActive(true);
                WaitCharacterSelectUI.transform.GetChild(2).GetComponent<Animator>().runtimeAnimatorController = Resources.Load("Animations/Jungle/Jungle") as RuntimeAnimatorController;


                WaitCharacterSelectUI.transform.GetChild(2).GetComponent<Animation_controller>().InitializeSounds("Sounds/Characters/Jungle/");

            }

            if (cont.playerCharacter.Equals(StaticHelper.SpritePath.Characters.mom5)) {

                WaitCharacterSelectUI.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Images/Background_Images/vauva");


                WaitCharacterSelectUI.transform.GetChild(0).gameObject.SetActive(false);
                WaitCharacterSelectUI.transform.GetChild(2).gameObject.SetActive(true);
                WaitCharacterSelectUI.transform.GetChild(2).GetComponent<Animator>().runtimeAnimatorController = Resources.Load("Animations/Baby/Baby") as RuntimeAnimatorController;


                WaitCharacterSelectUI.transform.GetChild(2).GetComponent<Animation_controller>().InitializeSounds("Sounds/Characters/Baby/");



            }

            if (cont.playerCharacter.Equals(StaticHelper.SpritePath.Characters.nerd6)) {

                WaitCharacterSelectUI.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Images/Background_Images/nerd");


                WaitCharacterSelectUI.transform.GetChild(0).gameObject.SetActive(false);
                WaitCharacterSelectUI.transform.GetChild(2).gameObject.SetActive(true);
                WaitCharacterSelectUI.transform.GetChild(2).GetComponent<Animator>().runtimeAnimatorController = Resources.Load("Animations/Nerd/Nerd") as RuntimeAnimatorController;


                WaitCharacterSelectUI.transform.GetChild(2).GetComponent<Animation_controller>().InitializeSounds("Sounds/Characters/Nerd/");


            }

            if (cont.playerCharacter.Equals(StaticHelper.SpritePath.Characters.rock7)) {

                WaitCharacterSelectUI.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Images/Background_Images/rock");


                WaitCharacterSelectUI.transform.GetChild(0).gameObject.SetActive(false);
                WaitCharacterSelectUI.transform.GetChild(2).gameObject.SetActive(true);
                WaitCharacterSelectUI.transform.GetChild(2).GetComponent<Animator>().runtimeAnimatorController = Resources.Load("Animations/Rock/Rock") as RuntimeAnimatorController;


                WaitCharacterSelectUI.transform.GetChild(2).GetComponent<Animation_controller>().InitializeSounds("Sounds/Characters/Rock/");

            }

            if (cont.playerCharacter.Equals(StaticHelper.SpritePath.Characters.white8)) {

                WaitCharacterSelectUI.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Images/Background_Images/white");


                WaitCharacterSelectUI.transform.GetChild(0).gameObject.SetActive(false);
                WaitCharacterSelectUI.transform.GetChild(2).gameObject.SetActive(true);
                WaitCharacterSelectUI.transform.GetChild(2).GetComponent<Animator>().runtimeAnimatorController = Resources.Load("Animations/White/Pretty") as RuntimeAnimatorController;

                WaitCharacterSelectUI.transform.GetChild(2).GetComponent<Animation_controller>().InitializeSounds("Sounds/Characters/Pretty/");
            }





            // Still inside the empty-sprite check, so win on the PlayerAvatar's
            // Animation_controller is called only during the first setup.
            PlayerAvatar.GetComponent<Animation_controller>().win();

        }
    }

    public void SkipInstructions() {
        // Stopping the announcer's audio is what ends states 5 and 6, because the next Update sees
        // nothing playing and switches to state 1; the skip flag is also sent through the
        // container.
        Announcer.GetComponent<AudioSource>().Stop();
        cont.CmdSetSkipInstructinos(true);

    }

    public void QUITGAME() {
        // Application.Quit is ignored when running inside the Unity editor.
        Application.Quit();
    }
}
