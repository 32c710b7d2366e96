/*
 * Serializable enum of damage kinds, where INVALID is 0 and so is the default value.
 */
using System;

[Serializable]
public enum DamageType
{
	INVALID,
	Fire,
	Explosion,
	Impact
}
