/*
 * Exercises an ObjectPoolManager by requesting five objects each for the sphere, cube and cylinder
 * prefabs.
 */
using UnityEngine;

public class ObjectPoolTestMan : MonoBehaviour {

	[SerializeField]
	private GameObject sphere;
	[SerializeField]
	private GameObject cube;
	[SerializeField]
	private GameObject cylinder;

	private ObjectPoolManager pool;

	void Awake()
	{
		// The pool is found in Awake, which runs before this object's Start asks it for objects.
		// It needs an object tagged ObjectPoolManager.
		pool = GameObject.FindWithTag("ObjectPoolManager").GetComponent<ObjectPoolManager>();
	}

	// Use this for initialization
	void Start () {
	
		for (int i = 0; i < 5; i++)
		{
			GameObject r = pool.GetNext(sphere);
		}
		for (int i = 0; i < 5; i++)
		{
			GameObject r = pool.GetNext(cube);
		}
		for (int i = 0; i < 5; i++)
		{
			GameObject r = pool.GetNext(cylinder);
		}
	}
}
