using System;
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
        // Target is the world point 100000 units ahead of the camera.
        transform.LookAt(cam.transform.position + cam.transform.forward*100000f);
    }

    public virtual void Main()
    {
    }
}
