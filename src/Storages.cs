using UnityEngine;

/// <summary>
/// Only holds an inspector reference to instrumentHelper; Start does nothing.
/// </summary>
public class Storages : MonoBehaviour {


	public InstrumentHelper instrumentHelper;

	// Use this for initialization
	void Start () {
	}
}
