/*
 * Collects the ObjectPool components on this object's direct children and routes a request for a
 * prefab to the pool whose toBeCreated matches it, returning that pool's next inactive object.
 * Pools are gathered in Awake so callers running in Start can already use GetNext.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPoolManager : MonoBehaviour {

    [SerializeField]
    private List<ObjectPool> pools;

    /// <summary>
    /// Awake used instead of Start because GetNext was called before Start.
    /// </summary>
    void Awake() {
        pools = new List<ObjectPool>();
        InitializePools();
    }

    /// <summary>
    /// Initializes the pools.
    /// </summary>
    private void InitializePools() {
        for( int i = 0; i < transform.childCount; i++ ) {
            ObjectPool temp = transform.GetChild( i ).GetComponent<ObjectPool>();
            if( temp != null ) {
                pools.Add( temp );
            }
        }
    }
    
    public GameObject GetNext(GameObject prefab) {
        return GetNextInternal(prefab);
    }

    private GameObject GetNextInternal(GameObject prefab) {
        GameObject rv = null;
        for(int i = 0; i<pools.Count; i++)
        {
            ObjectPool testpool = pools[i];
            // Pools are matched by hash code; a prefab with no pool logs a message and yields
            // null.
            if (testpool.toBeCreated.GetHashCode() == prefab.GetHashCode()){
                return testpool.GetNext(prefab);
            }
        }        
        print("prefab: " + prefab + " not found");
        return rv;
    }
}
