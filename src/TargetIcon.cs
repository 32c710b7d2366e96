using UnityEngine;

[System.Serializable]
public class TargetIcon : MonoBehaviour
{
	/// <summary>
	/// The textures
	/// </summary>
    public Texture2D targetIconImagem;
	/// <summary>
	/// The screen_width.
	/// </summary>
	int screen_width;
	/// <summary>
	/// The screen_height.
	/// </summary>
    int screen_height;
    /// <summary>
    /// The tex_width.
    /// </summary>
    int tex_width;
    /// <summary>
    /// The tex_height.
    /// </summary>
    int tex_height;

	/// <summary>
	/// Updates the window size.
	/// </summary>
	public virtual void UpdateWindowSize()
    {
        // Screen size is cached and refreshed in OnGUI only when it changes.
        screen_width = Screen.width;
        screen_height = Screen.height;
    }
      
 	/// <summary>
	/// Start this instance.
	/// </summary>
    public virtual void Start()
    {
        //Get the texture height and Width
        tex_width = targetIconImagem.width;
        // The texture size is read once, so swapping the texture later leaves stale sizes.
        tex_height = targetIconImagem.height;

        //Get the width 
        UpdateWindowSize();
    }
     
 	/// <summary>
	/// Raises the GU event.
	/// </summary>
    public virtual void OnGUI()
    {
        //Check if they are changed
        if (screen_width != Screen.width || screen_height != Screen.height)
            UpdateWindowSize();

        //Draws the graph on the screen
        GUI.DrawTexture(
            new Rect(
                (screen_width - tex_width) / 2,     //Min x
                (screen_height - tex_height) / 2,   //Min y
                tex_width,                          //Max width
                tex_height                          //Max Height
            ),
            targetIconImagem
        );
    }

}
