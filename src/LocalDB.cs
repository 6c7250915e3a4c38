/*
 * Reads saved upgrade levels per car and stars per match from PlayerPrefs, each under a key built
 * from the indices it is given.
 */
using UnityEngine;

/// <summary>
/// The player's saved data, kept in PlayerPrefs. Anything never saved reads as 0.
/// </summary>
public static class LocalDB
{
	public static int getCarTopSpeedLevel(int carIndex) {
		return PlayerPrefs.GetInt("car" + carIndex + "_topSpeedLevel");
	}

	public static int getCarAccLevel(int carIndex) {
		return PlayerPrefs.GetInt("car" + carIndex + "_accLevel");
	}

	public static int getCarNosSpeedLevel(int carIndex) {
		return PlayerPrefs.GetInt("car" + carIndex + "_nosSpeedLevel");
	}

	public static int getCarHandleLevel(int carIndex) {
		return PlayerPrefs.GetInt("car" + carIndex + "_handleLevel");
	}

	public static int getMatchStars(int difficulty, int index) {
		// For difficulty 0 and match 3 the key read is match0_3_stars.
		return PlayerPrefs.GetInt("match" + difficulty + "_" + index + "_stars");
	}
}
