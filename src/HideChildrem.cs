using UnityEngine;

// esconde as malhas dos filhos do objeto
[System.Serializable]
public class HideChildrem : MonoBehaviour {

	public virtual void Start () {
		foreach (Transform el in transform) {
			// Only direct children are hidden; grandchildren keep their renderers.
			if (el.renderer){
				 el.renderer.enabled = false;
			}
		}
	}

}
