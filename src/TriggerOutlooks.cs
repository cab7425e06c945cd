/*
 * Looks up a ring object by name, searching the gold list first, then silver, then copper, and
 * returns the first match.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggerOutlooks : MonoBehaviour
{

    public enum RingQuality { gold, silver, copper }

    public List<GameObject> goldenRings;
    public List<GameObject> silverRings;
    public List<GameObject> copperRings;

    public GameObject GiveRing(string name)
    {
        foreach (GameObject go in goldenRings)
        {
            if (name.Equals(go.name))
            {
                return go;
            }
        }
        foreach (GameObject go in silverRings)
        {
            if (name.Equals(go.name))
            {
                return go;
            }
        }
        foreach (GameObject go in copperRings)
        {
            if (name.Equals(go.name))
            {
                return go;
            }
        }
        // Unknown names fall back to the first copper ring, so copperRings must not be empty.
        return copperRings[0];
    }


}
