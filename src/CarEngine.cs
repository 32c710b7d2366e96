/*
 * Each physics step reads the vertical and horizontal input axes, scales them by engine and
 * steering power, and hands them to the CarWheel components on four wheel objects. The rear wheels
 * receive drive force and the front wheels receive steering force. Start first moves the body's
 * centre of mass to the configured local offset.
 */
using System;
using UnityEngine;

[Serializable]
public class CarEngine : MonoBehaviour
{
    public GameObject wheelFR;
    public GameObject wheelFL;
    public GameObject wheelBR;
    public GameObject wheelBL;
    public int enginePower;
    public int steerPower;
    public Vector3 centerOfMass;
    public CarEngine()
    {
        enginePower = 10000;
        steerPower = 100;
    }
    
    public virtual void Start()
    {
        // Rigidbody.centerOfMass is in local space, so this offset moves with the car.
        rigidbody.centerOfMass = centerOfMass;
    }
    
    public virtual void FixedUpdate() {
        var backLeftWheel = wheelBL.GetComponent("CarWheel") as CarWheel;
        // Axis input lies between -1 and 1, so an input of 0.5 with enginePower 10000 passes 5000.
        backLeftWheel.Accelerate(Input.GetAxis("Vertical") * enginePower);
        var backRightWheel = wheelBR.GetComponent("CarWheel") as CarWheel;
        backRightWheel.Accelerate(Input.GetAxis("Vertical") * enginePower);
        var frontLeftWheel = wheelFL.GetComponent("CarWheel") as CarWheel;
        frontLeftWheel.Steer(Input.GetAxis("Horizontal") * steerPower);
        var frontRightWheel = wheelFR.GetComponent("CarWheel") as CarWheel;
        frontRightWheel.Steer(Input.GetAxis("Horizontal") * steerPower);
    }
    
    public virtual void Main()
    {
    }
}
