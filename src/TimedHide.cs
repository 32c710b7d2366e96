/*
 * Hides the object's mesh renderer timeOut seconds after it awakes; objects without one are left
 * untouched.
 */
using UnityEngine;

[System.Serializable]
public class TimedHide : MonoBehaviour {

	public virtual void Awake () {
		Invoke("HideNow", timeOut);
	}
	
	public virtual void HideNow () {
		var objectRenderer = (GetComponent(typeof(MeshRenderer)) as MeshRenderer);
		if (objectRenderer)
			objectRenderer.enabled = false;
	}
	public float timeOut = 1.0f;
	public virtual void Main () {
	}
}
