using UnityEngine;

///<summary>
/// Script colocado nos objetos que serao ignorados no retorno do spawn
///</summary>
[System.Serializable]
public class ReturnToStartIgnore : MonoBehaviour
{
    public string Info = "Just put this script on the object you want to ignore returning";
    /// <summary>
    /// When true, every descendant also gets this component so child colliders are ignored too.
    /// </summary>
    public bool recursive = true;
    
    ///<summary>
    /// Inicia
    ///</summary>
    public virtual void Start()
    {
        if (recursive)
            addComponentRecursive(transform);
    }
  
    ///<summary>
    /// Adiciona recursivamente o componente de ignore colado a cada filho de parent
    ///</summary>
    public virtual void addComponentRecursive(Transform parentTransform)
    {
        foreach (Transform i in parentTransform)
            {
                // Children that already carry the component keep it, but are still recursed into.
                if (i.gameObject.GetComponent(typeof(ReturnToStartIgnore)) == null)
                    i.gameObject.AddComponent(typeof(ReturnToStartIgnore));

                // Recursion goes as deep as the hierarchy does.
                addComponentRecursive(i);
            }
    }

    



}
