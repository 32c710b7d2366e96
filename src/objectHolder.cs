/*
 * Pulls a grabbed rigidbody toward this transform using forces. Grab records the grab point in the
 * item's local space, along with the item's rotation and the player's rotation. Each FixedUpdate
 * applies, at that point, a lift of twice the rotated gravity, a spring toward the holder and
 * velocity damping. It also adds a torque that restores the item's original rotation, turned by
 * the player's yaw. When the grab point ends up farther than distanceDrop, the item is dropped.
 * The static item allows one held object across all holders.
 */
using System;
using UnityEngine;

[Serializable]
public class objectHolder : MonoBehaviour
{
    public static Rigidbody item;
    public Transform forcePositionDisplay;

    public int forcePower = 100;

    public int friction = 5;

    public int distanceDrop = 40;

    public int speedTreshHold = 1;

    private Vector3 positionPrevious;

    private Vector3 translationForceLowPass;

    private Vector3 forceLowPass = new Vector3(0, 0, 0);

    private Vector3 frictionLowPass;

    private Vector3 anchorLocalPosition = new Vector3(0.5f, 0.5f, 0.5f);

    private Quaternion originalItemRotation;

    private Quaternion originalPlayerRotation;

    private Vector3 forcePosition;

    public virtual void Grab(Rigidbody obj, Vector3 posicao)
    {
        if (obj)
        {
            item = obj;
            // Stores the grab point in the item's local frame, so forcePosition follows the item
            // as it rotates.
            anchorLocalPosition = Quaternion.Inverse(obj.rotation)*(posicao - obj.position);
            originalItemRotation = item.rotation;
            // The holder's grandparent's rotation is the player reference used for yaw changes.
            originalPlayerRotation = transform.parent.parent.rotation;
            positionPrevious = posicao;
            // Moving the holder onto the grab point starts the spring at zero stretch.
            transform.position = posicao;
        }
    }

    public static Transform GetGrabbedObject()
    {
        return !item ? null : item.transform;
    }

    public virtual Vector3 FixedAngles(Vector3 angles)
    {
        Vector3 result = angles;
        // Maps angles from 0..360 to -180..180; for example, 350 becomes -10, while 170 is kept.
        if (!(result.x <= 180f)) result.x = -(360f - result.x);
        if (!(result.y <= 180f)) result.y = -(360f - result.y);
        if (!(result.z <= 180f)) result.z = -(360f - result.z);
        return result;
    }

    public virtual void FixedUpdate()
    {
        if (item)
        {
            forcePosition = item.position + item.rotation*anchorLocalPosition;
            if (Vector3.Distance(transform.position, forcePosition) <= distanceDrop)
            {
                int bouyance = 1;
                // For gravity (0, -9.81, 0) and an upright item, this is (0, 19.62, 0); it is a
                // force, so its effect depends on the item's mass.
                item.AddForceAtPosition(-2*(item.rotation*Physics.gravity)*bouyance, forcePosition);
                Vector3 toHolder = transform.position - forcePosition;
                // The force grows faster than linearly with distance; for example, 2 units away
                // gives 2 × 2.5 × 100 = 500 toward the holder.
                forceLowPass = toHolder*(0.5f + toHolder.magnitude)*forcePower*bouyance;
                item.AddForceAtPosition(forceLowPass, forcePosition);
                // Damping fades out with distance and is zero beyond 10 units; for example, at 4
                // units with friction 5, the force is -30 times the velocity.
                frictionLowPass = -friction*item.velocity*bouyance*Mathf.Max(0f, 10 - toHolder.magnitude);
                item.AddForceAtPosition(frictionLowPass, forcePosition);
                float tforceSmooth = 0.8f;
                translationForceLowPass = (1f - tforceSmooth)*translationForceLowPass +
                                          0f*tforceSmooth*(transform.position - positionPrevious)*bouyance*forcePower*
                                          Mathf.Max(0f, 10 - toHolder.magnitude);
                item.AddForceAtPosition(translationForceLowPass, forcePosition);
                // Yaw the player has turned since the grab, so the held item turns with the
                // player.
                Quaternion playerTurn = Quaternion.Euler(0f,
                    transform.parent.parent.rotation.eulerAngles.y - originalPlayerRotation.eulerAngles.y, 0f);
                // Torque scale grows with distance, from 10 at zero to 30 at 2 units.
                float torqueMagnitude = 10f*(toHolder.magnitude + 1f);
                // The remaining rotation error, as Euler angles mapped into ±180, times the scale.
                Vector3 torque =
                    FixedAngles(
                        (playerTurn*originalItemRotation*Quaternion.Inverse(item.rotation)).eulerAngles)*torqueMagnitude;
                item.AddTorque(torque);
            }
            else
                item = null;
        }

        // Updated every step, even when nothing is held.
        positionPrevious = transform.position;
    }

    public virtual void LateUpdate()
    {
        if (item)
        {
            // Any speed above speedTreshHold is zeroed each frame; with a threshold of 1, a speed
            // of 1.5 stops, while 0.9 is kept.
            if (!(item.velocity.magnitude <= speedTreshHold))
                item.velocity = new Vector3(0f, 0f, 0f);
            forcePosition = item.position + item.rotation*anchorLocalPosition;
            // The display marker follows the grab point on the item.
            forcePositionDisplay.position = forcePosition;
        }
    }

    public virtual void Main()
    {
    }
}
