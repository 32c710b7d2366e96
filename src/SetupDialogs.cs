/*
 * At start, lays out each direct child balloon from its Dialog component: the height choice sets
 * local y position and z scale, and the width choice sets x scale and x position. Values come from
 * the static tables, taken in enum order: positionY and scaleY for one to five lines, positionX
 * and scaleX for small, normal and large. Each child is first turned 180 degrees about up and 90
 * about right.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class SetupDialogs : MonoBehaviour {
	/// <summary>
	/// Paired by index with scaleX, so a SMALL balloon gets x scale 0.32 at x 2.2.
	/// </summary>
	public static float[] positionX = new float[]{2.2f,2.7f,3.5f}; //pequeno, normal, grande
	/// <summary>
	/// One entry per height from one to five lines; e.g. TWO_LINES puts the balloon at y 1.25 with
	/// z scale 0.15.
	/// </summary>
	public static float[] positionY = new float[]{.9f,1.25f,1.4f,1.7f,1.9f};
	public static float[] scaleX = new float[]{0.32f,0.46f,0.6f}; //pequeno, normal, grande
	public static float[] scaleY = new float[]{.1f,.15f,.2f,.25f,.3f};

	public virtual void Start () {
		foreach (Transform child in transform) {
			// Rotate is relative, so these turns add to each child's authored rotation rather than
			// replacing it.
			child.Rotate(Vector3.up * 180);
			child.Rotate(Vector3.right * 90);
            DIALOG_HEIGHT height_type = GetDialogHeight(child);
            // Each branch copies the vector struct, edits one field and writes it back, so the
            // other axes keep their values.
            if(height_type == DIALOG_HEIGHT.ONE_LINE){
				float posY = positionY[0];
				var newPos = child.localPosition;
				newPos.y = posY;
				child.localPosition = newPos;
				float scaleY = SetupDialogs.scaleY[0];
				var newScale = child.localScale;
				newScale.z = scaleY;
				child.localScale = newScale;
				
			} else if(height_type == DIALOG_HEIGHT.TWO_LINES) {
				float posY = positionY[1];
				var newPos = child.localPosition;
				newPos.y = posY;
				child.localPosition = newPos;
				var scaleY = SetupDialogs.scaleY[1];
				var newScale = child.localScale;
				newScale.z = scaleY;
				child.localScale = newScale;
			} else if (height_type == DIALOG_HEIGHT.THREE_LINES) {
				float posY = positionY[2];
				var newPos = child.localPosition;
				newPos.y = posY;
				child.localPosition = newPos;
				var scaleY = SetupDialogs.scaleY[2];
				var newScale = child.localScale;
				newScale.z = scaleY;
				child.localScale = newScale;
			} else if (height_type == DIALOG_HEIGHT.FOUR_LINES) {
				float posY = positionY[3];
				var newPos = child.localPosition;
				newPos.y = posY;
				child.localPosition = newPos;
				var scaleY = SetupDialogs.scaleY[3];
				var newScale = child.localScale;
				newScale.z = scaleY;
				child.localScale = newScale;
			} else if (height_type == DIALOG_HEIGHT.FIVE_LINES) {
				float posY = positionY[4];
				var newPos = child.localPosition;
				newPos.y = posY;
				child.localPosition = newPos;
				var scaleY = SetupDialogs.scaleY[4];
				var newScale = child.localScale;
				newScale.z = scaleY;
				child.localScale = newScale;
			}

            
            // A width outside the three cases leaves x scale and x position unchanged, as an
            // unmatched height does for y.
            DIALOG_WIDTH dialog_type = GetDialogWidth(child);
            if (dialog_type == DIALOG_WIDTH.SMALL){
				var newScale = child.localScale;
				newScale.x = scaleX[0];
				child.localScale = newScale;
				var newPos = child.localPosition;
				newPos.x = positionX[0];
				child.localPosition = newPos;
			} else if (dialog_type == DIALOG_WIDTH.NORMAL){
				var newScale = child.localScale;
				newScale.x = scaleX[1];
				child.localScale = newScale;
				var newPos = child.localPosition;
				newPos.x = positionX[1];
				child.localPosition = newPos;
			} else if (dialog_type == DIALOG_WIDTH.LARGE){
				var newScale = child.localScale;
				newScale.x = scaleX[2];
				child.localScale = newScale;
				var newPos = child.localPosition;
				newPos.x = positionX[2];
				child.localPosition = newPos;
			}
		}
	}
	public virtual DIALOG_WIDTH GetDialogWidth(Transform t) {
		// Reads the field by name from the component found by its type name string.
		return (DIALOG_WIDTH)UnityRuntimeServices.GetProperty(t.GetComponent("Dialog"),"dialog_width");
	}
	public virtual DIALOG_HEIGHT GetDialogHeight(Transform t) {
		return (DIALOG_HEIGHT)UnityRuntimeServices.GetProperty(t.GetComponent("Dialog"),"dialog_height");
	}
	public virtual void Main () {
	}
}
