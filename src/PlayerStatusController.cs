/*
 * Chooses, from the two interaction enums set in the inspector, the name of one component on the
 * same object, looks that component up once in Start, and later sets its "activate" member through
 * reflection whenever SetActive is called. CheckActiveScript gives int1 precedence over int2, and
 * SetActive has nothing to act on until Start has stored a component.
 */
using UnityEngine;

[System.Serializable]
public class PlayerStatusController : MonoBehaviour {

	public INTERACT1_TYPE interact1;
	public INTERACT2_TYPE interact2;

	private object active_script;

	public virtual string CheckActiveScript (INTERACT1_TYPE int1, INTERACT2_TYPE int2)
	{
		string script_to_activate = "none";
		
		switch (int1) {
			case INTERACT1_TYPE.ITEM:
				script_to_activate="none";
				break;
			case INTERACT1_TYPE.MISTURADOR:
				script_to_activate="ItemCraft";
				break;
			case INTERACT1_TYPE.NPC:
				script_to_activate="NPCTalk";
				break;
			case INTERACT1_TYPE.MINE:
				script_to_activate="Mine";
				break;
		}
		
		// Any int1 other than ITEM decides the result outright; int2 is read only when int1 is
		// ITEM or matches no case, e.g. MISTURADOR with CARRO gives "ItemCraft".
		if (script_to_activate != "none")
			return script_to_activate;
		
		switch (int2) {
			case INTERACT2_TYPE.CARRO:
				script_to_activate="Car";
				break;

			case INTERACT2_TYPE.CARRINHO:
				script_to_activate="Carrinho";
				break;

			case INTERACT2_TYPE.MOTO:
				script_to_activate="Moto";
				break;

			case INTERACT2_TYPE.BALAO:
				script_to_activate="Balao";
				break;

			// BICICLETA maps to the same component name as MOTO.
			case INTERACT2_TYPE.BICICLETA:
				script_to_activate="Moto";
				break;

			case INTERACT2_TYPE.AVIAO:
				script_to_activate="Aviao";
				break;

			case INTERACT2_TYPE.FISHING:
				script_to_activate = "Throw_line";
				break;

			case INTERACT2_TYPE.NAVE:
				script_to_activate="Nave";
				break;
				
			// NONE yields the literal text "null", not a null reference.
			case INTERACT2_TYPE.NONE:
				script_to_activate="null";
				break;
		}
		return script_to_activate;
	}

	public virtual void Start ()
	{
		string script_name = CheckActiveScript (interact1, interact2);
			
		if (script_name != null)
			active_script = GetComponent(script_name);
		else
			active_script = null;
	}
	
	
	public virtual void SetActive (bool flag) {
		// The as-cast leaves script null when Start has not run or found no matching component, so
		// the call then does nothing.
		Component script = active_script as Component;
		if (script) {
			// Sets a field (public or private) or public property named "activate", whatever the script type.
			System.Reflection.FieldInfo field = script.GetType().GetField("activate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			if (field != null) {
				field.SetValue(script, flag);
			} else {
				// Falls back to a public instance property; if neither a field nor a property
				// exists, the flag is dropped without error.
				System.Reflection.PropertyInfo property = script.GetType().GetProperty("activate");
				if (property != null)
					property.SetValue(script, flag, null);
			}
		}
	}
}
