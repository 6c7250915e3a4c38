using UnityEngine;

/// <summary>
/// The game's start: loads the config and creates the player's XUser.
/// </summary>
public class XGlobal : MonoBehaviour
{
	public static XGlobal instance;

	// The match being raced; RaceScene sets it.
	public XGameConfigs.Match curCfgMatch;

	void Awake()
	{
		instance = this;
		XGameConfigs.instance = JsonUtility.FromJson<XGameConfigs>(Resources.Load<TextAsset>("XGameConfigs").text);
		new XUser();
	}

	/// <summary>
	/// The upgrade level at which the car's four stats add up to the performance, rounded down and
	/// never below 0.
	/// </summary>
	public int getCarPerformanceLevel(int carIndex, int performance)
	{
		XGameConfigs cfg = XGameConfigs.instance;
		XGameConfigs.Car car = cfg.cars[carIndex];
		float baseSum = car.topSpeed + car.acc + car.nosSpeed + car.handle;
		float perLevel = cfg.topSpeedPerLevel + cfg.accPerLevel + cfg.nosSpeedPerLevel + cfg.handlePerLevel;
		return Mathf.Max(0, Mathf.FloorToInt((performance - baseSum) / perLevel));
	}
}
