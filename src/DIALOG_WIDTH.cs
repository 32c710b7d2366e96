/*
 * Serializable enum of three dialog widths, SMALL as 0 through LARGE as 2.
 */
using System;

[Serializable]
public enum DIALOG_WIDTH
{
	SMALL,
	NORMAL,
	LARGE
}
