using UnityEngine;

///<summary>
/// Coloca os vizinhos no terreno.
///</summary>
[System.Serializable]
public class SetNeighbors : MonoBehaviour
{
    /// <summary>
    /// Seta automaticamente a referencia as paredes dos terrenos
    /// </summary>
    public Terrain upTerrain;
    public Terrain rightTerrain;
    public Terrain downTerrain;
    public Terrain leftTerrain;
    
    /// <summary>
    /// Unity's SetNeighbors takes left, top, right, bottom, so the fields are reordered for that
    /// call.
    /// </summary>
    public virtual void Start()
    {
        // Seta os visinhos do terreno
        ((Terrain)gameObject.GetComponent(typeof(Terrain))).SetNeighbors(leftTerrain, upTerrain, rightTerrain, downTerrain);
    }
}
