/*
 * Keeps the captain's status text and start button in step with the player counts from a
 * PlayerContainer. Start caches the text and button by child index, and Update does nothing until
 * SetPlayerContainer is called. Each frame the counts pick one of three states: fewer than three
 * ready players, three or more ready but some joined players not yet ready, or everyone ready.
 * Only the last state enables the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class CaptainOptions : MonoBehaviour
{

    static string activeButtonText = "Start the Game!";
    static string inActiveButtonText = "Waiting players...";

    private Text captainText;
    private Button captainButton;
    private Text captainButtonText;
    private PlayerContainer cont;

    public void SetPlayerContainer(PlayerContainer _cont)
    {
        cont = _cont;
    }

    // Use this for initialization
    public void Start()
    {
        // This relies on child order: child 1 holds the status Text and child 2 holds the Button.
        captainText = transform.GetChild(1).GetComponent<Text>();
        captainButton = transform.GetChild(2).GetComponent<Button>();
        captainButtonText = captainButton.gameObject.transform.GetComponentInChildren<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if (cont != null)
        {
            CheckPlayerCount();
        }
    }

    void CheckPlayerCount()
    {
        // For example, one ready player gives count 2, and the text asks for at least 2 more
        // players.
        if (cont.JoinedReadyPlayers < 3)
        {
            int count = 3 - cont.JoinedReadyPlayers;
            string text = string.Empty;

            if (count == 1)
            {
                text = "At least one more player is needed!";
            }
            else
            {
                text = "At least " + count + " more players are needed!";
            }

            // Each property is written only when it differs, so a steady state assigns nothing
            // from frame to frame.
            if (!captainText.text.Equals(text))
            {
                captainText.text = text;
            }

            if (captainButton.interactable)
            {
                captainButton.interactable = false;
            }

            if (!captainButtonText.text.Equals(inActiveButtonText))
            {
                captainButtonText.text = inActiveButtonText;
            }

        }
        else if (cont.JoinedReadyPlayers >= 3 && cont.JoinedReadyPlayers < cont.JoinedPlayers)
        {
            int count = cont.JoinedPlayers - cont.JoinedReadyPlayers;
            string text = string.Empty;

            if (count == 1)
            {
                text = "One player is choosing a character!";
            }
            else
            {
                text = count + " players are choosing their characters!";
            }

            if (!captainText.text.Equals(text))
            {
                captainText.text = text;
            }

            if (captainButton.interactable)
            {
                captainButton.interactable = false;
            }

            if (!captainButtonText.text.Equals(inActiveButtonText))
            {
                captainButtonText.text = inActiveButtonText;
            }

        }
        else if (cont.JoinedReadyPlayers >= 3 && cont.JoinedReadyPlayers == cont.JoinedPlayers)
        {
            string text = "All players are ready!";

            if (!captainText.text.Equals(text))
            {
                captainText.text = text;
            }

            if (!captainButton.interactable)
            {
                captainButton.interactable = true;
            }

            if (!captainButtonText.text.Equals(activeButtonText))
            {
                captainButtonText.text = activeButtonText;
            }
        }
    }
}
