using UnityEngine;
using System.Collections;
using UnityScript.Lang;

// comportamento do misturador de itens que recebe uma lista de itens e retorna o item combinado, caso exista combinacao
[System.Serializable]
public class ItemCraft : MonoBehaviour {

	public Transform newItemPosition;		// posicao gerada do objeto
	public GameObject ItemPrefab;		// itemPrefab a ser gerado apos a combinacao

	public Transform mixtureZone;		// posicao de mistura dos itens
	public bool activate;			// usado pelo script ItemToss, seta as colisões com o misturador

	private bool inProgress;			// bool para informar que tem item sendo gerado
	private Shader shaderTransparent;		// guarda o shader para transparencia dos itens
	private SetParticleEffect particleEffectScript;	// script do SetParticleEffect
	public GameObject ScoreObj;



	public virtual void Start() {
		particleEffectScript = (SetParticleEffect) GameObject.Find("ParticleControl").GetComponent("SetParticleEffect");
		shaderTransparent = Shader.Find("Transparent/Diffuse");	// pega a referencia do shader
	}




	// calcula as colisoes que acontecem apenas quando ativado
	public virtual void Update(){

		Item item;						// objeto

		
		// se a colisão com o mixer recebe um item e ele não esta em processo de geração de novo item
		if (activate && (inProgress == false))
		{
			Array itens = new Array();  				// retorna itens da lista de colisao
			Array gameobjIten = new Array();			// retorna os gameObjects dos itens
			// Every collider within 10 units of the mixture zone takes part, including items that
			// were not just dropped.
			Collider[] colliders = Physics.OverlapSphere(mixtureZone.position, 10);	// colide com todos os objetos em uma esfera da posicao base, com dado raio

			// chama o método para cada objeto que foi colidido
			foreach (Collider col in colliders) // checa se os objetos no trigger eh do tipo Item, se eh adiciona o tipo de item no array dos mesmos
			{

				// Only objects with both a rigidbody and an Item script become ingredients.
				if (!col)
					continue;
				if (col.rigidbody)
				{
					item = (Item)col.gameObject.GetComponent(typeof(Item));

					if (item)
					{
						itens.Add(item.GetItemType());
						gameobjIten.Add(col.gameObject);
						// Ingredients are frozen while the result is decided, so they stop moving
						// during the fade.
						col.rigidbody.isKinematic = true;
					}

					
				}
			} 

			// usa a funcao da Item para achar a combinacao dos itens da lista
			ItemType result =  (ItemType) System.Enum.Parse(typeof(ItemType), string.Empty + (Item.Combine(itens)));
			// On a match, inProgress blocks any further mixing until UpdateItem has finished.
			if (result != ItemType.INVALID){

				inProgress = true;					// avisa que tem item sendo gerado
				particleEffectScript.StartCoroutine(particleEffectScript.StartParticleAnimation());			// comeca a animacao de particula
				StartCoroutine ( UpdateItem(result, gameobjIten) );	// corrotina para gerar um novo item
				
				// Every successful combination awards a fixed 10 points.
				ScoreObj.SendMessage("AddScore", 10);	// aumenta o score

			}else{
					// snao tem nada, volta os itens colidentes para kinematic false				
					foreach (Collider col in colliders)
					{
							
						if (col)	
							if (col.rigidbody){
								// Every overlapping rigidbody gets unfrozen, including ones that
								// held no Item script.
								col.rigidbody.isKinematic = false;
						    }
					}

			}

			// Cleared after each attempt, so a single activation mixes at most once.
			activate = false;				// no update de Mixer o activate esta sendo controlado pelo ItemToss
		}
	
		

	}

	// corrotina para gerar o novo item
	public virtual IEnumerator UpdateItem(ItemType result, Array itens) {

		// faz os itens "desaparecerem" da cena com um shader
		foreach (GameObject itemObj in itens) {
			// The fade runs on separate coroutines; the 3 second wait below ends before the 10
			// steps of 0.3 s, so objects are destroyed partway through fading and the fade stops.
			FadeOutObjects(itemObj.transform);
		}

		// aguarda alguns segundos - permite que o controlador de particulas coloque a cor corresponde ao item
		yield return new WaitForSeconds(3);

		// recria o objeto de result (ItemType)
		Item.CreateItem(result, newItemPosition.position);

		// apaga os itens antigos
		foreach (GameObject itemObj in itens) {
			Destroy (itemObj);
		}

		// calcula o mixer novamente
		inProgress = false;
	}


	// recursivo, percorre todos os filhos e coloca em SetTransparency
	public virtual void FadeOutObjects(Transform itemObj) {
		if (itemObj.renderer){
			StartCoroutine (SetTransparency (itemObj.renderer) );
		}
		// Walks the whole child hierarchy, so labels and sub meshes fade too.
		foreach (Transform el in itemObj) {
			FadeOutObjects(el);
		}
	}

	// corrotina que troca o material e coloca o shader que permite a transparencia para o mesmo
	public virtual IEnumerator SetTransparency (Renderer render) {
		// Assigning through renderer.material creates a per-object material copy, so the shared
		// prefab material stays unchanged.
		render.material.shader = shaderTransparent;

		float itemAlpha = 1;
		while (itemAlpha > 0 && render) {
			render.material.color = new Color( render.material.color.r, render.material.color.g, render.material.color.b, itemAlpha);
			yield return new WaitForSeconds(0.3f);
			itemAlpha-=0.1f;
		}
	}


}
