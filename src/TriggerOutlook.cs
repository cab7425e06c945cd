/*
 * Holds a reference to an outlook object; Start and Update are empty.
 */
using UnityEngine;

public class TriggerOutlook : MonoBehaviour
{
	public GameObject outlookObject;

	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
