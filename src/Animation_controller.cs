/*
 * Plays a reaction animation and a random matching sound when this object's BoxCollider is
 * clicked. Four clicks each pick win or basic at even odds, and the fifth plays sad and resets the
 * count. The sound arrays must be filled, by InitializeSounds or the inspector, before the
 * reactions run.
 */
using UnityEngine;


public class Animation_controller: MonoBehaviour {
	public Animator Animaattori;
	public PlayerData player;
	int Annoyed = 0;
	public Object [] win_sounds;
	public Object [] lose_sounds;
	public Object [] basic_sounds;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetMouseButtonDown (0)) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit)) {
				// Only a hit on this object's own BoxCollider counts, and a ray that hits anything
				// else is ignored.
				if (hit.collider.Equals(GetComponent<BoxCollider>())) {
					// Annoyed reaches 4 after four clicks, so the fifth click passes this check.
					if (Annoyed>3) {
						sad ();
						Annoyed = 0;
					} else {
						if (Random.value>0.5f)
							win ();
						else basic ();
						Annoyed = Annoyed + 1;
					}
				}
			}
		}	
	}

    /// <summary>
    /// Load sounds, from path .
    /// </summary>
    /// <param name="path">The path for sounds directory inside Resources.</param>
    public void InitializeSounds(string path)
    {
        // The subfolder name is appended directly to path, and only AudioClip assets are loaded.
        win_sounds = Resources.LoadAll(path + "win/", typeof(AudioClip));
        lose_sounds = Resources.LoadAll(path + "lose/", typeof(AudioClip));
        basic_sounds = Resources.LoadAll(path + "basic/", typeof(AudioClip));
    }
	public void win(){
		Animaattori.SetTrigger ("win");
		if (win_sounds.Length > 0)
		{
			   GetComponent<AudioSource>().clip =
				win_sounds[Random.Range(0, win_sounds.Length)]as AudioClip;
			   GetComponent<AudioSource>().Play();
			}
	}
	public void sad(){
		Animaattori.SetTrigger ("sad");
		if (lose_sounds.Length > 0)
		{
			   GetComponent<AudioSource>().clip =
				  lose_sounds[Random.Range(0, lose_sounds.Length)] as AudioClip;
			   GetComponent<AudioSource>().Play();
			}
	}
	public void basic(){
		Animaattori.SetTrigger ("basic");
		if (basic_sounds.Length > 0)
		{
			   GetComponent<AudioSource>().clip =
				   basic_sounds[Random.Range(0, basic_sounds.Length)] as AudioClip;
			   GetComponent<AudioSource>().Play();
			}
	}
}
