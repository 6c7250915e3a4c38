/*
 * Checks that XGlobal, after one engine frame, builds the player's car data from the game config
 * and the levels saved in PlayerPrefs, that a racer's car takes its levels from a performance
 * figure or from its own fields, and that match stars come from saved records.
 */
using UnityEngine;
using Xunit;

public class ConfigTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts on an emptied engine.
	/// </summary>
	public ConfigTests() { EngineLoop.Clear(); }

	static void StartGame()
	{
		new GameObject("XGlobal").AddComponent<XGlobal>();
		EngineLoop.Run(0.02f);
	}

	[Fact]
	public void PlayersCarsFollowTheConfigAndSavedLevels()
	{
		// Levels are saved before StartGame so they are in place when XGlobal builds the user
		// data.
		PlayerPrefs.SetInt("car1_topSpeedLevel", 3);
		PlayerPrefs.SetInt("car1_accLevel", 2);
		PlayerPrefs.SetInt("car1_nosSpeedLevel", 1);
		PlayerPrefs.SetInt("car1_handleLevel", 4);
		StartGame();

		Assert.Equal(3, XUser.instance.getCarDataList().Count);
		XUser.CarData viper = XUser.instance.GetCarData(1);
		Assert.Equal(("Viper", 1, XGameConfigs.CarRange.B), (viper.carName, viper.index, viper.carRange));
		Assert.Equal((235f, 26f, 52f, 14f), (viper.TopSpeed, viper.Acc, viper.NosSpeed, viper.Handle));
		Assert.Equal(200f, XUser.instance.GetCarData(0).TopSpeed);
	}

	[Fact]
	public void RacersCarTakesPerformanceLevelOrItsOwnLevels()
	{
		StartGame();
		// Car 1's stats add up to 306 and rise by 8.5 a level.
		XUser.CarData fast = new XUser.CarData(new XGameConfigs.Racer { carIndex = 1, performance = 330 });
		// (330 − 306) / 8.5 is about 2.8, which gives level 2 on every stat; 100 lies below 306,
		// so the level stays 0.
		Assert.Equal((2, 2, 2, 2), (fast.topSpeedLevel, fast.accLevel, fast.nosSpeedLevel, fast.handleLevel));
		Assert.Equal(0, new XUser.CarData(new XGameConfigs.Racer { carIndex = 1, performance = 100 }).accLevel);
		XUser.CarData own = new XUser.CarData(new XGameConfigs.Racer { carIndex = 2, topSpdLevel = 1, accLevel = 2, nosSpdLevel = 3, handleLevel = 4 });
		Assert.Equal((1, 2, 3, 4, 245f), (own.topSpeedLevel, own.accLevel, own.nosSpeedLevel, own.handleLevel, own.TopSpeed));
	}

	[Fact]
	public void MatchStarsComeFromSavedRecords()
	{
		PlayerPrefs.SetInt("match1_1_stars", 3);
		StartGame();
		Assert.Equal(3, XUser.instance.GetMatchStars(1, 1));
		// A match with no saved record gives 0 stars.
		Assert.Equal(0, XUser.instance.GetMatchStars(0, 2));
	}
}
