using UnityEngine;

// ajusta texto a ser exibido do item de acordo com seu tipo
[System.Serializable]
public class SetTextToItemType : MonoBehaviour {

	// ajusta o tipo do texto no start
    public virtual void Start () {
		// The label reads its type from the parent Item; without a parent it deletes itself.
		if (transform.parent) {
			Item itemScript = (Item) transform.parent.GetComponent(typeof(Item));
	    	TextMesh text = (TextMesh) GetComponent(typeof(TextMesh));
	    	text.text = "" + itemScript.GetItemType();
	 	} else {
	 		Destroy(gameObject); // destroy to avoid error logs in console
	 	}
    }  

}
