/*
 * Destroys its GameObject after a delay, optionally randomized. When detachChildren is set, it
 * detaches the children first so they are not destroyed with it.
 */
using System;
using UnityEngine;
[Serializable]
public class EnhacedTimedObjectDestructor : MonoBehaviour {
	public bool detachChildren;

	public void destroyIn(float timeOut) {
		Invoke("DestroyNow",timeOut);
	}

	public void destroyIn(float timeOut, float random) {
		// For example, destroyIn(5,10) fires between 5 and 15 seconds.
		Invoke("DestroyNow",timeOut + UnityEngine.Random.value*random);
	}

	public void DestroyNow() {
		if (detachChildren) transform.DetachChildren ();
		DestroyObject (gameObject);
	}
}
