/*
 * Sends a Damage built from damageType and inflictDamage upward to whatever touches this object,
 * on every physics step that the contact lasts. It also keeps timeToMultiply rescheduled during
 * contact. SelfMultiply creates a selfMultiplyItem nearby only after SelfMultiplyStart has stored
 * a non-null component.
 */
using System;
using UnityEngine;
[Serializable]
public class InflictDamage : MonoBehaviour {

public void SelfMultiply() {
	// Each offset axis is in [0, 1], so the new item appears up to one unit toward positive axes.
	if (multiplyComponent != null)
		Item.CreateItem(selfMultiplyItem, transform.position + new Vector3(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value));
}

public void SelfMultiplyStart(object component)  {
	multiplyComponent = component;
}

public void OnCollisionStay(Collision collisionInfo) {
	// The isTrigger check means only one of the two callbacks deals damage for this collider.
	if (!collider.isTrigger)
		TheDamage(collisionInfo.gameObject);
}

public void OnTriggerStay(Collider collisionCollider) {
	if (collider.isTrigger)
		TheDamage(collisionCollider.gameObject);
}

public void TheDamage(GameObject onObject) {
	// A gap in contact longer than 0.02 seconds restarts the timer, placing the next time 1.5 to
	// 2.0 seconds ahead.
	if (Time.time > lastContact + contactTimeTrashHold) {
		timeToMultiply = Time.time + selfMultiplyTimeMin + (UnityEngine.Random.value * (selfMultiplyTimeMax-selfMultiplyTimeMin));
		lastContact = Time.time;
	}

	// During continuous contact, the time is rescheduled once it passes.
	if (Time.time > timeToMultiply) {
		timeToMultiply = Time.time + selfMultiplyTimeMin + (UnityEngine.Random.value * (selfMultiplyTimeMax-selfMultiplyTimeMin));
		lastContact = Time.time;
	}

		Damage damage = new Damage(
			damageType,
			inflictDamage);

		// Reaches handlers on the touched object and its parents.
		onObject.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
	
	if (selfDestructAfterDamage)
		Destroy(this.gameObject);
}

public float inflictDamage = 0.1f;
public DamageType damageType;
public bool selfDestructAfterDamage;
private bool selfMultiplyOnDamage;
private ItemType selfMultiplyItem = ItemType.Fogo;
private float selfMultiplyTimeMin = 1.5f;
private float selfMultiplyTimeMax = 2.0f;
private object multiplyComponent;
private float lastContact;
private float firstContact;
private float timeToMultiply;
private float contactTimeTrashHold = 0.02f;
}
