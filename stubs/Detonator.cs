// Stand-in for the Detonator explosion asset script that MovieEvents sets off. Nothing is drawn here:
// Explode() only records that the explosion went off, and logs it.
using UnityEngine;

public class Detonator : MonoBehaviour
{
    public bool exploded;

    public void Explode()
    {
        exploded = true;
        Debug.Log("Detonator " + name + " explodes");
    }
}
