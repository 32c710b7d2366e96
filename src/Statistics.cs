using UnityEngine;

public class Statistics : MonoBehaviour {
	public int Score;
	
	/// <summary>
	/// Each call adds the points it is given, with no upper limit.
	/// </summary>
	public void AddScore(int points){
		Score = Score + points;
	}
}
