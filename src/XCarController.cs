using UnityEngine;

public class XCarController : MonoBehaviour
{
	public bool isAI;
	// The drift angle at which skidmarks are at full intensity.
	public float driftCarAngleMax = 30;

	// The angle in degrees between the car's forward and its velocity on the ground.
	[HideInInspector]
	public float carAngleABS;
	[HideInInspector]
	public float nitro;

	// Starts below zero: the first crossing of the end flag is the race start.
	private int curLap = -1;
	private Rigidbody rigid;

	void Start()
	{
		rigid = GetComponent<Rigidbody>();
		foreach (XWheelSuspension wheel in GetComponentsInChildren<XWheelSuspension>()) {
			wheel.init(isAI);
		}
	}

	void FixedUpdate()
	{
		Vector3 forward = transform.forward;
		Vector3 velocity = rigid.velocity;
		forward.y = 0;
		velocity.y = 0;
		carAngleABS = Vector3.Angle(forward, velocity);
	}

	public void addNitro(float volume, Item.ItemType type)
	{
		nitro += volume;
	}

	public int getCurLap()
	{
		return curLap;
	}

	public void updateLap(int n)
	{
		curLap += n;
	}
}
