using UnityEngine;

// camera do final, na "Main Camera": desligada ate a Nave liga-la, segue olhando a nave
[System.Serializable]
public class EndCinematographicCam : MonoBehaviour {

	public Transform actualSpaceship;		// setada pela Nave

	public virtual void LateUpdate () {
		transform.LookAt(actualSpaceship.position);
	}
}
