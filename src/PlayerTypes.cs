/*
 * Adds a component that does nothing, since its only method, Main, is empty.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerTypes : MonoBehaviour
{
    public virtual void Main()
    {
    }
}
