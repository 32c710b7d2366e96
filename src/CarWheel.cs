/*
 * Pushes the parent object's rigidbody at this wheel's position, but only when a downward raycast
 * shorter than heightTreshold hits something. Accelerate pushes along the body's forward axis.
 * Steer pushes along its right axis, scaled by current speed, so a stationary car gets no steering
 * force.
 */
using System;
using UnityEngine;

[Serializable]
public class CarWheel : MonoBehaviour
{
    public float heightTreshold;
    private bool grounded;
    
    public CarWheel()
    {
        heightTreshold = 0.8f;
    }
    
    public virtual void FixedUpdate() {
    }
    
    public virtual void Accelerate(float potencia) {
        var rayDirection = Vector3.down;
        // The ray starts at the wheel centre and is 0.8 units long by default.
        if (Physics.Raycast(transform.position, rayDirection, heightTreshold))
            grounded = true;
        if (grounded) {
            // The wheel's direct parent must carry the rigidbody.
            var AttachedRigidbody = transform.parent.rigidbody;
            AttachedRigidbody.AddForceAtPosition(AttachedRigidbody.transform.forward * potencia, transform.position);
        }
        // The flag is cleared so the next call tests the ground again.
        grounded = false;
    }
    
    public virtual void Steer(float potencia) {
        var rayDirection = Vector3.down;
        if (Physics.Raycast(transform.position, rayDirection, heightTreshold))
            grounded = true;
        if (grounded) {
            var AttachedRigidbody = transform.parent.rigidbody;
            // For example, potencia 50 at speed 10 gives a sideways force of 500.
            AttachedRigidbody.AddForceAtPosition(AttachedRigidbody.transform.right * potencia * AttachedRigidbody.velocity.magnitude, transform.position);
        }
        grounded = false;
    }
    
    public virtual void Main()
    {
    }
}
