using UnityEngine;

public class GreynoteController : MonoBehaviour {

    public Animator animator;

    public bool visible = false,reappear=false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Mirrors visible into the animator every frame.
        animator.SetBool("visible", visible);
        
        // reappear is one-shot: it is cleared as soon as the swap trigger fires.
        if (reappear)
        {
            reappear = false;
            animator.SetTrigger("swap");
        }

	}
}
