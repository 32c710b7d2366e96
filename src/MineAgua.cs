using UnityEngine;

// script da mina (colocar como componente do objeto "Fonte")
[System.Serializable]
public class MineAgua : MonoBehaviour {


	public float distanceTreshHold = 32.0f;
	public float creationDistance = 5.0f;

	public ItemType tipoItem = ItemType.Agua;			// tipo do item a ser gerado

	public float reloadTime = 10.0f;		// tempo para recarregar um item no buffer
	public int MaxElementsBufferSize = 2;		// quantidade maximo de itens no buffer
	public int elementsBufferSize = 1;			// quantidade de itens no buffer
	private float intervalTime = 0.0f;

	private Transform holder;					// transform do object holding
	private Transform head;					// posicao "olhar" da camera.
	private Transform m_camera;					// posicao da camera.


	// inicia o reload periodico e pega as referencias dos objetos
	public virtual void Start () {
		InvokeRepeating("ReloadOneItem", reloadTime, reloadTime) ; // executa a funcao ReloadOneItem a cada reloadTime
		if (holder == null)
			holder = GameObject.Find("Holding").transform;
		if (m_camera == null)
			m_camera = GameObject.Find("Main Camera").transform;
		if (head == null)
			head = GameObject.Find("Head").transform;
	}

	// cria um item se possuir itens no buffer
	public virtual void Update () {
		
		if (elementsBufferSize > 0){
			RaycastHit hit;
			Physics.Raycast(m_camera.transform.position, m_camera.transform.forward, out hit);

			// Only acts when the view ray hits something below the water surface height.
			if (hit.collider && hit.point.y < transform.position.y) {
			
				float yDistance = m_camera.transform.position.y - hit.point.y;
				float yDistanceToWater = m_camera.transform.position.y - transform.position.y;

				float dist = Vector3.Distance( m_camera.transform.position, hit.point );

				// Scales the hit distance by the ratio of heights to estimate where the view line
				// crosses the water plane: a height drop of 10 to the hit, 5 to the water and a
				// hit distance of 20 gives 10.
				float distanceToWaterReal = yDistanceToWater/yDistance * dist;

				if (  distanceToWaterReal < distanceTreshHold) {
					if ( ( Input.GetButtonDown("Interact") || Input.GetButtonDown("Fire1") ) ) {
						GameObject newObj = Item.CreateItem (tipoItem, m_camera.transform.position+m_camera.transform.forward.normalized*distanceToWaterReal+Vector3.up);
	
				   		// The raycast based spawn point is overwritten by the spot in front of the
				   		// view head.
				   		newObj.transform.position = head.transform.position + (head.transform.forward * creationDistance);
					
						elementsBufferSize--;
					}
				}
			}
		}

		intervalTime += Time.deltaTime;
		if (intervalTime > reloadTime)
			intervalTime -= reloadTime;
	}

	// reload do tempo
	public virtual void ReloadOneItem () {
		if (elementsBufferSize < MaxElementsBufferSize){
			elementsBufferSize++;
		}
		intervalTime = 0f;
	}

}
