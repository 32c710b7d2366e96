/*
 * Stores the talk type that NPCTalk reads from each chat group.
 */
using UnityEngine;

[System.Serializable]
public class ChatType : MonoBehaviour {

    public TALK_TYPE chatType;
	public virtual void Main () {
	}
}
