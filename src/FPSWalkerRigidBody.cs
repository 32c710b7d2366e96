using UnityEngine;

// anda com o rigidbody do player: "Horizontal" e "Vertical" relativos para onde ele olha
[System.Serializable]
public class FPSWalkerRigidBody : MonoBehaviour {

	public float speed = 6.0f;				// velocidade de caminhada

	public virtual void FixedUpdate () {
		Vector3 walk = transform.TransformDirection(new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"))) * speed;
		rigidbody.velocity = new Vector3(walk.x, rigidbody.velocity.y, walk.z);
	}
}
