using UnityEngine;

public class GameUI : MonoBehaviour
{
	public enum TipType
	{
		CityBreak,
	}

	public static GameUI instance;
	public static bool isReady;
	public static bool gamePause;

	public int cityBreakCount;

	void Awake()
	{
		instance = this;
	}

	// Each tip is a child object named after its TipType.
	public void resetTip(TipType type, bool show)
	{
		transform.Find(type.ToString()).gameObject.SetActive(show);
	}
}
