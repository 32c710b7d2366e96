using UnityEngine;

// camera em terceira pessoa: orbita o target no raio dado, girada por "Mouse X" e "Mouse Y"
[System.Serializable]
public class ThirdPersonController : MonoBehaviour {

	public Transform player;				// objeto que gira junto com a camera
	public Transform target;				// ponto que a camera olha
	public float radius = 8;				// distancia da camera ao target
	public float max_radius = 8;			// distancia maxima
	public float minimumY = -30;			// menor inclinacao da camera, em graus
	public bool controlObjectRotation = true;	// o player gira junto com a camera
	public float xSpeed = 5;				// graus por unidade de "Mouse X"
	public float ySpeed = 5;				// graus por unidade de "Mouse Y"

	private float x;
	private float y;

	public virtual void Start () {
		x = transform.eulerAngles.y;
		y = transform.eulerAngles.x;
		if (y > 180) y -= 360;
	}

	public virtual void LateUpdate () {
		x += Input.GetAxis("Mouse X") * xSpeed;
		y -= Input.GetAxis("Mouse Y") * ySpeed;
		y = Mathf.Max(y, minimumY);
		Quaternion rotation = Quaternion.Euler(y, x, 0);
		transform.rotation = rotation;
		transform.position = target.position - rotation * Vector3.forward * Mathf.Min(radius, max_radius);
		if (controlObjectRotation)
			player.rotation = Quaternion.Euler(0, x, 0);
	}
}
