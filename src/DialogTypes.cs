/*
 * Adds an empty component with no fields and an empty Main method.
 */
using UnityEngine;

[System.Serializable]
public class DialogTypes : MonoBehaviour {
	public virtual void Main () {
	}
}
