/*
 * Copies roda's world rotation onto this object every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class pedalBicicleta : MonoBehaviour
{
    public Transform roda;
    
    public virtual void Update() {
        transform.rotation=roda.rotation;
    }
    
    public virtual void Main()
    {
    }
}
