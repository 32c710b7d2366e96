/*
 * Player-side wrapper around objectHolder. HoldObject passes the hit rigidbody and point to Grab
 * and raises the body's angular drag while held. ReleaseObject restores that drag and clears the
 * held item. IsHolding and GetHoldingObject read the same static objectHolder.item, so every
 * instance sees one shared held object.
 */
using System;
using UnityEngine;

[Serializable]
public class objectGetter : MonoBehaviour
{
    public GameObject holder;

    public int itemAngularDrag = 25;

    public bool enabledScript = true;

    private Vector3 originalScale;

    private objectHolder objectHolderScript;

    private float originalAngularDrag;

    public virtual void Start()
    {
        objectHolderScript = holder.GetComponent(typeof(objectHolder)) as objectHolder;
    }

    public virtual void HoldObject(Transform rayHitObject, RaycastHit hit)
    {
        originalScale = rayHitObject.lossyScale;
        objectHolderScript.Grab(hit.rigidbody, hit.point);
        if (hit.rigidbody)
        {
            // The drag is saved only when there is a rigidbody, and ReleaseObject restores this
            // saved value.
            originalAngularDrag = hit.rigidbody.angularDrag;
            hit.rigidbody.angularDrag = itemAngularDrag;
        }
    }

    public virtual void ReleaseObject(Transform rayHitObject)
    {
        // Restores the drag saved in HoldObject, which requires an item to be held.
        objectHolder.item.rigidbody.angularDrag = originalAngularDrag;
        objectHolder.item = null;
        // Unparents the marker after release.
        rayHitObject.parent = null;
    }

    public virtual bool IsHolding()
    {
        return objectHolder.item != null;
    }

    public virtual GameObject GetHoldingObject()
    {
        return objectHolder.item != null ? objectHolder.item.gameObject : null;
    }

    public virtual void Main()
    {
    }
}
