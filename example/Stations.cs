using UnityEngine;

/// <summary>
/// Makes the Embalming, CremationPrep and Cremulator scenes and their "<station>_<day>" sequence scenes.
/// </summary>
public static class Stations
{
	public static void Register()
	{
	}
}
