using UnityEngine;

///<summary>
/// Movimenta o carrinho do jogador. Controlado pelo WASD
///</summary>
[System.Serializable]
public class Carrinho : MonoBehaviour
{
float forwardThortle;
float torqueY;
bool activate;

    public Transform centerOfMass;
    public Transform frontWheels;
    /// <summary>
    /// No default, so it must be set above zero or the thrust scale divides by zero.
    /// </summary>
    public float maxSpeed;
    public float forwardThortlePower = 1000;
    public float frictionMultiply = 10;
    public bool grounded = false;						    	// Se esta no chao
    public float groundTreshHold = 0.5f;						// minimum distance for the raycast "collision" 
    
    	
	/// <summary>
	/// Usado para qualquer iniciacao do script
	/// </summary>
	public virtual void Start()
    {
        SetupCenterOfMass();
        // Ground is polled every 0.3 s from one second in, so grounded can lag slightly behind.
        InvokeRepeating("VerifyGrounded", 1, 0.3f);  
     }

	/// <summary>
	/// Verifica se esta ativado
	/// </summary>
	public virtual void Update()
    {
        if (activate)
            GetInput();

    }

 	/// <summary>
	/// Verifica se ele esta proximo do chao
	/// </summary>
	public virtual void VerifyGrounded()
    {
        Vector3 downDirection = Vector3.down;                               // Direcao do raio
        // The ray starts at the pivot; groundTreshHold must reach past the collider bottom or
        // grounded stays false.
        grounded = Physics.Raycast( transform.position, downDirection, groundTreshHold);  
    }

	/// <summary>
	/// Fixa o update.
	/// </summary>
	public virtual void FixedUpdate()
    {
        if (activate)
            ApplyThrottle();

        // Drag applies always, including in the air and when not driven.
        rigidbody.AddForce(-rigidbody.velocity * frictionMultiply);
        
    }
        
	/// <summary>
	/// Aplica a forca do personagem
	/// </summary>
	public virtual void ApplyThrottle()
    {
        // ---------------------- Sistema Indo pra frente
        if (grounded)
        {
            // Ajuda a nave a manter a velocidade (Forward Thortle)
            // Calcula a forca maxima em ralacao a velocidade

            // Faz andar pra frente ao apertar W
            Vector3 wantedThortleDirection = transform.forward * forwardThortle * forwardThortlePower; 

            // Essa eh a forca que foi aplicada. Retirando a direcao lateralm apenas forward thortle
            float wantedThortleAmount = 1 - Vector3.Project(rigidbody.velocity, transform.forward).magnitude / maxSpeed;

            // Adiciona a velocidade. Os valores so sao adicionados quando ele esta olhando pra frente
            rigidbody.AddForce( wantedThortleDirection * wantedThortleAmount);
        }
    }
	/// <summary>
	/// Le a entrada do jogador
	/// </summary>
	public virtual void GetInput()
    {
        // ---------------------- Sistema Indo pra frente
        // Ajuda a nave a manter a velocidade (Forward Thortle)
        forwardThortle = Input.GetAxis("Vertical");
        
        // ---------------------- Sistema de Virada
        torqueY = Input.GetAxis("Horizontal");                          //x

        //Setando o angulo do volante
        float frontWheelsTurnAngle = torqueY * 20;	
        // Only the front wheels' look turns; no steering force is applied.
        frontWheels.localEulerAngles = new Vector3(frontWheels.localEulerAngles.x, frontWheelsTurnAngle, frontWheels.localEulerAngles.z);
    }

	/// <summary>
	/// Configura o CenterOfMass
	/// </summary>
	public virtual void SetupCenterOfMass()
    {
        if (centerOfMass != null)
             rigidbody.centerOfMass = centerOfMass.localPosition;
    }

}
