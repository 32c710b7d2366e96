using UnityEngine;

public class MovieEvents : MonoBehaviour {
	
	public GameObject theExplosion;
	public Transform engine;
	public Transform cam;
	
	bool loadingLevel;
	
	public void ShipExplosion(){
		//play explosion
		engine.particleEmitter.emit = false; //stop the jet engine particles
		// theExplosion must carry a Detonator component.
		Detonator detonator = theExplosion.GetComponent("Detonator") as Detonator; //get the Detonator script
		detonator.Explode(); //start the explosion
	}
	
	public void FadeCameraOut(){
		cam.SendMessage("fadeOut");
	}
	
	public void LoadGameScene(){
		// The flag is set before the delayed load, so the label can draw during the 0.3 s wait.
		loadingLevel = true;
		Invoke("LoadSceneNow",0.3f); //delay loading the new scene a tiny bit
	}
	
	public void LoadSceneNow(){
		Application.LoadLevel("GamePlayScene");
	}
	
	public void OnGUI(){
		//display a loading screen
		if(loadingLevel){
			
			// The label only draws once the progress equals 1, so it shows 100.
			if(Application.GetStreamProgressForLevel("GamePlayScene") == 1){
				// A negative depth draws this label above other GUI.
				GUI.depth = -100;
				float show = (Application.GetStreamProgressForLevel("GamePlayScene") * 100);
				GUI.Label(new Rect(Screen.width/2-50,Screen.height/2-10,100,20),"Loading... " + (show) );
			}
		}
	}
}
