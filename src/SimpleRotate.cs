/*
 * On Start, spins the first child by one to three full turns around z over 1.1 seconds. It then
 * starts an endless linear rotation about y on that child's own first child.
 */
using UnityEngine;
using System.Collections;

public class SimpleRotate : MonoBehaviour
{
	Vector3 oneRound = new Vector3 (0, 0, 360);
	float time = 1.1f;

	IEnumerator WaitAndAnimate ()
	{
		// The zero-second wait defers RingRotate to a later frame instead of running it inside
		// Start.
		yield return new WaitForSeconds (0.0f);
		RingRotate();
	}

    void RingRotate()
    {
        GameObject realRing = transform.GetChild(0).gameObject;
        realRing = realRing.transform.GetChild(0).gameObject;
        iTween.RotateBy(realRing, iTween.Hash("amount", Vector3.up, "time", 7f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.loop));
    }

	// Use this for initialization
	void Start ()
	{
		GameObject realRing = transform.GetChild (0).gameObject;
		iTween.RotateAdd (realRing, iTween.Hash ("amount", (oneRound * Random.Range(1, 4)), "time", time));
		StartCoroutine (WaitAndAnimate ());
	}
}
