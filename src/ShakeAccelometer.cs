/*
 * Detects a device shake by comparing each accelerometer reading with a slow low-pass average.
 * When the two differ by enough, it calls Clear on the PiirtoTest of the object tagged Player.
 */
using UnityEngine;

public class ShakeAccelometer : MonoBehaviour {


    private float accelerometerUpdateInterval = 1.0f / 60.0f;
    private float lowPassKernelWidthInSeconds = 1.0f;
    private float shakeDetectionThreshold = 2.0f;
    private float lowPassFilterFactor;
    private Vector3 lowPassValue;


    // Use this for initialization
    void Start () {
        // With 1/60 and 1, each frame moves the average 1/60 of the way toward the new reading.
        lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
        // Squared once so it can be compared with sqrMagnitude; the difference must reach 2 g.
        shakeDetectionThreshold *= shakeDetectionThreshold;
        lowPassValue = Input.acceleration;

    }
	
	// Update is called once per frame
	void Update () {
        Vector3 acceleration = Input.acceleration;
        lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);
        Vector3 deltaAcceleration = acceleration - lowPassValue;

        if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold)
        {
            GameObject temp = GameObject.FindGameObjectWithTag("Player");
            if(temp != null)
            {
                temp.GetComponent<PiirtoTest>().Clear();
            }
        }
    }
}
