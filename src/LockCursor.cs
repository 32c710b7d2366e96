/*
 * Each frame, unlocks the cursor while paused and locks it otherwise.
 */
using UnityEngine;

[System.Serializable]
public class LockCursor : MonoBehaviour {

public virtual void Update(){
	if(Pause.IsGamePaused()){
		Screen.lockCursor = false;
	}
	else{
		Screen.lockCursor = true;
	}
}
}
