/*
 * Serializable enum of pages, where None is 0 and so is the default value.
 */
using System;

[Serializable]
public enum Page
{
	None,
	Main,
	Options,
	Credits
}
