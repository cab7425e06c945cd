/*
 * Records a drawn stroke. While the left mouse button is held, the object follows the cursor on a
 * plane through it facing the camera, and it adds its position to controlpoints once more than
 * 0.05 s of DSP time has passed since the last point. Releasing the button or calling Stop ends
 * recording for good.
 */
using UnityEngine;
using System.Collections.Generic;

public class Swipe : MonoBehaviour 
{
	public bool done;

	double time = AudioSettings.dspTime;

	public List<Vector3> controlpoints;
	// Use this for initialization
	void Start () 
	{
		time = AudioSettings.dspTime;
		controlpoints = new List<Vector3>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (done)
			return;
		if (Input.GetMouseButtonUp(0))
		{
			Stop();
		} 

		if (Input.GetMouseButton(0))
		{
			Plane plane = new Plane(Camera.main.transform.forward* -1, transform.position);
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			float distance;
			if (plane.Raycast (ray, out distance)) 
			transform.position = ray.GetPoint(distance);

			if (AudioSettings.dspTime - time>0.05)
			{
				time = AudioSettings.dspTime;
				Vector3 dropPoint = new Vector3(transform.position.x,transform.position.y,transform.position.z);
				controlpoints.Add(dropPoint);	
				Debug.Log("asd");
			}
		}
	}

	internal void Stop ()
	{
		done = true;
	}
}
