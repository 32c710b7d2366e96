using System;

/// <summary>
/// Serializable enum of talk modes, with LOOP as the 0 default, then NEXT_CHAT and ONE_TIME.
/// </summary>
[Serializable]
public enum TALK_TYPE
{
	LOOP,
	NEXT_CHAT,
	ONE_TIME
}
