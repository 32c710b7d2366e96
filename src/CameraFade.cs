using UnityEngine;

// escurece a tela toda ate o preto ao receber "fadeOut"; fica na camera e na nave
[System.Serializable]
public class CameraFade : MonoBehaviour {

	public float fadeTime = 1.0f;			// segundos ate a tela ficar preta
	public Texture2D fadeTexture;			// desenhada sobre a tela toda

	private float alpha = 0;
	private bool fading = false;

	public virtual void fadeOut () {
		fading = true;
	}

	// o alpha sobe uma vez por quadro; o OnGUI, chamado varias vezes por quadro, so desenha
	public virtual void Update () {
		if (fading) alpha = Mathf.Min(1, alpha + Time.deltaTime / fadeTime);
	}

	public virtual void OnGUI () {
		if (!fading) return;
		if (!fadeTexture) fadeTexture = new Texture2D(1, 1);
		GUI.depth = -1000;
		GUI.color = new Color(0, 0, 0, alpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
		GUI.color = Color.white;
	}
}
