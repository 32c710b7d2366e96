/*
 * Moves the player into and out of a vehicle. RideVehicle parents the player to the vehicle's
 * Driver_pos child, disables walking, retargets the third-person camera and activates the
 * vehicle's PlayerStatusController. LeaveVehicle reverses this, placing the player at the
 * Leave_pos child. The static isDriving flag is read by other scripts, and while it is set, Update
 * pins the player to the seat. Start caches the camera and walker components that both calls use.
 */
using System;
using UnityEngine;

[Serializable]
public class ChangeVehicle_Player : MonoBehaviour
{
    public Camera mainCamera;

    /// <summary>
    /// Static, so a single flag is shared by every instance and read directly by PlayerInteration.
    /// </summary>
    public static bool isDriving;

    private Transform actualVehicle;

    private ThirdPersonController cam_script;

    private makeTransparent cam_transp_script;

    private FPSWalkerRigidBody walker_script;

    public virtual void Start()
    {
        cam_script = mainCamera.GetComponent("ThirdPersonController") as ThirdPersonController;
        cam_transp_script = mainCamera.GetComponent("makeTransparent") as makeTransparent;
        walker_script = GetComponent("FPSWalkerRigidBody") as FPSWalkerRigidBody;
    }

    public virtual Transform GetActualVehicle()
    {
        return actualVehicle;
    }

    public virtual void Update()
    {
        if (isDriving)
        {
            // Putting the rigidbody to sleep and resetting the local pose each frame keeps physics
            // from moving the player off the seat.
            rigidbody.Sleep();
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
        }
    }

    public virtual void RideVehicle(Transform new_vehicle)
    {
        animation.Play("riding");
        PlayerStatusController playerStatusController =
            new_vehicle.GetComponent("PlayerStatusController") as PlayerStatusController;
        Transform driverSeat = new_vehicle.Find("Driver_pos");
        // As a trigger, the player's collider stops physically colliding with the vehicle it is
        // parented into.
        collider.isTrigger = true;
        // The player is parented to the seat, not to the vehicle root.
        transform.parent = driverSeat;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        walker_script.enabled = false;
        // Vehicle camera: radius 18, minimumY 18, camera following the vehicle root, and object
        // rotation control off.
        SetCameraNewProperties(18, 18f, new_vehicle, new_vehicle, false);
        actualVehicle = new_vehicle;
        isDriving = true;
        playerStatusController.SetActive(true);
    }

    public virtual void LeaveVehicle()
    {
        isDriving = false;
        PlayerStatusController playerStatusController =
            actualVehicle.GetComponent("PlayerStatusController") as PlayerStatusController;
        // Leave_pos is read before unparenting, and with no parent afterwards, the local position
        // set below is a world position.
        Vector3 position = actualVehicle.Find("Leave_pos").position;
        transform.parent = null;
        transform.localPosition = position;
        walker_script.enabled = true;
        // Restores the walking camera: radius 8, minimumY -30, targeting the player's
        // ThirdPersonCameraTarget child, with rotation control on.
        SetCameraNewProperties(8, -30f, transform, transform.Find("ThirdPersonCameraTarget"), true);
        actualVehicle = null;
        playerStatusController.SetActive(false);
        collider.isTrigger = false;
    }

    public virtual void SetCameraNewProperties(int radius, float min_angleY, Transform new_player,
        Transform new_target, bool flagControl)
    {
        cam_script.player = new_player;
        cam_script.target = new_target;
        cam_script.radius = radius;
        // max_radius is set equal to radius, so the camera distance is fixed at the given value.
        cam_script.max_radius = radius;
        cam_script.minimumY = min_angleY;
        cam_script.controlObjectRotation = flagControl;
        cam_transp_script.actual_vehicle = new_player;
    }

    public virtual void Main()
    {
    }
}
