/*
 * Sends ApplyDamage with explosionDamage to the GameObject of every collider within
 * explosionRadius, then spawns explosionPrefab at this position if one is assigned.
 */
using System;
using UnityEngine;
[Serializable]
public class CustomItemDestroy : MonoBehaviour {

public float explosionDamage = 2;
public float explosionRadius = 20;
public GameObject explosionPrefab;

public void Destroy()
{
	Collider[] hitColliders = Physics.OverlapSphere(transform.position, explosionRadius);
	foreach (Collider coll in hitColliders)
	{
		if (!coll)
			continue;
		// An object with several colliders in range receives the message once per collider.
		coll.gameObject.SendMessage("ApplyDamage", explosionDamage, SendMessageOptions.DontRequireReceiver);
	}
	if (explosionPrefab)
		Instantiate(explosionPrefab, transform.position, Quaternion.identity);
}

}
