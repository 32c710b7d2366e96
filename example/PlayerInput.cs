// The host's scripted player: turns the camera with "Mouse X"/"Mouse Y", walks with "Vertical" and
// presses buttons, stepping frames as it goes.
using System;
using UnityEngine;

public static class PlayerInput
{
    static float Yaw(Vector3 d) => (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI);
    static float Delta(float from, float to) => (float)(((to - from) % 360 + 540) % 360 - 180);

    /// <summary>Turns the camera so that its view, and so the player's aim, passes through the point.</summary>
    public static void LookAt(PlayerRig rig, Vector3 point)
    {
        var d = point - rig.cameraTarget.transform.position;
        float pitch = (float)(-Math.Asin(d.y / d.magnitude) * 180 / Math.PI);
        var e = rig.camera.transform.eulerAngles;
        Input.Set("Mouse X", Delta(e.y, Yaw(d)) / rig.cameraControl.xSpeed);
        Input.Set("Mouse Y", Delta(e.x, pitch) / -rig.cameraControl.ySpeed);
        Engine.Step();
        Input.Set("Mouse X", 0);
        Input.Set("Mouse Y", 0);
        Engine.Step();
    }

    /// <summary>Presses and releases a button, a frame each.</summary>
    public static void Press(string button)
    {
        Input.Set(button, 1);
        Engine.Step();
        Input.Set(button, 0);
        Engine.Step();
    }

    /// <summary>Walks toward the point, turning a little each frame, until within near of it.</summary>
    public static void WalkTo(PlayerRig rig, Vector3 point, float near)
    {
        for (int i = 0; i < 5000; i++)
        {
            var d = point - rig.player.transform.position;
            d.y = 0;
            if (d.magnitude <= near) break;
            float turn = Mathf.Clamp(Delta(rig.camera.transform.eulerAngles.y, Yaw(d)), -3, 3);
            Input.Set("Mouse X", turn / rig.cameraControl.xSpeed);
            Input.Set("Vertical", Math.Abs(turn) < 3 ? 1 : 0);
            Engine.Step();
        }
        Input.Set("Mouse X", 0);
        Input.Set("Vertical", 0);
        Engine.Step(5);
    }
}
