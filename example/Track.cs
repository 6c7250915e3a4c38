// The race scene, made as the engine makes it from the scene file: each object with its
// components and inspector values. The engine's scene files are not written here.
using UnityEngine;

public class Track
{
	public XCarController player, ai;
	public Item nitro, obstacle, flag;
	public XSkidmarks skidmarks;
	public RaceScene race;

	public Track()
	{
		// Its Awake loads the config and creates the XUser. The engine loop runs every Awake
		// before any Start, so RaceScene's Start finds the config loaded.
		new GameObject("XGlobal").AddComponent<XGlobal>();
		GameObject ui = new GameObject("GameUI");
		ui.AddComponent<GameUI>();
		// This is the hidden CityBreak tip. GameUI.resetTip looks for a child named after the
		// TipType, so the name must stay as it is.
		Make("CityBreak", Vector3.zero, ui.transform).SetActive(false);
		GameObject audio = new GameObject("AudioPlayer");
		audio.AddComponent<AudioSource>();
		// Clip names match the items' hitCarSndName values, because playSound looks up a clip by
		// its name.
		audio.AddComponent<AudioPlayer>().clips = new[] { new AudioClip { name = "nitro" }, new AudioClip { name = "crash" } };
		GameObject skid = new GameObject("SkidmarksManager");
		skid.AddComponent<MeshFilter>();
		skidmarks = skid.AddComponent<XSkidmarks>();
		GameObject road = Make("Road", new Vector3(0, -0.5f, 250));
		road.layer = LayerMask.NameToLayer("Road");
		// The box is centred half a unit down with a height of 1, so its top face is at y 0. It
		// spans x from -10 to 10 and z from -50 to 550.
		road.AddComponent<BoxCollider>().size = new Vector3(20, 1, 600);

		player = Car("PlayerCar", new Vector3(0, 0.5f, 0), false);
		ai = Car("AICar", new Vector3(5, 0.5f, 0), true);
		race = new GameObject("RaceScene").AddComponent<RaceScene>();
		race.playerCar = player;
		// Difficulty stays at 0, so RaceScene's Start picks difficulties[0].matches[1].
		race.matchIndex = 1;

		nitro = MakeItem("Nitro", Item.ItemType.NitroBlue, "nitro", new Vector3(0, 1, 20), new Vector3(2, 2, 2));
		obstacle = MakeItem("Obstacle", Item.ItemType.Obstacle, "crash", new Vector3(0, 0.6f, 40), Vector3.one);
		// Unlike the other items, the obstacle is solid rather than a trigger.
		obstacle.iCollider.isTrigger = false;
		obstacle.gameObject.AddComponent<Rigidbody>().useGravity = false;
		// The flag is a wall 20 wide, as wide as the road, and 1 deep, lying across the track at z
		// 60.
		flag = MakeItem("EndFlag", Item.ItemType.EndFlag, null, new Vector3(0, 2, 60), new Vector3(20, 4, 1));
		Transform display = Make("display", Vector3.zero, flag.transform).transform;
		display.gameObject.SetActive(false);
		// Program finds the banners by these names under display, and both start hidden.
		Make("LAP2", Vector3.zero, display).SetActive(false);
		Make("FINISH", Vector3.zero, display).SetActive(false);
	}

	static GameObject Make(string name, Vector3 position, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		// The parent is set before the position, so position is taken as a world position.
		go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	static Item MakeItem(string name, Item.ItemType type, string sound, Vector3 position, Vector3 size)
	{
		Item item = Make(name, position).AddComponent<Item>();
		item.iType = type;
		item.hitCarSndName = sound;
		BoxCollider box = item.gameObject.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = true;
		item.iCollider = box;
		return item;
	}

	// A 1000 kg body on four wheels of radius 0.3.
	static XCarController Car(string name, Vector3 position, bool isAI)
	{
		GameObject body = Make(name, position);
		body.AddComponent<Rigidbody>().mass = 1000;
		BoxCollider box = body.AddComponent<BoxCollider>();
		// The box spans from 0.3 to 0.9 above the body's origin. Its bottom is level with the tops
		// of the wheels, which are centred at the origin's height.
		box.center = new Vector3(0, 0.6f, 0);
		box.size = new Vector3(1.8f, 0.6f, 4);
		XCarController car = body.AddComponent<XCarController>();
		car.isAI = isAI;
		foreach (Vector3 corner in new[] { new Vector3(-0.8f, 0, 1.3f), new Vector3(0.8f, 0, 1.3f), new Vector3(-0.8f, 0, -1.3f), new Vector3(0.8f, 0, -1.3f) })
		{
			GameObject wheel = Make("Wheel", position + corner, body.transform);
			GameObject entity = Make("Entity", position + corner, wheel.transform);
			entity.AddComponent<MeshRenderer>().bounds = new Bounds(entity.transform.position, new Vector3(0.2f, 0.6f, 0.6f));
			// XCarController's Start calls init on every active XWheelSuspension among its
			// children, so these wheels are set up in the car's first frame.
			wheel.AddComponent<XWheelSuspension>().wheelEntity = entity.transform;
			wheel.AddComponent<XWheelSkidmarks>().vehicle = car;
		}
		return car;
	}
}
