/*
 * On each release of the Interact button, turns the object to face the player, then spins it 180
 * degrees about up so its back faces them.
 */
using UnityEngine;

[System.Serializable]
public class LookToPlayer : MonoBehaviour {

	public virtual void Update () {
		if (Input.GetButtonUp ("Interact")) {
			transform.LookAt(player.transform.position);
			transform.Rotate(Vector3.up * 180);
		}
	}
    public Transform player;
	public virtual void Main () {
	}

}
