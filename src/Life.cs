using UnityEngine;

// classe simples para controlar a vida e a destruicao de objetos tipo Item
[System.Serializable]
public class Life : MonoBehaviour {

	public float life = 1.0f;			// vida

	/// <summary>
	/// An impact needs a velocity change above this value to do any damage.
	/// </summary>
	public int resistence = 15;		// resistencia do objeto, quanto menor for mais facil o objeto quebra, exemplo: 15
	public bool useFragments = true;	// se uma instancia de CustomFragments deverá ser disparada no Destroy
	public DamageReciever damageReciever;

	private bool alreadyBroken = false;	// se o objeto for destruido ou quebrado, ele acaba tendo uma vida negativa
													// para essa forma, a fragmentacao acabava sendo chamada 2 vezes 
													// Criamos essa variavel para previnir esse tipo de bug
	
	private Vector3 previousVelocity;


	public virtual void Start() {

		if (damageReciever == null) {
			damageReciever = new DamageReciever();
		}

	}

	// A cada frame armazena a velocidade do objeto para ser usada em OnCollisionEnter. Recupera energia
	public virtual void Update () {

		if (rigidbody)
			previousVelocity = rigidbody.velocity;

		// Regenerates 0.1 life per second, capped at 1.
		life += Time.deltaTime * 0.1f;
		if (life > 1){
			life = 1;
		}
	}

	// aplica dano, por enquanto eh so o valor, pode ser alterado para usar uma classe para dano que consideraria o tipo de dano exemplo
	public virtual void ApplyDamage (float damage) {
			print ("DEPRECATED!");
			life -= damage;
			DidIDied();
	}

	public virtual void ApplyDamage (Damage damage) {
			print("dano fodastico de " + damage.m_type);
			life -= damageReciever.RecieveDamage(damage);
			DidIDied();
	}

	// Controla o dano que o objeto toma ao colidir com outros objetos 'quaisquer'
	public virtual void OnCollisionEnter () {
		
		if (rigidbody){

			if (alreadyBroken) return;

			// Velocity change in one collision: with a change of 30 and resistence 15, damage is
			// (30-15)/15 = 1, enough to break an item at full life.
			if ( Vector3.Distance (rigidbody.velocity, previousVelocity) > resistence ){
			
				Damage damage = new Damage (DamageType.Impact, ( Vector3.Distance (rigidbody.velocity, previousVelocity) - resistence ) / resistence);

				ApplyDamage ( damage );
			}

			// Armazena a velocidade do objeto 
			previousVelocity = rigidbody.velocity;
		
		}
	}

	// se a vida for negativa e o elemento nao foi destruido, executa o destroy
	public virtual void DidIDied () {

		if (life <= 0 && !alreadyBroken) {
			// Set before Destroy so fragments are never created twice.
			alreadyBroken = true;
			Destroy();
		}

	}

	// apaga o objeto e gera alguns outros objetos customizados, tais como CustomItemDestroy e CustomFragments
	public virtual void Destroy () {

		CustomItemDestroy componentScript = (CustomItemDestroy) GetComponent(typeof(CustomItemDestroy));

		if (componentScript) // CustomItemDestroy nao faz nada por padrao
			componentScript.Destroy(); // avisa que o objeto vai ser destruido
    	

			CustomFragments script;

				if (useFragments) {

					script = (CustomFragments) GetComponent(typeof(CustomFragments));
					
					if (!script){
					script = (CustomFragments) gameObject.AddComponent(typeof(CustomFragments));
					}

					script.CreateFragments();
				}

				// verifica se o personagem esta dentro de um veiculo
				GameObject playerObject = GameObject.Find("Player");
				if (playerObject) {
					ChangeVehicle_Player playerScript = playerObject.GetComponent("ChangeVehicle_Player") as ChangeVehicle_Player;
					// A vehicle being driven forces the player out before the object is removed.
					if ( playerScript && ChangeVehicle_Player.isDriving && (playerScript.GetActualVehicle()== transform) )	// tah dirigindo
						playerScript.LeaveVehicle();
				}

				GameObject p = GameObject.Find("rayCastHit");
				if(p){ 
					// Detaches the raycast marker so it survives the destruction of its parent.
					p.transform.parent = null; 
				}
				

		Destroy(gameObject); // apaga o objeto
	}

}
