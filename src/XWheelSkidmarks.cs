using UnityEngine;

public class XWheelSkidmarks : MonoBehaviour {
	public XCarController vehicle; 
	private Rigidbody vehicleRigid;
	
	private int lastSkidmark = -1;
	
	private XSkidmarks skidmarks;
	
	public float intensityFactor = 1;
	
	private XWheelSuspension wheelSuspension;
	
	void Start() {
		// Kept within 0–1. AddSkidMark also caps the final intensity at 1.
		intensityFactor = Mathf.Clamp01(intensityFactor);
		wheelSuspension = GetComponent<XWheelSuspension>();
		vehicleRigid = vehicle.GetComponent<Rigidbody>();
		
		if (FindObjectOfType(typeof(XSkidmarks)))
			skidmarks = FindObjectOfType(typeof(XSkidmarks)) as XSkidmarks;
		else
			Debug.Log("No skidmarks object found. Skidmarks will not be drawn. Drag ''SkidmarksManager'' from Prefabs folder, and drop on to your existing scene...");
	}
	
	void FixedUpdate() {
		if (skidmarks) {
			var hit = wheelSuspension.hitGround;
			// Marks are laid only while the wheel touches the ground, the drift angle is above 2 and
			// the speed is above 1. Any other step resets lastSkidmark, so the next mark starts a new strip.
			if (vehicle.carAngleABS > 2 && wheelSuspension.isTouchGround) {
                // Moved ahead by two physics steps of travel.
                Vector3 pt = hit.point + 2.0f * vehicleRigid.velocity * Time.fixedDeltaTime;
                if (vehicleRigid.velocity.magnitude > 1.0f) 
					lastSkidmark = skidmarks.AddSkidMark(pt, hit.normal, vehicle.carAngleABS/vehicle.driftCarAngleMax * intensityFactor, lastSkidmark);
				else
					lastSkidmark = -1;
			}
			else
				lastSkidmark = -1;
		}
	}
}
