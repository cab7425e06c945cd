using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the final scoreboard: its player's name and points, hidden until setShow(true);
/// showingDone turns true once the reveal has lasted revealTime, which lets the next row start.
/// </summary>
public class ScoreRow : MonoBehaviour
{
    public Text nameText;
    public Text pointsText;
    public float revealTime = 1f;
    public bool showingDone;

    private PlayerData player;
    private bool showing;
    private float shownFor;

    void Start()
    {
        nameText.enabled = showing;
        pointsText.enabled = showing;
    }

    public void SetPlayer(PlayerData data)
    {
        player = data;
        nameText.text = data.name;
        pointsText.text = data.points.ToString();
    }

    public bool IsEmpty()
    {
        return player == null;
    }

    public void setShow(bool show)
    {
        // Asked every frame while the row above is done, so only a change restarts the reveal.
        if (show == showing) { return; }
        showing = show;
        shownFor = 0;
        showingDone = false;
        nameText.enabled = show;
        pointsText.enabled = show;
    }

    void Update()
    {
        if (showing && !showingDone)
        {
            shownFor += Time.deltaTime;
            showingDone = shownFor >= revealTime;
        }
    }
}
