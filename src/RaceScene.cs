/*
 * Picks the match to race: on Start it takes the match at difficulty and matchIndex from the
 * loaded config, stores it in XGlobal and marks the UI ready.
 */
using UnityEngine;

public class RaceScene : MonoBehaviour
{
	public static RaceScene instance;

	public XCarController playerCar;
	// Picks the match from XGameConfigs.difficulties.
	public int difficulty;
	public int matchIndex;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		XGlobal.instance.curCfgMatch = XGameConfigs.instance.difficulties[difficulty].matches[matchIndex];
		GameUI.isReady = true;
	}
}
