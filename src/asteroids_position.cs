/*
 * At start, replaces each child of cinturao with an asteroid item at the same spot, randomly
 * raised or lowered, turned and scaled.
 */
using UnityEngine;

[System.Serializable]
public class asteroids_position : MonoBehaviour {

	public virtual void Start () {
		foreach (Transform child in cinturao) {
			var item = Item.CreateItem(ItemType.Asteroid, child.position);
			// Random.Range with ints excludes its maximum, so the offset is a whole number from
			// -30 to 29.
			float new_y = item.transform.localPosition.y + Random.Range(-30,30);
			var new_position = item.transform.localPosition;
			new_position.y = new_y;
			item.transform.localPosition = new_position;
			item.transform.localRotation = Random.rotation;
			item.transform.localScale = new Vector3(Random.Range(0.7f,1.1f),Random.Range(0.7f,1.1f),Random.Range(0.7f,1.1f));
			Destroy(child.gameObject);
		}
	}
	public Transform cinturao;
	public virtual void Main () {
	}
}
