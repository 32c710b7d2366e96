/*
 * Moves a visual wheel to follow a WheelCollider each frame, spinning it by an angle derived from
 * rpm. It places the wheel at the contact point, or at full suspension drop when airborne. While
 * airborne with useDecreaseRate set, rpm decays linearly toward zero instead of being read.
 */
using System;
using UnityEngine;

[Serializable]
public class rotateWheel : MonoBehaviour
{
    public WheelCollider wheel;
    public int notCollidingRpmDecreaseRate;
    public bool useDecreaseRate;
    private float lastRpm;
    private float angle;
    
    public rotateWheel()
    {
        notCollidingRpmDecreaseRate = 100;
        useDecreaseRate = true;
    }
    
    public virtual void Update() {
        if(wheel.isGrounded || !useDecreaseRate)
            lastRpm = wheel.rpm;
        else {
            // At rate 100 and deltaTime 0.02, rpm drops by 2 per frame.
            lastRpm = lastRpm - notCollidingRpmDecreaseRate * Time.deltaTime;
            // The clamp stops decay from spinning the wheel backwards.
            lastRpm = Mathf.Max(lastRpm, 0);
        }
        transform.Rotate(new Vector3(getAngleFromRpm(lastRpm), 0, 0));
        var hit = new WheelHit();
        wheel.GetGroundHit(out hit);
        if(wheel.isGrounded) {
            // Only the hit point's offset along the collider's up axis is kept.
            var newPosition = wheel.transform.position + Vector3.Project(hit.point - wheel.transform.position, wheel.transform.up);
            transform.position = newPosition + wheel.transform.up * wheel.radius * wheel.transform.lossyScale.y;
        }
        else transform.position = wheel.transform.position - wheel.transform.up * wheel.suspensionDistance * wheel.transform.lossyScale.y;
    }
    
    public virtual float getAngleFromRpm(float rpm) {
        // rpm/60 revolutions per second, times 360 degrees, times frame time: 600 rpm at 0.02 s
        // gives 72 degrees.
        angle = rpm * Time.deltaTime * 360 / 60f;
        while(angle > 360)
            angle -= 360;
        while(angle < 0)
            angle += 360;
        return angle;
    }
    
    public virtual void Main()
    {
    }
}
