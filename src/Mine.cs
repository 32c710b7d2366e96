using UnityEngine;

// controla a criacao de itens para o misturador conforme a quantidade de itens chega a zero
[System.Serializable]
public class Mine : MonoBehaviour {

	public bool activate;							// usado pelo script Button_mineItem, cria um item
	private Transform player;					// player, usado para criar itens nos pontos mais proximos do player
	public Transform[] createPosition;		// array de pontos onde criar itens

	public ItemType tipoItem;			// tipo do item a ser instanciado

	public float reloadTime = 10.0f;		// tempo para recarregar um item no buffer
	public int MaxElementsBufferSize = 2;		// quantidade maximo de itens no buffer
	public int elementsBufferSize = 1;			// quantidade de itens no buffer
	private float intervalTime = 0.0f;

	private Vector3 originalScale;			// escala original do objeto

	private Transform head;					// posicao "olhar" da camera.
	public float creationDistance = 5.0f;		// distancia da camera - controlada pelo script mine_status_hover


	// coloca o player, escala original e coloca o tempo de relead
	public virtual void Start () {

		originalScale = transform.localScale;
		player = GameObject.Find("Player").transform;
		// The buffer gains one item every reloadTime seconds up to the maximum.
		InvokeRepeating("ReloadOneItem", reloadTime, reloadTime);
		scale();
		if (head == null)
			head = GameObject.Find("Head").transform;

	}

	
	// cria um item se possuir itens no buffer
	public virtual void Update () {
		
		if (elementsBufferSize > 0 && activate == true){
		
			int nearIndex = 0;
			// Finds the spawn point closest to the player; ties keep the earlier index.
			for (int i = 0; i<createPosition.Length; i++){
				if (!(Vector3.Distance(player.position, createPosition[i].position) >= Vector3.Distance(player.position, createPosition[nearIndex].position))){
					nearIndex = i;
				}
			}


			// controlado pelo Button_mineItem
			GameObject newObj = Item.CreateItem (tipoItem, createPosition[nearIndex].position);
	
		    // The spawn point is immediately replaced by a spot in front of the view head.
		    newObj.transform.position = head.transform.position + (head.transform.forward * creationDistance);

			elementsBufferSize--;
			scale();
		}

		intervalTime += Time.deltaTime;
		if (intervalTime > reloadTime)
			intervalTime -= reloadTime;

		if (elementsBufferSize < MaxElementsBufferSize) scale();
		activate = false;
	}

	// reload do tempo e da escala
	public virtual void ReloadOneItem () {
		if (elementsBufferSize < MaxElementsBufferSize){
			elementsBufferSize++;
		}
		intervalTime = 0f;
		scale();
	}

	// altera a escala conforme a quantidade de itens no buffer e o intervalo para o reload do item
	public virtual void scale () {
		// Size shows buffer fill plus reload progress: with 1 item, reloadTime 10, 5 s elapsed and
		// max 2, the scale is (10+5)/20 = 0.75.
		transform.localScale = originalScale * ( ( (elementsBufferSize*reloadTime) + intervalTime ) / (MaxElementsBufferSize*reloadTime) );
	}

}
