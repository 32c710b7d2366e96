using UnityEngine;

[System.Serializable]
public class Aviao : MonoBehaviour
{
/// <summary>
/// Control state, written in Update by GetInput and read by the physics step.
/// </summary>
float barrelRoll;
float rollButtonPressed;
float forwardThortle;
float upThortle;
float torqueY;
float heliceSpeed;
float altitudeMultiply;
float speedMultiplyer;
bool activate;
int horizontalPressDirection;
int rollDoublePressDirection;

    public Transform centerOfMass;
    public Transform helice; 
    public Transform rearWheel;
    public Transform lemePosition;
    public Transform forwardWingPosition;
    public Transform backWingPosition;
    public float automaticSpeedChangeRatio = 10000; // como o aviao fica propenso a diminuir a velocidade mais rapido do que aumentar
    public float frictionMultiply = 100;
    public float barrelRollPower = 2300000;
    public float rollDoublePressTime = 0.17f;       // tempo maximo entre aperto pra configurar uma pressao dupla
    public float forwardThortlePower = 10000;
    public float upThortlePower = 100000;
    public float torqueYPower = 15000;
    public float maxAltitude = 40;					// importante para os calculos de sustentacao pelas asas
    public float maxSpeed = 30;
    public float maxHeliceSpeed = 15;
    	
	/// <summary>
	/// Usado para qualquer iniciacao do script
	/// </summary>
	public virtual void Start()
    {
        SetupCenterOfMass();
       
        // Halved once at start, so the inspector value is twice the height where lift fades to
        // zero.
        maxAltitude = maxAltitude / 2;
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
	/// Move a nave usando sua velocidade e rotaciona para manter a melhor posicao
	/// </summary>
	public virtual void FixedUpdate()
    {
        // Speed multyplyer baseado na velocidade em relacao a velocidade maxima forward
        speedMultiplyer = Vector3.Project(rigidbody.velocity, transform.forward).magnitude / maxSpeed;

        // Altitude multyplyer baseado na diferenca da atual para a maxima
        altitudeMultiply = (maxAltitude - transform.position.y) / maxAltitude;
        altitudeMultiply = Mathf.Max(0, altitudeMultiply);

        // Lift...			sommar the gravity with the inverse rotation that have in the world (Tem que ser feito baseado na velocidade em relacao a velocidade maxima)
        rigidbody.AddForceAtPosition( 1 * Physics.gravity.magnitude * transform.up * rigidbody.mass * speedMultiplyer * altitudeMultiply, centerOfMass.position + transform.forward / 5);
        
        // Flat heading; its projection length says how level the nose is, made negative when the
        // plane is upside down.
        Vector3 forwardNormalized = new Vector3(transform.forward.x, 0, transform.forward.z).normalized;
        float forwardOrientationAmount = Vector3.Project(transform.forward, forwardNormalized).magnitude;
        if (transform.up.y < 0)
            forwardOrientationAmount = -forwardOrientationAmount;

        // A small downward pull below or above the centre, depending on attitude, that tends to
        // right the plane.
        rigidbody.AddForceAtPosition(-0.1f * Physics.gravity.magnitude * Vector3.up * rigidbody.mass, centerOfMass.position - transform.up * 4 * forwardOrientationAmount);
       
        // Drag is applied behind the centre so it also turns the nose into the direction of
        // travel.
        rigidbody.AddForceAtPosition(-rigidbody.velocity * frictionMultiply, centerOfMass.position - transform.forward * 5);

        
        // ---------------------- Sistema  Automatico ---------------------------
        // Aumenta a velocidade da nave, controlado pelo automaticSpeedChangeRatio
        rigidbody.AddForceAtPosition( transform.forward * rigidbody.velocity.magnitude * automaticSpeedChangeRatio * speedMultiplyer, centerOfMass.position );
       
        // Freio automatico das virada do player, controlado pelo automaticSpeedChangeRatio
        // Bom para curvas suaves e tambem evita uma virada bruta que gera muito perda de velocidade     
        rigidbody.AddForceAtPosition( - rigidbody.velocity.normalized * rigidbody.velocity.magnitude * automaticSpeedChangeRatio * speedMultiplyer, centerOfMass.position);
            
        // Player forces come after the automatic ones and only while the vehicle is driven.
        if (activate)
            ApplyThrottle();
    }

	/// <summary>
	/// Funcao para setar a movimentacao quando o player pressionar os botoes
	/// </summary>
	public virtual void ApplyThrottle()
    {
        // ---------------------- Sistema Indo pra frente
        // Ajuda a nave a manter a velocidade (Forward Thortle)
        // Calcula a forca maxima em ralacao a velocidade
        Vector3 wantedThortleDirection = transform.forward * forwardThortle * forwardThortlePower; 

        // Essa eh a forca que foi aplicada. Retirando a direcao lateralm apenas forward thortle
        float wantedThortleAmount = (maxSpeed - Vector3.Distance(transform.forward * forwardThortle, rigidbody.velocity)) / maxSpeed;
        wantedThortleAmount = Mathf.Max(0 , wantedThortleAmount );

        // Adiciona a velocidade. Os valores so sao adicionados quando ele esta olhando pra frente
        rigidbody.AddForceAtPosition( wantedThortleDirection * wantedThortleAmount, centerOfMass.position + transform.forward * 5);
 
      
        // ---------------------- Sistema Rotacao Direita/Esquerda 
        // Rotacao de esquerda pra direita
        // Ha varias formas para rotacionar a aeronave. Porem ha uma que eh menos realista para aeronaves, porem mais "jogavel"
        rigidbody.AddTorque(transform.up * torqueY * torqueYPower * 2 * speedMultiplyer);
       
        // De cabeceio. Mantem a posicao da aeronave enquanto ela estiver muito inclinada
        rigidbody.AddForceAtPosition( transform.right * torqueY * torqueYPower / 5 * speedMultiplyer, centerOfMass.position + transform.forward * 5);
             
        // Faz o avião virar de lado. Dar uma aparencia melhor de manobra
        rigidbody.AddForceAtPosition( - transform.up * torqueY * (torqueYPower / 10) * speedMultiplyer, forwardWingPosition.position + transform.right * 2);
        // Opposite forces on both wing tips roll the plane into the turn.
        rigidbody.AddForceAtPosition( transform.up * torqueY * (torqueYPower / 10) * speedMultiplyer, forwardWingPosition.position - transform.right * 2);
      

        // Rotacao cima/baixo e movimenta a propriedade de perder a sustentacao da aeronave enquanto ela esta indo pra baixo
        rigidbody.AddForceAtPosition( transform.up * upThortle * (upThortlePower / 2) * speedMultiplyer, backWingPosition.position);  
     
        
        // ---------------------- Sistema Barrel Roll(Olata)
        rigidbody.AddTorque(-transform.forward * barrelRoll * barrelRollPower );
        barrelRoll = 0;
        
        

        // ---------------------- Sistema Rotacao Helice
        float rotationSpeed = helice.transform.localEulerAngles.z;

        // Aumenta a velocidade da helice quando vai pra frente. Mais bonitinho. Quanto mais andar pra frente mais rapido fica
        rotationSpeed -= (((rigidbody.velocity.normalized + transform.forward).magnitude - 1) * rigidbody.velocity.magnitude) / 10;


        // Para a rotacao continuar no valor acumulado ate agr.
        float fixRotationSpeedAmount = rotationSpeed - heliceSpeed;

        // Aplica rotacao de acordo com a velocidade nova
        helice.localEulerAngles = new Vector3(helice.localEulerAngles.x, helice.localEulerAngles.y, fixRotationSpeedAmount);
 
    }

	/// <summary>
	/// Configure o centro de massas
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
        
        if ( Input.GetButton("Jump") )
        {
            // Jump brings the throttle down to -1, otherwise it climbs back to 1, in steps of 0.1
            // per frame.
            forwardThortle -= 0.1f;
            forwardThortle = Mathf.Max(-1, forwardThortle);                 // Trava em -1
        }
        else
        {
            forwardThortle += 0.1f;
            forwardThortle = Mathf.Min(1, forwardThortle);                  // Trava em 1
        }

            

        // ---------------------- Sistema Rotacao Cima/Baixo
        upThortle = Input.GetAxis("Vertical");							//up


        // ---------------------- Sistema Rotacao Direita/Esquerda 
        torqueY = Input.GetAxis("Horizontal");							//x
        // Rotacao de esquerda pra direita
        // Ha varias formas para rotacionar a aeronave. Porem ha uma que eh menos realista para aeronaves, porem mais "jogavel"

        // ---------------------- Sistema de Rolagem Lateral

        // Verifica se o botao horizontal foi pressionado
        if (Input.GetButtonDown("Horizontal"))
        {   // Verifica se esta dentro do tempo de pressionar duas vezes e se eh a mesma direção da primeira pressionada
            // A second press in the same direction within rollDoublePressTime sets barrelRoll until
            // the next physics step applies it.
            if ( rollButtonPressed + rollDoublePressTime > Time.time && rollDoublePressDirection == Input.GetAxisRaw("Horizontal") )                          
            {   // Rotaciona pra direita/esquerda
                barrelRoll = rollDoublePressDirection;
                // Cleared so a third quick press starts a new pair instead of rolling again.
                rollDoublePressDirection = 0;
                rollButtonPressed = 0;
            } 
            else
            {
                // The first press records its direction and time for the double-press test.
                rollDoublePressDirection = (int)Input.GetAxisRaw("Horizontal");
                rollButtonPressed = Time.time;
            }
        }
        
        // ---------------------- Sistema Visual Leme
        // Muda a rotacao do leme de acordo com a rotacao da aeronave, controlado manualmente por ele
        float lemeRotation = - torqueY * 20;
        // The rudder is drawn on the rearWheel transform, up to 20 degrees from the horizontal
        // axis.
        rearWheel.localEulerAngles = new Vector3(rearWheel.localEulerAngles.x, lemeRotation, rearWheel.localEulerAngles.z);


        // ---------------------- Sistema Rotacao Helice
        // Controlada pelo teclado principal
        heliceSpeed += forwardThortle / 5;
        // Clamped between -max/2 and max, so reverse spin runs to half the forward range.
        heliceSpeed = Mathf.Min(heliceSpeed, maxHeliceSpeed);
        heliceSpeed = Mathf.Max(heliceSpeed, -maxHeliceSpeed / 2);

        // Se nao estiver acionando a forca pra frente, a helice vai diminuindo aos poucos
        if (forwardThortle == 0)
        {
            // Throttle exactly zero is rare, since steps of 0.1 in float seldom land on it.
            heliceSpeed -= 0.2f;
            heliceSpeed = Mathf.Max(heliceSpeed, 0);
        }
    }

}
