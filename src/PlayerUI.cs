using UnityEngine;

/// <summary>
/// Neither callback does anything; the component holds no state.
/// </summary>
public class PlayerUI : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
