using UnityEngine;

public class auto_disabler : MonoBehaviour
{
    private float time;

    /// <summary>
    /// The duration before disabling this object
    /// </summary>
    public float duration = 8;

    void OnEnable()
    {
        // Reset on every enable, so a reused object gets the full duration again.
        time = duration;
    }

    // Update is called once per frame
    void Update()
    {
        // Deactivates on the first frame after time goes negative.
        if (time < 0)
        {
            gameObject.SetActive(false);
        }
        time -= Time.deltaTime;
    }
}
