using UnityEngine;

// script da mina (colocar como componente do objeto "Fonte")
[System.Serializable]
public class Mine2 : MonoBehaviour {

	public ItemType tipoItem;			// tipo do item a ser gerado
	public float reloadTime = 2.0f;	// tempo de intervalo em segundos que a mina ira libertar um item invocando a funcao ReloadOneItem

	public Transform createPos;		// ponto onde o item sera criado

	public int create_qty = 5;				// tamanho do buffer para armazenar itens

	private GameObject[] mineItens;	// array que guarda os itens que ja foram criados mas ainda não pelo usuario


	// inicia o array de itens com create_qty posicoes e coloca todos os itens como null
	public virtual void Start () {

		// Each slot holds one live item; a destroyed item reads as null, which frees its slot.
		mineItens = new GameObject[create_qty];
		for (int i = 0; i < create_qty; i++)
		{
			mineItens[i] = null;
		}

		// Start delay and repeat interval are each drawn once, so every mine keeps its own fixed
		// rhythm.
		InvokeRepeating("ReloadOneItem", Random.Range(0.0f, reloadTime), Random.Range(reloadTime, reloadTime+30) ) ; // executa a funcao ReloadOneItem em intervalos aleatorios
	}

	// funcao chamada a cada intervalo de tempo reloadTime (usada para liberar um item na mina)
	public virtual void ReloadOneItem () {
		for (int i = 0; i < create_qty; i++) {
		
		if (mineItens[i] == null) {
			mineItens[i] = Item.CreateItem(tipoItem, createPos .position);
			// Random size per axis between 0.7 and 1.5, so items vary in shape.
			mineItens[i].transform.localScale = new Vector3(Random.Range(0.7f, 1.5f), Random.Range(0.7f, 1.5f), Random.Range(0.7f, 1.5f));
			break;
			}
		}

	}

}
