/*
 * Toggles a drop menu: each ToggleVisibility call bumps a counter, and Update sends the counter's
 * parity to the animator's "visible" bool. Odd means shown, so the menu starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropMenuHandler : MonoBehaviour
{

    public Animator animator;
    int state;

    public void ToggleVisibility()
    {
        state++;
    }

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();

    }
	
    // Update is called once per frame
    void Update()
    {
        if (state % 2 == 0)
        {
            animator.SetBool("visible", false);
        }

        if (state % 2 == 1)
        {
            animator.SetBool("visible", true);
        }
    }
}
