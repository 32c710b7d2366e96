using UnityEngine;

///<summary>
/// Movimentacao para o modelo do Balao a ar quente
/// Balloon movimentation
///</summary>
[System.Serializable]
public class Balao : MonoBehaviour
{
/// <summary>
/// Public so the inspector shows them, but GetInput overwrites them each frame while active.
/// </summary>
public float forwardThortle;
public float upThortle;
public float torqueY;
float heliceSpeed;
bool activate;

    public Transform centerOfMass;
    public Transform helice; 
    public Transform theBaloon;

    public float automaticSpeedChangeRatio = 100;    // como o aviao fica propenso a diminuir a velocidade mais rapido do que aumentar
    public float ballonFrictionMultiply = 1000;

    public float forwardThortlePower = 1000;
    public float upThortlePower = 10000;			
    public float torqueYPower = 1000;

    public float maxAltitude = 40;					// importante para os calculos de sustentacao pelas asas
    public float maxSpeed = 10;					
    public float maxHeliceSpeed = 20;

    	
	/// <summary>
	/// Start this instance.
	/// </summary>
	public virtual void Start()
    {
        SetupCenterOfMass();
       
        // Halved once at start, like the plane, so lift fades out at half the inspector value.
        maxAltitude = maxAltitude / 2;
     }

	/// <summary>
	/// Update this instance.
	/// </summary>
	public virtual void Update()
    {
        if (activate)
            GetInput();
    }

	/// <summary>
	/// Fixeds the update.
	/// </summary>
	public virtual void FixedUpdate()
    {
        // Player forces come before the buoyancy and drag here, unlike the plane.
        if (activate)
            ApplyThrottle();
        
        // Gravity...  sum all these
        rigidbody.AddForceAtPosition(-0.6f * Physics.gravity * rigidbody.mass, theBaloon.position);
        // Referente a levar o balao para o chao. Relacionado com a velocidade, o ideal eh multiplicar essa forca
        rigidbody.AddForceAtPosition(-rigidbody.velocity * ballonFrictionMultiply, theBaloon.position);
        
        
        // ---------------------- Sistema  Automatico ---------------------------
        // Aumenta a velocidade da nave, controlado pelo automaticSpeedChangeRatio
        rigidbody.AddForceAtPosition( transform.forward * rigidbody.velocity.magnitude * automaticSpeedChangeRatio, centerOfMass.position );

        // Freio automatico das virada do player, controlado pelo automaticSpeedChangeRatio
        // Bom para curvas suaves e tambem evita uma virada bruta que gera muito perda de velocidade     
        rigidbody.AddForceAtPosition( -rigidbody.velocity.normalized * rigidbody.velocity.magnitude * automaticSpeedChangeRatio, centerOfMass.position);
    }
   	/// <summary>
	/// Applies the throttle.
	/// </summary>
	public virtual void ApplyThrottle()
    {
        // ---------------------- Sistema Indo pra frente
        // Ajuda a nave a manter a velocidade (Forward Thortle)
        // Calcula a forca maxima em ralacao a velocidade
        Vector3 wantedThortleDirection = transform.forward * forwardThortle * forwardThortlePower; 
        // Horizontal only: the balloon's height is driven by upThortle alone.
        wantedThortleDirection = new Vector3(wantedThortleDirection.x, 0, wantedThortleDirection.z) ;   

        // Essa eh a forca que foi aplicada. Retirando a direcao lateralm apenas forward thortle
        float wantedThortleAmount = (maxSpeed - Vector3.Distance(transform.forward * forwardThortle, rigidbody.velocity)) / maxSpeed;
        wantedThortleAmount = Mathf.Max(0 , wantedThortleAmount );

        // Adiciona a velocidade. Os valores so sao adicionados quando ele esta olhando pra frente
        rigidbody.AddForceAtPosition( wantedThortleDirection * wantedThortleAmount, centerOfMass.position);
 
        // Sobe o ballon
        float maxAltitudeMultiply  = (maxAltitude - transform.position.y ) / maxAltitude ;
        // Climbing force fades linearly to zero at the halved maxAltitude; e.g. 20 with y = 5
        // gives 0.75.
        maxAltitudeMultiply = Mathf.Max( 0 , maxAltitudeMultiply );

        rigidbody.AddForceAtPosition( Vector3.up * upThortle * upThortlePower * maxAltitudeMultiply, theBaloon.position);

        // Rotacao de esquerda pra direita
        // Ha varias formas para rotacionar a aeronave. Porem ha uma que eh menos realista para aeronaves, porem mais "jogavel"
        rigidbody.AddTorque(Vector3.up * torqueY * torqueYPower * 2 );
       
        Vector3 forwardNorm = transform.forward;
        forwardNorm = new Vector3(forwardNorm.x, 0, forwardNorm.z) ;
        Vector3 rightNorm = transform.right;
        // Flattened but not normalized, so this force shrinks as the balloon tilts.
        rightNorm = new Vector3(rightNorm.x, 0, rightNorm.z) ;
        // De cabeceio. Mantem a posicao da aeronave enquanto ela estiver muito inclinada
        rigidbody.AddForceAtPosition( rightNorm * torqueY * torqueYPower / 2 , centerOfMass.position + forwardNorm* 5);

        // ---------------------- Sistema Rotacao Helice
        Vector3 rigidbodyVelocity = rigidbody.velocity;
        rigidbodyVelocity = new Vector3(rigidbodyVelocity.x, 0, rigidbodyVelocity.z) ;  
        // World angles are used here, so the helice also turns with the balloon's yaw.
        float rotationSpeed = helice.transform.eulerAngles.z;

        // Aumenta a velocidade da helice quando vai pra frente. Mais bonitinho. Quanto mais andar pra frente mais rapido fica
        rotationSpeed -= (((rigidbodyVelocity.normalized + transform.forward).magnitude - 1) * rigidbodyVelocity.magnitude);

        // Para a rotacao continuar no valor acumulado ate agr.
        float fixRotationSpeedAmount = rotationSpeed - heliceSpeed;

        // Aplica rotacao de acordo com a velocidade nova
        helice.eulerAngles = new Vector3(helice.eulerAngles.x, helice.eulerAngles.y, fixRotationSpeedAmount);

 
    }
    	/// <summary>
	/// Function that will setup the center of the mass
	/// </summary>
	public virtual void SetupCenterOfMass()
    {
        if (centerOfMass != null)
             rigidbody.centerOfMass = centerOfMass.localPosition;
    }

	/// <summary>
	/// Le a entrada do jogador
	/// </summary>
	public virtual void GetInput()
    {
        // ---------------------- Sistema Indo pra frente
        // Ajuda a nave a manter a velocidade (Forward Thortle)
        forwardThortle = Input.GetAxis("Vertical");


        // ---------------------- Sistema Rotacao Helice
        // Controlada pelo teclado principal
        heliceSpeed += forwardThortle / 10;
        heliceSpeed = Mathf.Min(heliceSpeed, maxHeliceSpeed);
        // Spin stays within plus or minus maxHeliceSpeed.
        heliceSpeed = Mathf.Max(heliceSpeed, -maxHeliceSpeed);

        // Se nao estiver acionando a forca pra frente, a helice vai diminuindo aos poucos
        if (forwardThortle == 0)
        {
            heliceSpeed -= 0.2f;
            heliceSpeed = Mathf.Max(heliceSpeed, 0);
        }

        //Jump e Vertical
        if ( Input.GetButton("Jump") )
        {
            // Jump heats the balloon up to 1; releasing cools it to 0 in steps of 0.1 per frame.
            upThortle += 0.1f;
            upThortle = Mathf.Min(1, upThortle);                            // Trava em 1
        }
        else
        {
            upThortle -= 0.1f;
            upThortle = Mathf.Max(0, upThortle);                            // Trava em 0
        }

        // ---------------------- Sistema Rotacao Direita/Esquerda 
        torqueY = Input.GetAxis("Horizontal");							//x
      }
    	 
}
