/*
 * Stores a width and height choice that SetupDialogs reads to size each balloon.
 */
using UnityEngine;

[System.Serializable]
public class Dialog : MonoBehaviour {
    public DIALOG_WIDTH dialog_width;
    public DIALOG_HEIGHT dialog_height;
	public virtual void Main () {
	}
}
