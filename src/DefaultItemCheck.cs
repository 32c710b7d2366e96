/*
 * On start, replaces this object with a new item of the same type made by Item.CreateItem, but
 * only when a default prefab exists for that type.
 */
using System;
using UnityEngine;
[Serializable]
public class DefaultItemCheck : MonoBehaviour {

public void Start() {
	// Requires an Item component on this object.
	ItemType itemType = transform.GetComponent<Item>().GetItemType();
	UnityEngine.Object defaultPrefab = Item.GetPrefabFromType(itemType);
	if (defaultPrefab) {
		Item.CreateItem(itemType, transform.position);
		DestroyObject(transform.gameObject);
	}
}
}
