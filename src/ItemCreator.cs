using UnityEngine;

// comportamento de criador de itens que pega um item aleatorio e instancia no espaco
[System.Serializable]
public class ItemCreator : MonoBehaviour {

	// inicia o InvokeRepeating para CreateRandomBasicItem
	public virtual void Start () {
		// First item after 2 seconds, then one every 5 seconds.
		InvokeRepeating("CreateRandomBasicItem", 2,5);
	}

	// cria um item basico randomico
	public virtual void CreateRandomBasicItem () {
		// randomiza um item e cria na posicao do objeto
		ItemType newItem = Item.RandomBasicItem();
		Item.CreateItem(newItem, transform.position);
	}

}
