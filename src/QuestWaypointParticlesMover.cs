/*
 * Moves one particle transform around this object on a horizontal circle of the given radius,
 * keeping the particle's own height. It runs every frame, in edit mode too.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class QuestWaypointParticlesMover : MonoBehaviour {
	
	public Transform particle ;
	public float angularSpeed	= 1 ;	// In Degrees
	public float randomFactor	= 1 ;	// Random Speed Range : e.g. [ angularSpeed ] + Random(0,1)x randomFactor 
	public float radius			= 2 ;  
	private float angle;
	
	
	public virtual void Update () {
		
		angle += angularSpeed;
		// The jitter is not stored back into angle; with angle 90, speed 1 and factor 1, rndAngle
		// falls between 90 and 91.
		float rndAngle = angle + Random.value * randomFactor * angularSpeed;
		
		if( angle > 360 ) angle-=360;
		if( angle < 0   ) angle += 360;
		
		particle.position =  new Vector3 ( Mathf.Sin(rndAngle * Mathf.Deg2Rad)*radius + transform.position.x, particle.position.y ,  Mathf.Cos(rndAngle * Mathf.Deg2Rad)*radius + transform.position.z) ;
	

	}
	
}
