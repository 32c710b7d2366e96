/*
 * Drives a motorbike rigidbody. While activate is set, Update lowers the center-of-mass marker,
 * reads the Vertical and Horizontal axes and steers the front wheel container, and FixedUpdate
 * turns throttle into rear-wheel motor torque that shrinks as forward speed nears maxSpeed. While
 * it is clear, the marker is raised and motor torque is zeroed. Every physics step also applies
 * drag proportional to velocity and a torque about the forward axis from the change in roll angle.
 */
using UnityEngine;

[System.Serializable]
public class Moto : MonoBehaviour
{
	private bool activate = false;
	/// <summary>
	/// True while the marker sits one transform.up above its start, so up and down each move it at
	/// most once.
	/// </summary>
	private bool centerOfMassShifted = false;	
	
	public Transform centerOfMass;
	public Transform frontWheelsContainer;
	public float forcaDeMerda;
	
	public WheelCollider frontWheel;
	private float frontWheelGyroAngle;
	
	public WheelCollider rearWheel;
	private float rearWheelGyroAngle;
	private float lastZAngle;
	
	public float gyroTorqueFactor = 100;
	
	public float steerPower = 20;
	
	public float direcao = 0f;
	
	public float maxSpeed;
	
	public float forwardThortlePower = 1000;
	public float frictionMultiply = 10;
	private float forwardThortle = 0f;
	private float torqueY = 0f;
	
	public float speedMultiply;
	
	public virtual void centerOfMassUp(){
		if(!centerOfMassShifted){
			centerOfMass.position += transform.up;
			centerOfMassShifted = !centerOfMassShifted;
			
			SetupCenterOfMass();
		}
	}
	
	public virtual void centerOfMassDown(){
		if(centerOfMassShifted){
			centerOfMass.position -= transform.up;
			centerOfMassShifted = !centerOfMassShifted;
			
			SetupCenterOfMass();
		}
	}
	
	/// <summary>
	/// Applies the authored marker first, then raises it, so the bike starts with its center of
	/// mass shifted up.
	/// </summary>
	public virtual void Start(){
		SetupCenterOfMass();
		centerOfMassUp();
	}
	
	public virtual void Update(){
		if(activate){
			centerOfMassDown();
			GetInput();
		}else{
			centerOfMassUp();
		}
		
		direcao = GetDirection();
	}
	
	public virtual void FixedUpdate(){
		if(activate)
			ApplyThrottle();
		else
			rearWheel.motorTorque = 0;
		
		// Drag opposes velocity; 2 m/s with frictionMultiply 10 gives a 20 N pull backwards.
		rigidbody.AddForce(-rigidbody.velocity * frictionMultiply);
		
		// Shifted by 180 and wrapped to 360 or less: a roll of 350 becomes 170.
		float zAngle = transform.localEulerAngles.z + 180;
		while(zAngle > 360){
			zAngle -= 360;
		}
		// The factor (1 - GetSpeedMultiply()) equals forward speed over maxSpeed, so this torque
		// is zero at rest and grows with speed.
		rigidbody.AddTorque(transform.forward*(zAngle-lastZAngle)*gyroTorqueFactor *  (1-GetSpeedMultiply()));
		lastZAngle = zAngle;
	}
	
	public virtual float GetDirection(){
		if (rigidbody.velocity.magnitude > 0.01f) {
			// Returns the forward-axis component in local space: positive when moving forward,
			// negative when reversing.
			Vector3 localVelocity =  Quaternion.Inverse(transform.rotation) * Vector3.Project(rigidbody.velocity,transform.forward);
			return localVelocity.z;
		}else {
			return 0;
		}
	}
	
	public virtual float GetSpeedMultiply(){
		// With maxSpeed 20 and forward speed 5 this gives 0.75; at maxSpeed it is 0 and beyond it
		// negative.
		speedMultiply = 1 - Mathf.Abs(Vector3.Project(rigidbody.velocity,transform.forward).magnitude / maxSpeed);
		return speedMultiply;
	}
	
	public virtual void ApplyThrottle(){
		float force = forwardThortle * forwardThortlePower;
		float speedMulti = GetSpeedMultiply();
		float direcao = GetDirection();
		
		forcaDeMerda =  force * speedMulti;
		
		// Reverse or zero throttle while not moving forward gets a quarter of the torque: throttle
		// -1, power 1000, speedMulti 1 gives -250.
		if(force <= 0 && direcao <= 0)
			forcaDeMerda = forcaDeMerda / 4;
		
		rearWheel.motorTorque = forcaDeMerda;
	}
	
	public virtual void GetInput(){
		forwardThortle = Input.GetAxis("Vertical");
		torqueY = Input.GetAxis("Horizontal");
		float speedMulti = GetSpeedMultiply();
		// Steering narrows with speed: full input, steerPower 20 and speedMulti 0.5 give 10
		// degrees.
		float steerAngle = torqueY * steerPower * speedMulti;
		Vector3 wheelsAngles = frontWheelsContainer.localEulerAngles;
		wheelsAngles.y = steerAngle;
		frontWheelsContainer.localEulerAngles = wheelsAngles;
	}
	
	public virtual void SetupCenterOfMass(){
		// Does nothing when no marker is assigned.
		if(centerOfMass!=null)
			rigidbody.centerOfMass = centerOfMass.localPosition;
	}
}
