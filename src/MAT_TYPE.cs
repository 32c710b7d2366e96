/*
 * Serializable enum of two material modes, TRANSPARENT as 0 and DIFFUSE as 1.
 */
using System;

[Serializable]
public enum MAT_TYPE
{
	TRANSPARENT,
	DIFFUSE
}
