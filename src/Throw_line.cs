using UnityEngine;

[System.Serializable]
public class Throw_line : MonoBehaviour
{
    public GameObject target;
    public Transform head_direction;
    public bool activate;
    private objectHolder obj_hold;

    public virtual void Start()
    {
        // The assigned head_direction is always replaced by the Player/Head object found by path.
        head_direction = GameObject.Find("/Player/Head").transform;
    }

    public virtual void Update()
    {
        // Tira o retornador pro start
        if (gameObject.GetComponent(typeof(ReturnToStartIgnore)) != null)
            Destroy(gameObject.GetComponent(typeof(ReturnToStartIgnore)));

        // So roda se for ativado externamente por outro script, que eh onde ele eh criado
        if(!activate)
            return;

        // One impulse along the head direction per activation, since the flag is then cleared.
        target.rigidbody.AddForce(head_direction.forward * 6000);
        activate = false;
    }
}
