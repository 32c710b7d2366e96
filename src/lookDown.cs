using UnityEngine;

public class lookDown : MonoBehaviour {

	Vector3 originalLocalPosition;

	// Update is called once per frame
	void Update () {
		//maintain origional local position
		transform.position = transform.parent.position + originalLocalPosition;
		//make child look down (i know it's done step by step... just for display purpes :))
		transform.eulerAngles = new Vector3(90,0,0);
		//project child's forward direction onto the x-z world plane
		Vector3 fakeFowardVec = transform.parent.position + transform.parent.forward -transform.parent.position;
		// Dropping y leaves only the parent's heading. A parent pointing straight up or down
		// leaves a zero vector here.
		fakeFowardVec = new Vector3(fakeFowardVec.x,0,fakeFowardVec.z);
		//and rotate child towards that
		transform.rotation = Quaternion.LookRotation(fakeFowardVec) * transform.rotation;
	}
	void Start (){	
		// The offset is stored in world space, so it keeps its direction when the parent turns.
		// This needs a parent.
		originalLocalPosition = transform.position - transform.parent.position;
	}
}
