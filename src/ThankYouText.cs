using UnityEngine;

/// <summary>
/// Has no behaviour; it only marks the object.
/// </summary>
public class ThankYouText : MonoBehaviour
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
