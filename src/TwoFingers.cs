using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps two buttons and their activity flags; only the flags get set.
/// </summary>
public class TwoFingers : MonoBehaviour
{

	Button left;
	Button right;

	bool activity_L;
	bool activity_R;

	// Use this for initialization
	void Start ()
	{
		activity_L = false;
		activity_R = false;
	}

	// Update is called once per frame
	void Update ()
	{

	}
}
