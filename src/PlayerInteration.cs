/*
 * Each LateUpdate aims rayOrigin along the camera view and handles both interact buttons. When not
 * driving, a ray cast from about rayOrigin's distance along the camera's forward finds the
 * looked-at object and moves the rayHitObject marker there. If nothing is hit, the method returns
 * before reading any input. The primary button releases a held object, picks up items, or
 * activates NPCs, mixers and mines. The secondary button leaves the vehicle, starts fishing with a
 * held rod, or rides the looked-at object. hitCameraLookAt persists between frames, so input
 * handling uses the last hit.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerInteration : MonoBehaviour
{
    public int rayDistance = 6;
    public Transform rayHitObject;
    public Transform rayOrigin;
    public Camera playerCamera;
    public GameObject holder;
    private objectGetter obj_getter;
    private PlayerStatusController obj_script;
    private RaycastHit hitCameraLookAt;
    private ChangeVehicle_Player changeVehPlaScript;

    public virtual void Start()
    {
        obj_getter = GetComponent(typeof(objectGetter)) as objectGetter;
        changeVehPlaScript = GetComponent(typeof(ChangeVehicle_Player)) as ChangeVehicle_Player;
    }

    public virtual void LateUpdate()
    {
        Vector3 forward = playerCamera.transform.forward;
        // The ray starts along the camera's forward at rayOrigin's distance minus 0.1, which skips
        // anything between the camera and the player; for example, an origin 4 units away starts
        // the ray 3.9 ahead, and it is cast up to rayDistance, 6 units.
        Ray ray = new Ray(playerCamera.transform.position + forward*(Vector3.Distance(rayOrigin.transform.position, playerCamera.transform.position) - 0.1f),
            forward);
        if (!ChangeVehicle_Player.isDriving)
        {
            if (obj_getter.IsHolding())
            {
                // While holding, the origin aims at the point ahead at the holder's distance, and
                // the marker is not moved.
                rayOrigin.LookAt(playerCamera.transform.position + forward*Vector3.Distance(holder.transform.position, playerCamera.transform.position));
            }
            else if (Physics.Raycast(ray, out hitCameraLookAt, rayDistance))
            {
                rayOrigin.LookAt(hitCameraLookAt.point);
                rayHitObject.position = hitCameraLookAt.point;
            }
            else
            {
                // Nothing hit: the origin aims far ahead, the marker is parked at 10000 on each
                // axis, and the early return skips both buttons this frame.
                rayOrigin.LookAt(playerCamera.transform.position + forward*1000000f);
                rayHitObject.position = new Vector3(10000f, 10000f, 10000f);
                return;
            }
        }
        else
        {
            // While driving, no ray is cast and the marker is parked out of reach.
            rayHitObject.position = new Vector3(10000f, 10000f, 10000f);
        }

        // While driving no ray is cast, so the hit is stale and Interact is not handled.
        if (!ChangeVehicle_Player.isDriving && (Input.GetButtonDown("Interact") || Input.GetButtonDown("Fire1")))
        {
            if (obj_getter.IsHolding())
            {
                obj_getter.ReleaseObject(rayHitObject);
                return;
            }
            else if (hitCameraLookAt.rigidbody && hitCameraLookAt.rigidbody.isKinematic) return;
            else
            {
                obj_script =
                    hitCameraLookAt.transform.GetComponent("PlayerStatusController") as
                        PlayerStatusController;
                Transform hitTransform = hitCameraLookAt.transform;
                // Walks up the parents until a PlayerStatusController is found; hitTransform ends
                // on that object and is used for the Item lookup below.
                while (!obj_script && hitTransform.parent)
                {
                    hitTransform = hitTransform.parent;
                    obj_script =
                        hitTransform.GetComponent("PlayerStatusController") as PlayerStatusController;
                }

                if (obj_script)
                {
                    INTERACT1_TYPE interact = obj_script.interact1;
                    switch (interact)
                    {
                        case INTERACT1_TYPE.ITEM:
                            Item item = hitTransform.GetComponent("Item") as Item;
                            // A Peixe item is sent Kill before being held.
                            if (item && item.GetItemType() == ItemType.Peixe)
                                hitTransform.SendMessage("Kill");
                            obj_getter.HoldObject(rayHitObject, hitCameraLookAt);
                            break;
                        case INTERACT1_TYPE.NPC:
                        case INTERACT1_TYPE.MISTURADOR:
                        case INTERACT1_TYPE.MINE:
                            obj_script.SetActive(true);
                            break;
                    }
                }
            }
        }

        if (Input.GetButtonUp("Interact2") || Input.GetButtonDown("Fire2"))
        {
            // Clears all input for the rest of the frame, so no other script sees this press.
            Input.ResetInputAxes();
            if (hitCameraLookAt.rigidbody && hitCameraLookAt.rigidbody.isKinematic) return;
            if (obj_getter.IsHolding())
            {
                // While holding, only a Vara_de_Pesca supplies a controller; holding anything else
                // ends handling here.
                if ((obj_getter.GetHoldingObject().GetComponent("Item") as Item).GetItemType() ==
                    ItemType.Vara_de_Pesca)
                    obj_script =
                        obj_getter.GetHoldingObject().transform.GetComponent("PlayerStatusController") as
                            PlayerStatusController;
                else
                    return;
            }
            else
            {
                if (ChangeVehicle_Player.isDriving)
                {
                    changeVehPlaScript.LeaveVehicle();
                    return;
                }

                // Unlike the primary button, this looks only at the hit transform itself, not at
                // its parents.
                obj_script =
                    hitCameraLookAt.transform.GetComponent("PlayerStatusController") as PlayerStatusController;
            }

            if (obj_script)
            {
                INTERACT2_TYPE interact = obj_script.interact2;
                if (interact == INTERACT2_TYPE.FISHING) obj_script.SetActive(true);
                else if (interact != INTERACT2_TYPE.NONE)
                {
                    // Any interact2 type other than NONE and FISHING rides the looked-at
                    // transform, which becomes the vehicle passed to RideVehicle.
                    changeVehPlaScript.RideVehicle(hitCameraLookAt.transform);
                }
            }
        }
    }

    public virtual void Main()
    {
    }
}
