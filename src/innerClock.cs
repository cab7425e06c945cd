using UnityEngine;

/// <summary>
/// Counts FixedUpdate ticks while looping (toggled with A); TickCycle runs 0-1 over one whole.
/// </summary>
public class InnerClock : MonoBehaviour {

	public float wholeTick = 1.0f;
	const int updateTicks = 50;
	float updateTicksforWhole;

	int tickCount = 0;
	private float _tickCycle; //0 - 1f value
	bool looping = false;

	GameObject soitin;

	bool registered = false;

	float ticksBeforePlay;
	float playTicks;


    public float TickCycle
    {
        get
        {
            return _tickCycle;
        }
        private set
        {
            _tickCycle = value;
        }
    }


	public void RegisterSoitin(GameObject _soitin, int steps){
		soitin = _soitin;
		registered = true;

		// E.g. wholeTick 1 and 16 steps give 50 ticks and 3.125 ticks per step. Steps fire 3 or 4
		// ticks apart, so 16 steps take the 50 ticks of one TickCycle.
		updateTicksforWhole = wholeTick * updateTicks;
		ticksBeforePlay = updateTicksforWhole / steps;

	}

	// Use this for initialization
	void Start () {
		tickCount = 0;
		// Also computed here, so a changed wholeTick only applies after Start or a new
		// RegisterSoitin.
		updateTicksforWhole = wholeTick * updateTicks;

	}

	void StartSoitinClock(){

		if (playTicks < 1){
			// The registered object must carry a SoitinScript.
			soitin.GetComponent<SoitinScript>().PlayStep();
		}

		playTicks++;

		while (playTicks>=ticksBeforePlay){
			playTicks -= ticksBeforePlay;
		}

	}

	
	// Update is called once per frame
	void FixedUpdate () {

		if (looping){
			if (registered){
				StartSoitinClock();
			}
			tickCount += 1;

			if (tickCount >= updateTicksforWhole)
			{
				tickCount = 0;
			}
			TickCycle = tickCount / updateTicksforWhole;
		}
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.A)){
			looping = !looping;
		}
	}
}
