using UnityEngine;

public class SinLine : MonoBehaviour 
{
	/***This is a very basic example of a LineRenderer displaying on the screen. It has not been properly optimized nor has it teen properly thought through. It is intended as a proof of concept.***/
	
	public Color c1 = Color.yellow;
	public Color c2 = Color.red;
	public int lengthOfLineRenderer = 20;
	void Start() 
	{
		// Update reads this renderer back each frame.
		LineRenderer lineRenderer = gameObject.AddComponent(typeof(LineRenderer)) as LineRenderer;
		lineRenderer.material = new Material(Shader.Find("Particles/Additive"));
		lineRenderer.SetColors(c1, c2);
		lineRenderer.SetWidth(0.2f,0.2f);
		lineRenderer.SetVertexCount(lengthOfLineRenderer);
	}

	void Update() 
	{
		LineRenderer lineRenderer = GetComponent(typeof(LineRenderer)) as LineRenderer;
		for(int i=0;i<lengthOfLineRenderer;i++)
		{	
			// The points are 0.5 apart, so 20 points span 9.5 units. The height stays between -1
			// and 1 and shifts with time, so the wave scrolls.
			Vector3 pos = new Vector3(i*0.5f,Mathf.Sin(i + Time.time), 0.0f);
			// The offset lets the line follow this object in world space.
			pos += transform.position;
			lineRenderer.SetPosition(i, pos);
		}
	}
}
