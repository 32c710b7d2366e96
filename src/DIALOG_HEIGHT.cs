/*
 * Serializable enum of dialog heights from one to five lines, valued 0 through 4.
 */
using System;

[Serializable]
public enum DIALOG_HEIGHT
{
	ONE_LINE,
	TWO_LINES,
	THREE_LINES,
	FOUR_LINES,
	FIVE_LINES
}
