/*
 * Makes an object swell and return to its original scale over 1/speed seconds for each
 * PlayAnimation call, optionally after a delay. The scale grows linearly to origScale plus half of
 * origScale/depth at the midpoint, then shrinks back and snaps to origScale when done.
 */
using UnityEngine;

public class PulseAnimation : MonoBehaviour
{

    private float time;
    // Speed of the pulsation
    public float speed;
    float t ;

    //how hard they pulsepulsepulse
    public float depth;
    Vector3 origScale;

    bool running;

    float delay;
    // Use this for initialization
    void Start()
    {
        origScale = transform.localScale;
        time = 0;
        t = 0;
    }

    void Awake()
    {
        time = 0;
        t = 0;
    }

    internal void PlayAnimation(float delay)
    {
        this.delay = delay;
        PlayAnimation();
    }

    internal void PlayAnimation()
    {

        running = true;
        time = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // The delay counts down frame by frame before the pulse starts. A new PlayAnimation resets
        // time, so the pulse restarts from the original scale.
        if (delay > 0)
        {
            delay -= Time.deltaTime;
            return;
        }
        if (running == false) { return; }
        time += Time.deltaTime;

        t = time * speed;
        // PULSATION/AUrare logic ,etc.
        if (time <= 0.5f / speed)
        {
            transform.localScale = origScale + t * (origScale / depth);
        }
        if (time > 0.5f / speed)
        {
            transform.localScale = origScale + (1 - t) * (origScale / depth);
        }
        if (time > 1f / speed)
        {
            transform.localScale = origScale;
            running = false;
        }


    }
    public bool isPlaying()
    {
        return running;
    }
}
