using System;

/// <summary>
/// Serializable enum of quest states, with NOT_ACTIVED as the 0 default, then ACTIVED and
/// COMPLETED.
/// </summary>
[Serializable]
public enum STATUS_QUEST
{
	NOT_ACTIVED,
	ACTIVED,
	COMPLETED
}
