/*
 * Raycast suspension for one wheel. Each physics step it casts downward onto Road or Item
 * colliders. On a hit it pushes the parent Rigidbody at the wheel point with a spring term from
 * compression minus a damper term from velocity along the hit normal. The hit and a touch flag are
 * exposed to other components. init sets the spring force and ray length, which are zero until it
 * runs. When enabled, LateUpdate also jitters the wheel's local height.
 */
using UnityEngine;

public class XWheelSuspension : MonoBehaviour {
    [HideInInspector]
    public RaycastHit hitGround;

    public Transform wheelEntity;
    public float wheelRadius;

    public float dampForce = 10000;
    public float dampTravel = .05f;

    private Transform trans;
    private Rigidbody rigid;

    [HideInInspector]
    public bool isTouchGround = false;

    private float fullCompressionSpringForce;

    private int roadLayer;

    private bool onGround = true;

    private float rayDis;

    private Vector3 originPos;//初始坐标
    private Vector3 randPos;
    private float randY;
    private float randInterval;
    private float randMinY;
    private float randMaxY;

    private bool enableRandY;//抖动仅在玩家车辆中生效
	
    private void Awake()
    {
        trans = transform;
        originPos = trans.localPosition;
        randPos = originPos;
        // Jitter stays within ±0.016 of the starting local height.
        randMinY = originPos.y - 0.008f * 2;
        randMaxY = originPos.y + 0.008f * 2;
        rigid = GetComponentInParent<Rigidbody>();
        wheelRadius = wheelEntity.GetComponent<MeshRenderer>().bounds.extents.y;
        // Bitmask so the ray only hits the two named layers.
        roadLayer = 1 << LayerMask.NameToLayer("Road") | 1 << LayerMask.NameToLayer("Item");
    }

    private void FixedUpdate()
    {
        WheelSuspension();
    }

    private void LateUpdate()
    {
        if (enableRandY)
        {
            if (GameUI.isReady && !GameUI.gamePause)
            {
                randInterval += Time.deltaTime;
                // A new random height is picked at most every 0.015 s, and only while the game is
                // ready and unpaused.
                if (randInterval > 0.015f)
                {
                    randInterval = 0f;
                    randY = Random.Range(randMinY, randMaxY);
                    randPos.y = randY;
                    trans.localPosition = randPos;
                }
            }
        }
    }

    public void init(bool isAI)
    {
        if (isAI)
        {
            dampForce *= 0.1f;
        }
        enableRandY = !isAI;
        // Twice a quarter of the car's weight; for example, mass 1000 and gravity 9.81 give 4905.
        fullCompressionSpringForce = rigid.mass * 0.25f * 2 * -Physics.gravity.y;
        rayDis = dampTravel + wheelRadius;
    }

    private void WheelSuspension()
    {
        onGround = Physics.Raycast(trans.position, -trans.up, out hitGround, rayDis, roadLayer);
        if (onGround)
        {
            Vector3 vel = rigid.GetPointVelocity(trans.position);
            Vector3 velocityLocal = trans.InverseTransformDirection(vel);
            Vector3 hitNormalLocal = trans.InverseTransformDirection(hitGround.normal);
            float relVelDotNormal = Vector3.Dot(velocityLocal, hitNormalLocal);
            float damperForce = relVelDotNormal * dampForce;
            // Compression is 1 when the hit is exactly wheelRadius away and 0 at wheelRadius +
            // dampTravel. With a radius of .3, a travel of .05 and a distance of .325 it is .5.
            float currentCompression = 1 - (hitGround.distance - wheelRadius) / dampTravel;
            Vector3 suspensionForce = (fullCompressionSpringForce * currentCompression - damperForce) * trans.up;
			// Horizontal components are dropped, so only the world-vertical part of the force is
			// applied.
			suspensionForce.x = 0;
			suspensionForce.z = 0;
            rigid.AddForceAtPosition(suspensionForce, trans.position);
        }
        isTouchGround = onGround;
    }
}
