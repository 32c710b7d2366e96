using UnityEngine;

public class Statistics : MonoBehaviour {
	public int Score;
	
	/// <summary>
	/// Each call adds exactly one point, with no upper limit.
	/// </summary>
	public void AddScore(){
		Score = Score + 1;
	}
}
