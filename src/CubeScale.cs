/*
 * Resets the first child's scale to one on enable; ScaleHit restarts a short iTween that shrinks
 * that child from 1.2 times back to its current scale.
 */
using UnityEngine;

public class CubeScale : MonoBehaviour {

	// Use this for initialization
	public void OnEnable()
	{
        GameObject go = transform.GetChild(0).gameObject;
        go.transform.localScale = Vector3.one;
	}

    public void ScaleHit()
    {
        GameObject go = transform.GetChild(0).gameObject;
        // Stopping the previous tween named "scaled" first keeps rapid hits from stacking.
        iTween.StopByName(go, "scaled");
        iTween.ScaleFrom(go, iTween.Hash("name", "scaled", "scale", Vector3.one*(1.2f), "time", 0.2f));
    }

}
