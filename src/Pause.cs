using UnityEngine;

//This class have a static method to know if the game is paused and other to pause/unpaused it

[System.Serializable]
public class Pause : MonoBehaviour {
private static float savedTimeScale;

public static bool IsGamePaused() {
	// Any time scale at or below 0.1 counts as paused, which includes the 0.0001 set by PauseGame.
	return Time.timeScale <= 0.1f;
}
public static void PauseGame() { 
	savedTimeScale = Time.timeScale;
	// Time is nearly stopped instead of set to zero.
	Time.timeScale = 0.0001f;
	AudioListener.pause = true;
}

public static void UnPauseGame() {
	// Restores the scale from before the pause; calling this without an earlier pause restores the
	// default of zero.
	Time.timeScale = savedTimeScale;
	AudioListener.pause = false;
}

public static void PauseUnPauseGame () {
	if (Pause.IsGamePaused())
		UnPauseGame();
	else
		PauseGame();
}

}
