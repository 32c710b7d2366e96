/*
 * Serializable enum of first interaction categories, where NONE is 0 and so is the default value.
 */
using System;

[Serializable]
public enum INTERACT1_TYPE
{
	NONE,
	ITEM,
	MISTURADOR,
	NPC,
	MINE
}
