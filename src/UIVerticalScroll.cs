/*
 * Caches the ScrollRect component on the same object at Start and looks it up again in
 * MoveVertical.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIVerticalScroll : MonoBehaviour {

	ScrollRect myRect;

	// Use this for initialization
	void Start () {
		myRect = GetComponent<ScrollRect> ();
	}

	public void MoveVertical (Vector2 vec)
	{
		ScrollRect sr = GetComponent<ScrollRect> ();
	}
}
