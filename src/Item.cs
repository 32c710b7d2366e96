using UnityEngine;
using System.Collections;
using UnityScript.Lang;

// classe para respresentar um item no jogo
[System.Serializable]
public class Item : MonoBehaviour
{
    // este é o tipo do item, respresentado pelo enum ItemType
    public ItemType mItemType;

    // hash table com as combinacoes
    private static Hashtable combinations = new Hashtable();

    // array com os itens basicos
    public static Array basicElements = new Array(ItemType.Terra, ItemType.Agua, ItemType.Pedra, ItemType.Madeira, ItemType.Planta, ItemType.Energia, ItemType.Metal);

    // funcao para adicionar uma combinacao
    public static void AddCombination ( Array itens, ItemType resultado ) {

        // ordena, para que a <agua> + <terra> seja igula a <terra> + <agua>
        itens.Sort();

        // adiciona no hash table
        combinations[itens.Join("+")] = resultado;
    }

    // retoa um vector3 aleatorio com valores proximos a 0,0,0
    public virtual Vector3 RandomVector()
    {
        // Each component lies in [-0.5, 0.5), so the offset stays within half a unit of the origin
        // on every axis.
        Vector3 generated = new Vector3 ( (Random.value - 0.5f), (Random.value - 0.5f), (Random.value - 0.5f) );
        return generated;
    }

    // cria um item basico randomico
    public static ItemType RandomBasicItem ()
    {
        // Random.Range with ints leaves out its maximum, so the index stays below the length.
        int randomIndex = Random.Range(0, basicElements.length);
        // The element goes through a string and Enum.Parse because the UnityScript Array stores it
        // as an untyped object.
        string randomItem = string.Empty + basicElements[randomIndex];
        ItemType val = (ItemType) System.Enum.Parse(typeof(ItemType), randomItem);
        return val;
    }


    // pega o model do item dado seu tipo (Model eh chamado de prefab neste caso)
    public static Object GetPrefabFromType ( ItemType tipoItem ) {

        // os modelos deverão estar na pasta resources. O nome dos modelos são compostos por <ItemPrefab_> + o nome do tipo do item.
        string prefabItemString =  "ItemPrefab_" + tipoItem;

        // apaga todos os espacos em branco
        prefabItemString = prefabItemString.Replace(" ", string.Empty);

        // carrega o prefab
        Object loaded = Resources.Load(prefabItemString); // carrego o prefab do item pelos recursos da unity

        return loaded;
    }


    // pega o modelo default de item
    public static Object GetDefaultPrefab () {
        return Resources.Load("ItemPrefab_Default"); // carrego o prefab do item pelos recursos da unity
    }

   
    // cria um item com um tipo dado em uma posicao dada
    public static GameObject CreateItem ( ItemType tipoItem, Vector3 position ) { // funcao para criar um item

        // A type with no matching prefab in Resources makes Load return null, so the default model
        // is used instead.
        Object prefabItem =  GetPrefabFromType(tipoItem);
        
        if (prefabItem == null) {
            prefabItem = GetDefaultPrefab();
        }

        GameObject obj = (GameObject) Instantiate(prefabItem, position, Quaternion.identity); // cria o objeto clonando o prefab do item, na posicao e com o tipo dados
    
        // The default prefab may lack an Item script, so one is added before the type is set.
        var itemScript = (Item) obj.GetComponent(typeof(Item));

        if (!itemScript) {
            obj.AddComponent(typeof(Item)); // adiciona o script Item no objeto criado
            itemScript = (Item) obj.GetComponent(typeof(Item));
        }

        // An INVALID type is ignored here and the prefab's own mItemType stays.
        itemScript.SetItemType(tipoItem); // usa o script Item para setar o tipo

        return obj; // retorna o objeto
    }

    // combina um array de itens e retorna o tipo do itemCombinado
    public static object Combine ( Array itens ) {

        // ordena o array de itens dado
        itens.Sort();

        // junta todos os itens com um + no meio, tal como <terra> + <agua>
        string itemStr = itens.Join("+");

        // retorna invalido caso o indice na nao exista no array da combinacao
        if ( combinations[itemStr] == null){
            // The result is boxed as object, so callers convert it back, for example by parsing
            // its string form.
            return ItemType.INVALID;
        }

        // retorna o objeto de combinacao correspondente ao indice
        return combinations[itemStr];

    }

    // checa se o mItemType nao eh INVALID e o seta
    public virtual void Start() {
        // Applies the type set in the inspector; INVALID is ignored by SetItemType.
        SetItemType(mItemType);
    }

    // seta o mItemType da classe e o model do item no editor
    public virtual void SetItemType ( ItemType tipo ) {

        // checa se o tipo nao eh INVALID e seta mItemType
        if (tipo != ItemType.INVALID) {
            mItemType = tipo;
        }

    }

    // retorna o mItemType da classe
    public virtual ItemType GetItemType () {  
        return mItemType;   
    }

    // inicializa as combinacoes
    public virtual void Main () {
        // Keys are sorted before joining, so listing order does not matter, but counts do: two
        // Roda plus Madeira makes Bicicleta and four makes Carrinho. Adding the same sorted key
        // twice keeps the later result.
        AddCombination( new Array(ItemType.Terra, ItemType.Agua), ItemType.Argila );
        // A single Pedra alone in the mixer counts as a valid recipe.
        AddCombination( new Array(ItemType.Pedra), ItemType.Roda );
        AddCombination( new Array(ItemType.Pedra, ItemType.Agua), ItemType.Areia );
        AddCombination( new Array(ItemType.Pedra, ItemType.Madeira), ItemType.Fogo );
        AddCombination( new Array(ItemType.Planta, ItemType.Fogo), ItemType.Semente );
        AddCombination( new Array(ItemType.Terra, ItemType.Semente), ItemType.Planta );
        AddCombination( new Array(ItemType.Fogo, ItemType.Madeira), ItemType.Tocha );
        AddCombination( new Array(ItemType.Fogo, ItemType.Areia), ItemType.Vidro );
        AddCombination( new Array(ItemType.Fogo, ItemType.Energia), ItemType.Bomba );
        AddCombination( new Array(ItemType.Agua, ItemType.Energia), ItemType.Gasolina );
        AddCombination( new Array(ItemType.Vidro, ItemType.Metal), ItemType.Diamante );
        AddCombination( new Array(ItemType.Gasolina, ItemType.Metal), ItemType.Motor );
        AddCombination( new Array(ItemType.Planta), ItemType.Tecido );
        AddCombination( new Array(ItemType.Madeira, ItemType.Roda, ItemType.Roda, ItemType.Roda, ItemType.Roda), ItemType.Carrinho );
        AddCombination( new Array(ItemType.Madeira, ItemType.Roda, ItemType.Roda), ItemType.Bicicleta );
        AddCombination( new Array(ItemType.Motor, ItemType.Carrinho), ItemType.Carro );
        AddCombination( new Array(ItemType.Motor, ItemType.Bicicleta), ItemType.Moto );
        AddCombination( new Array(ItemType.Madeira, ItemType.Tecido, ItemType.Fogo), ItemType.Balao );
        AddCombination( new Array(ItemType.Balao, ItemType.Metal, ItemType.Motor), ItemType.Aviao );
        AddCombination( new Array(ItemType.Diamante, ItemType.Aviao, ItemType.Energia), ItemType.Espacionave );
    }
}
