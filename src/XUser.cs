/*
 * Holds the user's profile: one CarData per configured car and a star count for every match of
 * every difficulty, both read from LocalDB at construction. The constructor stores itself in the
 * static instance, so the most recently built XUser is the one reached through it. CarData
 * combines a car's base config values with four upgrade levels. Those levels come either from
 * LocalDB or from a Racer config entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class XUser
{
	public XUser ()
	{
		instance = this;
		// 15 is only a starting capacity; the list grows to however many cars are configured.
		cars = new List<CarData> (15);
		foreach (XGameConfigs.Car car in XGameConfigs.instance.cars){
			cars.Add(new CarData(car));
		}
		List<XGameConfigs.Difficulty> difficulties = XGameConfigs.instance.difficulties;
		// Jagged array indexed [difficulty][match]; each row is as long as that difficulty's match
		// list.
		matchRecords = new int[difficulties.Count][];
		for (int d = 0; d < difficulties.Count; d++) {
			matchRecords[d] = new int[difficulties[d].matches.Count];
			for (int m = 0; m < matchRecords[d].Length; m++) {
				matchRecords[d][m] = LocalDB.getMatchStars(d, m);
			}
		}
	}

	public CarData GetCarData(int index) {
		return cars[index];
	}

	public List<CarData> getCarDataList(){
		return cars;
	}

	public int GetMatchStars(int difficulty, int index) {
		return matchRecords[difficulty][index];
	}

	/// <summary>
	/// Reads the config.
	/// </summary>
	 private void ReadConfig () {

	}

	public class Match {
		public int stars;
	}

	public class CarData
	{
		public int index;
		public int topSpeedLevel;
		public int accLevel;
		public int nosSpeedLevel;
		public int handleLevel;
		public XGameConfigs.CarRange carRange = XGameConfigs.CarRange.A;
		public Color color;
			
		private XGameConfigs.Car cfg;
		public string carName;
		public CarData(XGameConfigs.Car cfgCar) 
		{
			cfg = cfgCar;
			// The position in the config list, which updateCarProperty uses as the LocalDB key.
			index = XGameConfigs.instance.cars.IndexOf(cfgCar);
			color=cfgCar.color;
			carName = cfgCar.name;
			carRange = cfgCar.carRangeId;
			updateCarProperty();
		}

		public CarData(XGameConfigs.Racer racer) {
			index = racer.carIndex;
			color = racer.carColor;
			cfg = XGameConfigs.instance.cars[index];
			carName = cfg.name;
			carRange = cfg.carRangeId;
			// A positive performance gives all four stats one shared level from XGlobal; otherwise
			// each level is copied from the racer. This constructor never reads LocalDB.
			if (racer.performance > 0){
				int perLevel = XGlobal.instance.getCarPerformanceLevel (index, racer.performance);
				topSpeedLevel = perLevel;
				accLevel = perLevel;
				nosSpeedLevel = perLevel;
				handleLevel = perLevel;
			}else {
				topSpeedLevel = racer.topSpdLevel;
				accLevel = racer.accLevel;
				nosSpeedLevel = racer.nosSpdLevel;
				handleLevel = racer.handleLevel;
			}
		}

		/// <summary>
		/// Each stat is base + level × per-level step; for example, topSpeed 100 at level 3 with a
		/// step of 5 gives 115.
		/// </summary>
		public float TopSpeed {
			get {
				return cfg.topSpeed + topSpeedLevel * XGameConfigs.instance.topSpeedPerLevel;
			}
		}

		public float Acc {
			get {
				return cfg.acc + accLevel * XGameConfigs.instance.accPerLevel;
			}
		}

		public float NosSpeed {
			get {
				return cfg.nosSpeed + nosSpeedLevel * XGameConfigs.instance.nosSpeedPerLevel;
			}
		}

		public float Handle {
			get {
				return cfg.handle + handleLevel * XGameConfigs.instance.handlePerLevel;
			}
		}

		/// 读取本地数据库，更新车辆性能
		public void updateCarProperty(){
			topSpeedLevel = LocalDB.getCarTopSpeedLevel (index);
			accLevel = LocalDB.getCarAccLevel (index);
			nosSpeedLevel = LocalDB.getCarNosSpeedLevel (index);
			handleLevel = LocalDB.getCarHandleLevel (index);
		}
	}

	public int ID;
	public string userName;

	public static XUser instance;

	 public int [][] matchRecords;

	 private List<CarData> cars;
}
