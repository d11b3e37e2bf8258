/*
 * Enums in the ChartboostSDK namespace for level types, click errors and status bar behaviour.
 */
using UnityEngine;

namespace ChartboostSDK
{
	public enum CBLevelType
	{
		/// <summary>
		/// Because this member starts at 1, the later members take the values 2 to 5.
		/// </summary>
		HIGHEST_LEVEL_REACHED = 1,
		CURRENT_AREA,
		CHARACTER_LEVEL,
		OTHER_SEQUENTIAL,
		OTHER_NONSEQUENTIAL
	};

	public enum CBClickError
	{
	    UriInvalid,
	    UriUnrecognized,
	    AgeGateFailure,
	    Internal
	}

	public enum CBStatusBarBehavior
	{
	    Ignore = 0,
	    RespectButtons = 1,
	    Respect = 2
	};
}
