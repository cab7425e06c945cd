/*
 * Plays short scale pulses with iTween ScaleFrom, which jumps the part to a uniform scale of
 * scaleSmall or scaleBig and animates it back to its current scale over 0.3 seconds.
 */
using UnityEngine;

public class AnimationScale : MonoBehaviour
{
    //for animating part to scale back and forth
    [SerializeField]
    private float scaleBig;
    [SerializeField]
    private float scaleSmall;
    private Vector3 scaleVecSmall;
    private Vector3 scaleVecBig;
    void Start()
    {
        scaleVecSmall = Vector3.one * scaleSmall;
        scaleVecBig = Vector3.one * scaleBig;
    }

    internal void ScaleDown()
    {
        iTween.ScaleFrom(gameObject,iTween.Hash( "scale",scaleVecSmall,"time", 0.3f));
    }

    internal void ScaleUp()
    {
        iTween.ScaleFrom(gameObject, iTween.Hash("scale", scaleVecBig, "time", 0.3f));
    }
}
