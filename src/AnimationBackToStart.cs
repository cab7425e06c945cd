/*
 * Returns a part to its stored start position. Physics is frozen and velocity zeroed, then iTween
 * moves the part there over one second, either at once or after a coroutine delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationBackToStart : MonoBehaviour {

    //for animating part back to its origin.

    public Vector3 startPosition;

    internal void BackToStart()
    {
        gameObject.GetComponent<Rigidbody>().isKinematic = true;
        gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
        iTween.MoveTo(gameObject, iTween.Hash("position", startPosition, "time", 1f));
    }

    internal System.Collections.IEnumerator WaitAndMoveBack(float time)
    {
        yield return new WaitForSeconds(time);
        BackToStart();
    }
}
