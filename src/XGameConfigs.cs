/*
 * Holds the game's configuration as serializable data: base stats for each car, stat increments
 * per upgrade level, and matches grouped by difficulty. XGlobal fills the static instance once on
 * Awake, and RaceScene and the car performance calculation read from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's configuration, loaded by XGlobal from Resources/XGameConfigs.json.
/// </summary>
[Serializable]
public class XGameConfigs
{
	public static XGameConfigs instance;

	public enum CarRange {
		A,
		B,
		C,
	}

	public enum MatchType {
		Race,
		Elimination,
	}

	[Serializable]
	public class Car {
		public string name;
		public Color color;
		public CarRange carRangeId;
		public float topSpeed;
		public float acc;
		public float nosSpeed;
		public float handle;
	}

	[Serializable]
	public class Racer {
		public int carIndex;
		public Color carColor;
		public int performance;
		public int topSpdLevel;
		public int accLevel;
		public int nosSpdLevel;
		public int handleLevel;
	}

	[Serializable]
	public class Match {
		public MatchType type;
		public int lap;
	}

	[Serializable]
	public class Difficulty {
		public List<Match> matches;
	}

	public List<Car> cars;
	/// <summary>
	/// This is the stat added per upgrade level. XGlobal.getCarPerformanceLevel divides by the sum
	/// of all four.
	/// </summary>
	public float topSpeedPerLevel;
	public float accPerLevel;
	public float nosSpeedPerLevel;
	public float handlePerLevel;
	// Indexed by difficulty, then by match.
	public List<Difficulty> difficulties;
}
