/*
 * Test input: Q, W and E call the baby, nerd and jungle voice tests of the HahmoInstrumentTest on
 * the same GameObject.
 */
using UnityEngine;

public class HahmoAaniTest : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            GetComponent<HahmoInstrumentTest>().PlayBaby();
        }

        if (Input.GetKeyDown(KeyCode.W))
        {
            GetComponent<HahmoInstrumentTest>().PlayNerd();
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            GetComponent<HahmoInstrumentTest>().PlayJungle();
        }
    }
}
