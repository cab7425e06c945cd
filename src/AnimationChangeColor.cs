using UnityEngine;

public class AnimationChangeColor : MonoBehaviour
{

    //for animating part to change color back and forth
    [SerializeField]
    private Color color;

    internal void ChangeColor()
    {
        // Tweens from the set colour back to the current one over a quarter second.
        iTween.ColorFrom(gameObject, iTween.Hash("color", color, "time", 0.25f));
    }
}
