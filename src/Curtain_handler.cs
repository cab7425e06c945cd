using UnityEngine;

/// <summary>
/// Moves two curtain panels each physics step until a stop point is reached.
/// </summary>
public class Curtain_handler : MonoBehaviour
{

	public GameObject left;
	//Object where left curtain is located
	public GameObject right;
	//Object where right curtain is located
	public float speed;
	//Speed at which object move
	private Vector3 stop_left = new Vector3 (-400, 0, 0);
	//Values where stop
	private Vector3 stop_right = new Vector3 (400, 0, 0);
	//Values where stop

	public bool Open = true;
	//Says that we opening windows

	void Awake ()
	{

	}
	

	void FixedUpdate ()
	{
		if (Open) {
			Open_Curtains ();
		} else {
			Close_Curtains ();
		}
	}


	void Open_Curtains ()
	{
		// Opening stops once the left panel passes -400 in local X.
		if (left.transform.localPosition.x < stop_left.x)
		        return;
		//If  stoped
		Vector3 change_left = new Vector3 (-speed / 100, 0, 0);
		Vector3 change_right = new Vector3 (speed / 100, 0, 0);
		//Where we will move panel
		left.transform.Translate (change_left);
		//Moving panel
		right.transform.Translate (change_right);
		//Moving panel
	}
	//Will move Curtains to open Position

	void Close_Curtains ()
	{
		// Closing stops once the left panel reaches zero; only the left panel is checked for both
		// panels.
		if (left.transform.localPosition.x >= 0)
			return;
		//If stoped
		Vector3 change_left = new Vector3 (-speed / 100, 0, 0);
		Vector3 change_right = new Vector3 (speed / 100, 0, 0);
		//Where we will move panel

		left.transform.Translate (-change_left);
		//Moving panel
		right.transform.Translate (-change_right);
		//Moving panel
	}

	public bool IsClosed ()
	{
		// True only when closing was requested and the left panel has arrived.
		return (left.transform.localPosition.x >= 0 && Open == false);
	}

	internal bool IsOpened ()
	{
		return (left.transform.localPosition.x < stop_left.x && Open == true);
	}
}
