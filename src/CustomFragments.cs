/*
 * Spawns fragmentsNumber fragment objects around this object's position. Each fragment comes from
 * customFragments when useCustomFragments is set, and otherwise from a randomly numbered prefab
 * loaded from Resources. Each one is placed at a random offset, pushed along that offset, and
 * given a timed destructor so it disappears after 5 to 15 seconds.
 */
using System;
using UnityEngine;
[Serializable]
public class CustomFragments : MonoBehaviour {

	public int fragmentsNumber = 5;
	public float fragmentsRadius = 1;
	public float explosionPower = 250;

	public bool useCustomFragments = false;
	public GameObject[] customFragments;
	private int maxFragmentsPrefabNumber = 3;

public void CreateFragments() {

	print("yay for custom fragments!!!!11!");
	for (int i=0;i<fragmentsNumber;i++) {

		UnityEngine.Object fragmentPrefab;
		if (useCustomFragments == true)
			fragmentPrefab = customFragments[UnityEngine.Random.Range(0, customFragments.Length)];
		else {
			// Fragment prefabs come from Resources by name, "Fragment1" to "Fragment" + maxFragmentsPrefabNumber.
			string fragmentName = "Fragment"+UnityEngine.Random.Range(1, maxFragmentsPrefabNumber + 1);
			fragmentName = fragmentName.Replace(" ","");
			fragmentPrefab = Resources.Load(fragmentName);
		}
		// Each RandomVector axis lies in [-0.5, 0.5], so with radius 1 a fragment lands within
		// ±0.5 on every axis.
		Vector3 fragmentRandomPos = RandomVector() * fragmentsRadius;
		GameObject newFragment = Instantiate(fragmentPrefab, this.transform.position + fragmentRandomPos, Quaternion.identity) as GameObject;
		// The force points along the offset, so fragments fly outward; applying it at a separate
		// random point can add torque.
		newFragment.rigidbody.AddForceAtPosition(fragmentRandomPos * explosionPower, RandomVector() );
		// destroyIn(5,10) gives a delay of 5 plus up to 10 extra seconds.
		newFragment.AddComponent<EnhacedTimedObjectDestructor>().destroyIn(5,10);
	}
}

public Vector3 RandomVector() {
	return new Vector3(UnityEngine.Random.value-0.5f,UnityEngine.Random.value-0.5f,UnityEngine.Random.value-0.5f);
}
}
