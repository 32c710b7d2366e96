/*
 * Sends bodies that touch this trigger back toward a start point. On enter, stay and exit, a
 * rigidbody without ReturnToStartIgnore is pushed along player_dir's forward plus up when its root
 * is named _JointContainer. Otherwise, if its collider is more than 2 units below the trigger, it
 * is given a return animation to startPosition.
 */
using UnityEngine;

///<summary>
/// Retorna o objeto que entrar na caixa colado ao chao
///</summary>
[System.Serializable]
public class ReturnToStart : MonoBehaviour
{
    public Transform player_dir;
    public Transform startPosition;
   
    
    #region Metodos

    public virtual void OnTriggerStay(Collider other)
    {
        FallInWater(other);
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        FallInWater(other);
    }

    public virtual void OnTriggerExit(Collider other)
    {
        FallInWater(other);
    }

    public virtual void FallInWater(Collider other)
    {
        if (other.attachedRigidbody)
            if (other.attachedRigidbody.gameObject.GetComponent(typeof(ReturnToStartIgnore)) == null)
                if(other.attachedRigidbody.transform.root.name=="_JointContainer")
                    other.attachedRigidbody.AddForce( (player_dir.transform.forward + Vector3.up) * 4);
                else if (other.transform.position.y < transform.position.y - 2)
                {
               
                    // The behavior is added on first need and reused afterwards, so each body
                    // keeps a single instance.
                    ReturnToStartBehavior returnBehavior = other.attachedRigidbody.gameObject.GetComponent(
                        typeof(ReturnToStartBehavior)) as ReturnToStartBehavior;

                    if (returnBehavior == null)
                        returnBehavior = other.attachedRigidbody.gameObject.AddComponent(typeof(ReturnToStartBehavior)) as ReturnToStartBehavior;
                
                            // OnTriggerStay calls this on every physics step, so an animation that
                            // is already running is not restarted.
                            if (!returnBehavior.isActiveAnimation())
                                returnBehavior.StartReturnAnimation(startPosition.position);
                }
    }

    #endregion


	
}
