/*
 * Turns each new touch into a press on the nearest object tagged SequencerButton, measured in
 * world space on the x/y plane, and calls that button's Touched.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class PlayByTouchTenori : MonoBehaviour
{

    public PlaybackEngine playBack;

    GameObject FindClosestToTouch(Vector2 touchPosition)
    {
        GameObject[] gos;
        gos = GameObject.FindGameObjectsWithTag("SequencerButton");
        GameObject closest = null;
        float distance = float.MaxValue;
        Vector3 position = Camera.main.ScreenToWorldPoint(touchPosition);
        foreach (GameObject go in gos)
        {
            Vector3 diff = (Vector3)((Vector2)position - (Vector2)go.transform.position);
            // Squared 2D distance skips a square root and ignores z, so depth never affects which
            // button counts as closest.
            float curDistance = ((Vector2)diff).sqrMagnitude;
            if (curDistance < distance)
            {
                closest = go;
                distance = curDistance;
            }
        }
        return closest;
    }

    private void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            // Only the Began phase counts, so a held or moving finger triggers once.
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {
                GameObject triggeredTrack = FindClosestToTouch(Input.GetTouch(i).position);
                triggeredTrack.GetComponent<SequencerButton>().Touched();
            }
        }
    }
}
