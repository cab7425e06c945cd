using UnityEngine;

public class ImagePulser : MonoBehaviour 
{
	float t = 0;
	SpriteRenderer sprite;
	// Use this for initialization
	void Start () 
	{
		sprite = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void FixedUpdate () 
	{
		// Advances per physics step; alpha stays within 0-0.4, one pulse every π/0.05 ≈ 63 steps.
		t+=0.05f;
		sprite.color = new Color(1,1,1,0.4f*Mathf.Abs(Mathf.Cos(t)));
	}
}
