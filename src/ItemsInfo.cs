/*
 * Tracks a required quantity of one item type against a running count, which starts at zero;
 * isComplete holds only on exact equality, so a count above qty reads as incomplete.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemsInfo
{
    public ItemType type;
    public int qty;
    public int actualQty;
    public ItemsInfo(ItemType type,  int qty)
    {
        this.type= type;
        this.qty = qty;
        this.actualQty = 0;
    }
    
    public virtual bool isComplete()
	{
        return qty==actualQty;
	}
  
}
