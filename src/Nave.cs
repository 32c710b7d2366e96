/*
 * Plays the spaceship's ending sequence and loads the ending scene. On the first Update after
 * activate is set, it starts this object's animation and the camWaypoint animation, and it makes
 * the rigidbody kinematic. It then hands its transform to the EndCinematographicCam found on Main
 * Camera in Start, enables SmoothLookAt and turns on the engine particles. LoadEndScene loads
 * EndingScene 0.3 seconds later, and OnGUI shows a loading label meanwhile.
 */
using UnityEngine;

[System.Serializable]
public class Nave : MonoBehaviour 
{
	private bool activate = false;
	private bool playing = false;
	
	public EndCinematographicCam camera_script;
	public ParticleEmitter engine;
	
	public virtual void Update()
	{
		// Setting playing makes this block run only once.
		if(activate && !playing){
			playing = true;
			animation.Play();
			(GameObject.Find("camWaypoint").GetComponent("Animation") as Animation).Play();
			// Kinematic, so physics stops moving the ship while the animation drives it.
			rigidbody.isKinematic = true;
			
			if(camera_script){
				camera_script.actualSpaceship = transform;	
				camera_script.enabled = true;
			}
			
			SmoothLookAt script = gameObject.GetComponent(typeof(SmoothLookAt)) as SmoothLookAt;
			if(typeof(SmoothLookAt) == null){
				print("Fudeu negadis");
			}
			script.enabled = true;
			
			engine.emit = true;
		}
	}
	
	private bool loadingLevel = false;
	
	public virtual void Start()
	{
		camera_script = GameObject.Find("Main Camera").GetComponent(typeof(EndCinematographicCam)) as EndCinematographicCam;
	}
	
	public virtual void FadeCameraOut()
	{
		// Calls fadeOut on every component of this object that defines it.
		transform.SendMessage("fadeOut");
	}
	
	public virtual void LoadEndScene()
	{
		// The flag is set before the delayed load so OnGUI starts drawing the label at once.
		loadingLevel = true;
		Invoke("LoadSceneNow", 0.3f);
	}
	
	public virtual void LoadSceneNow()
	{
		Application.LoadLevel("EndingScene");
	}
	
	public virtual void OnGUI()
	{
		if(loadingLevel){
			// The label appears only when streaming progress equals 1; depth -100 draws it above
			// other GUI.
			if (Application.GetStreamProgressForLevel("EndingScene") == 1) { 
				GUI.depth = -100;
				GUI.Label (new Rect(Screen.width/2 - 50, Screen.height/2 - 10, 100, 20),
				           "Loading... " + (Application.GetStreamProgressForLevel("EndingScene")*100).ToString()); 
			}
		}
	}
}
