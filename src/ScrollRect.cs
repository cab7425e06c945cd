using UnityEngine;

/// <summary>
/// Has no behaviour, yet shares its name with the UI scroll rect, so it takes precedence for
/// GetComponent calls in this code.
/// </summary>
public class ScrollRect : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
