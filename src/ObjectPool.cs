/*
 * Pre-creates amount inactive copies of toBeCreated under this object and lends out the first
 * inactive copy by reactivating it; GetNext returns null once every copy is active.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
	public GameObject toBeCreated;
	public int amount;

	private List<GameObject> myPool;

	void Awake(){
		// wakeUp may already have run from outside, so Awake builds the pool only when none
		// exists.
		if(myPool != null)
		{
			return;
		} else {
			wakeUp ();
		}
	}

	internal void wakeUp() {
		myPool = new List<GameObject>();
		for(int i = 0; i < amount; i++) {
			GameObject go = Instantiate(toBeCreated);
			go.SetActive(false);
			go.transform.parent = transform;
			myPool.Add(go);
		}
	}

		internal GameObject GetNext(GameObject obj) {
			for(int i = 0; i < myPool.Count; i++) {
				if(myPool[i].activeInHierarchy == false) {
					{
						myPool[i].SetActive(true);
						return myPool[i];
					}
				}
			}
			return null;
		}
}
