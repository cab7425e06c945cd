/*
 * Places the marker at a child of positions chosen by the index modulo the child count, keeping
 * its own z; index 9 with 8 children gives child 1.
 */
using UnityEngine;

public class TempoMarker : MonoBehaviour
{
    public GameObject positions;
    
    public void MoveToTempo(int tempoIndex)
    {
        int childrenAmount = positions.transform.childCount;
        Vector3 posi = positions.transform.GetChild(tempoIndex % childrenAmount).position;
        transform.position = new Vector3(posi.x,posi.y,transform.position.z);
    }
}
