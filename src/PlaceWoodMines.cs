/*
 * At start, spawns a wood_mine copy at every tree of the active terrain.
 */
using UnityEngine;

[System.Serializable]
public class PlaceWoodMines : MonoBehaviour {
	
	// Use this for initialization
	public virtual void Start () {
	var terrain = Terrain.activeTerrain;
    var treeInstances = terrain.terrainData.treeInstances;
    for (int i = 0; i < treeInstances.Length; i++) 
    {
        Vector3 position = treeInstances[i].position;
        // Tree positions are stored as 0 to 1 fractions of the terrain, so each axis is scaled by
        // terrain size and offset by its origin; x 0.5 on a 1000-unit terrain at 0 becomes 500.
        position = terrain.transform.position + new Vector3(position.x * terrain.terrainData.size.x, position.y * terrain.terrainData.size.y, position.z * terrain.terrainData.size.z);
        Object.Instantiate(wood_mine, position, Quaternion.identity);
    }
	}
	
		// Update is called once per frame
	public virtual void Update () {
	}
    public Transform wood_mine;
	public virtual void Main () {
	}
}
