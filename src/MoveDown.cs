/*
 * On Start, tweens the object to height toY over time seconds, keeping its x and setting z to 0.
 */
using UnityEngine;

public class MoveDown : MonoBehaviour
{

	public float toY;
	public float time=1.5f;

	void Start ()
	{
		float fromX = this.transform.position.x;
		iTween.MoveTo (this.gameObject, iTween.Hash ("position", new Vector3 (fromX, toY, 0), "time", time));
	}
}
