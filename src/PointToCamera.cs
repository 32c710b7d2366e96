using System;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// Turns the object toward a point far along the camera's view.
/// </summary>
[Serializable]
public class PointToCamera : MonoBehaviour
{
    public Camera cam;

    public virtual void Start()
    {
    }

    public virtual void LateUpdate()
    {
        // Target is forward*100000 minus camera position, a world point, so the facing is
        // approximate.
        transform.LookAt(cam.transform.forward*100000f - cam.transform.position);
    }

    public virtual void Main()
    {
    }
}
