using UnityEngine;

// coloca o objeto em uma dada posicao local em relacao ao objeto pai (usado para o caso do texto do item)
[System.Serializable]
public class StayAtLocalPosition : MonoBehaviour {

	public Transform lookAt;
	private Vector3 originalLocalPosition;

	public virtual void Update () {
		if (transform.parent) {
			// Keeps the world offset taken at Start, so the label follows the parent's position
			// but not its rotation or scale.
			transform.position = transform.parent.position+originalLocalPosition;
			transform.eulerAngles = new Vector3(0,0,0);
			Vector3 fwd = (transform.parent.position+transform.parent.forward) - transform.parent.position;
			// Only the horizontal facing is used, so the label turns with the parent's yaw and
			// stays upright.
			fwd = new Vector3(fwd.x, 0, fwd.z);
			transform.rotation = Quaternion.LookRotation( fwd ) * transform.rotation;
		} else {
			Destroy(gameObject);
		}
	}

	public virtual void Start () {
		if (transform.parent) {
			originalLocalPosition = transform.position-transform.parent.position;
		} else {
			Destroy(gameObject);
		}

	}

}
