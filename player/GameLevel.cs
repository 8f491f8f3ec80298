// The host's part of the game level: builds, in code, the objects and fields that the scripts read,
// as the scene would hold them (art is blank placeholders), and shows what the screen would.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameLevel
{
	static readonly string[] reactions = { "Beautify", "Friend", "Nice", "Pretty", "Playing", "Great", "Fly" };
	static readonly string[] states = { "Trot", "IdleWorld", "DressupTrans", "IdleDressup", "Eat", "ChestIdle", "ChestOpen", "Beautify", "Friend", "Nice", "Pretty", "Playing", "Great", "Fly" };
	/// <summary>
	/// Indexed by pony number; the constructor fills all four, and Show reads each pony's name,
	/// activity, transform and Animator.
	/// </summary>
	GameObject[] ponies = new GameObject[4];
	/// <summary>
	/// For each pony, its 150 item meshes in item-index order, so Show can list the active ones
	/// with their materials.
	/// </summary>
	List<GameObject>[] wardrobes = new List<GameObject>[4];
	/// <summary>
	/// The same array is handed to StateMachine.dressupItemButtons, so Show reports exactly the
	/// buttons the game turns on or off.
	/// </summary>
	GameObject[] buttons = new GameObject[150];
	/// <summary>
	/// Objects whose on, off or gone status Show prints on one line.
	/// </summary>
	GameObject[] guiObjects;
	GameObject panel;
	T4MBillBObjSC billboardScript;
	GameObject carrotInChest, particles;
	/// <summary>
	/// A single controller shared by every chest Animator: the ChestOpen bool leads into the
	/// ChestOpen state and the Reset bool back to ChestIdle.
	/// </summary>
	RuntimeAnimatorController chestController = new RuntimeAnimatorController { defaultState = "ChestIdle" };
	/// <summary>
	/// The TweenScale sits on the switch-pony button, so Show reads that button's collider and
	/// scale through it.
	/// </summary>
	TweenScale pulse;
	CarrotButton carrotButton;
	Camera mapCamera;
	UITiledSprite tiledSprite;

	public GameLevel()
	{
		// The Prefabs root is made inactive, so its children are inactive in the hierarchy. They
		// get no Awake, Start or Update and serve only as templates handed to the scripts.
		GameObject prefabs = Make("Prefabs", null, Vector3.zero);
		prefabs.SetActive(false);
		GameObject sparkles = Make("Sparkles", prefabs, Vector3.zero);
		particles = Make("Particles", prefabs, Vector3.zero);
		GameObject carrot = Make("Carrot", prefabs, Vector3.zero);
		carrot.AddComponent<CarrotBehavior>().carrotParticles = particles;
		carrotInChest = Make("CarrotInChest", prefabs, Vector3.zero);
		carrotInChest.AddComponent<CarrotInChestBehavior>().sparklesPrefab = sparkles;
		chestController.boolStates["ChestOpen"] = "ChestOpen";
		chestController.boolStates["Reset"] = "ChestIdle";

		// At (0, 8, -14) with a pitch of 25 degrees, the camera looks down toward the origin. The
		// MainCamera tag is what Camera.main looks up.
		GameObject cameraObject = Make("Main Camera", null, new Vector3(0, 8, -14));
		cameraObject.tag = "MainCamera";
		cameraObject.transform.rotation = Quaternion.Euler(new Vector3(25, 0, 0));
		cameraObject.AddComponent<Camera>();
		CameraDrag drag = cameraObject.AddComponent<CameraDrag>();
		// Limits on where dragging may move the camera: x from -15 to 15 and z from -30 to 30.
		drag.cameraMinX = -15;
		drag.cameraMaxX = 15;
		drag.cameraMinZ = -30;
		drag.cameraMaxZ = 30;

		StateMachine stateMachine = Make("StateMachine", null, Vector3.zero).AddComponent<StateMachine>();
		// The chest template is built with a random starting point. The scene chest below it sits
		// at the origin.
		stateMachine.chestPrefab = Chest(Make("Chest", prefabs, Vector3.zero), true);
		stateMachine.itemSpawnPoints = new Transform[] { Make("ChestSpawn0", null, new Vector3(6, 0, 8)).transform, Make("ChestSpawn1", null, new Vector3(-6, 0, 8)).transform, Make("ChestSpawn2", null, new Vector3(0, 0, 12)).transform };
		Chest(Make("Chest", null, Vector3.zero), true);
		// The tutorial chest is fixed at (-10, 0, 40) and starts inactive. The tutorial's
		// chestCamPosition of (-10, 8, 26) is 8 up and 14 back from it, the same offset the main
		// camera has from the origin.
		GameObject tutorialChest = Chest(Make("TutorialChest", null, new Vector3(-10, 0, 40)), false);
		tutorialChest.SetActive(false);

		// The panel rests at y -300 and slides up from -400 over 0.5 s.
		panel = Make("ItemPanel", null, new Vector3(0, -300, 0));
		panel.AddComponent<UIGrid>();
		panel.AddComponent<RepositionUIGridOnEnable>();
		TweenPosition slide = panel.AddComponent<TweenPosition>();
		slide.from = new Vector3(0, -400, 0);
		slide.to = new Vector3(0, -300, 0);
		slide.duration = 0.5f;
		panel.AddComponent<StartTweenOnEnable>();
		stateMachine.dressupStateGuis = new GameObject[] { panel };
		stateMachine.dressupItems = new GameObject[150];
		stateMachine.dressupItemButtons = buttons;
		// Each index i makes a world item and a panel button that share the name ItemName(i) and
		// the material "mat"+i, with item type i % 9. For example, i = 20 gives type 2 and a name
		// ending in 2, since 20 / 9 = 2.
		for (int i = 0; i < 150; i++)
		{
			Material material = new Material { name = "mat" + i };
			GameObject item = Make(ItemName(i), prefabs, Vector3.zero);
			// Layer 9 is named "Chest" by Player, so tap raycasts can select items and chests by
			// layer.
			item.layer = 9;
			item.AddComponent<Collider>().radius = 1;
			item.AddComponent<Renderer>().material = material;
			item.AddComponent<DressupItem>().sparklesPrefab = sparkles;
			item.AddComponent<LerpUp>();
			item.AddComponent<DestroyChestItemOnTap>();
			stateMachine.dressupItems[i] = item;
			buttons[i] = Make("ItemButton" + i, panel, Vector3.zero);
			buttons[i].AddComponent<Collider>();
			ItemClick click = buttons[i].AddComponent<ItemClick>();
			click.itemType = (ItemClick.ItemTypes)(i % 9);
			click.itemName = ItemName(i);
			click.itemMaterial = material;
			buttons[i].AddComponent<DressupItem>().sparklesPrefab = sparkles;
		}
		// The panel is hidden once it is filled. Because this runs while the level is still being
		// built, none of its scripts wake until the game activates it.
		panel.SetActive(false);

		// Pony animator rules: ponies start in Trot and a GoInto bool jumps straight to its state.
		// GoIntoIdleDressup passes through DressupTrans, which moves on to IdleDressup after 1 s.
		// IdleWorld returns to Trot after 3 s and Eat after 2 s.
		RuntimeAnimatorController ponyController = new RuntimeAnimatorController { defaultState = "Trot" };
		foreach (string state in new string[] { "IdleWorld", "Trot", "Eat" })
		{
			ponyController.boolStates["GoInto" + state] = state;
		}
		ponyController.boolStates["GoIntoIdleDressup"] = "DressupTrans";
		Exit(ponyController, "IdleWorld", "Trot", 3);
		Exit(ponyController, "DressupTrans", "IdleDressup", 1);
		Exit(ponyController, "Eat", "Trot", 2);
		foreach (string reaction in reactions)
		{
			ponyController.boolStates["GoInto" + reaction] = reaction;
			// Each reaction plays for 2 s and then settles in IdleDressup.
			Exit(ponyController, reaction, "IdleDressup", 2);
		}
		// These are the start positions of ponies 0 to 3. Matching PonyStart objects are placed at
		// the same points.
		Vector3[] starts = { new Vector3(0, 0, 0), new Vector3(25, 0, 0), new Vector3(-25, 0, 0), new Vector3(0, 0, 30) };
		stateMachine.ponies = ponies;
		stateMachine.ponyStartPoints = new Transform[4];
		for (int p = 0; p < 4; p++)
		{
			stateMachine.ponyStartPoints[p] = Make("PonyStart" + p, null, starts[p]).transform;
			GameObject pony = ponies[p] = Make("Pony" + p, null, starts[p]);
			// Layer 8 is named "Pony" by Player.
			pony.layer = 8;
			pony.AddComponent<Collider>().radius = 1.5f;
			pony.AddComponent<AudioSource>();
			pony.AddComponent<Animator>().runtimeAnimatorController = ponyController;
			ObjectMotion motion = pony.AddComponent<ObjectMotion>();
			motion.waypoints = new Transform[4];
			for (int w = 0; w < 4; w++)
			{
				// The four waypoints form a 6-by-6 square around the start, visited in this order:
				// w = 0 at (+3, +3), 1 at (+3, -3), 2 at (-3, -3) and 3 at (-3, +3). For example,
				// Waypoint21 is pony 2's second corner.
				GameObject waypoint = Make("Waypoint" + p + w, null, starts[p] + new Vector3(w < 2 ? 3 : -3, 0, w % 3 == 0 ? 3 : -3));
				waypoint.AddComponent<Waypoint>();
				motion.waypoints[w] = waypoint.transform;
			}
			motion.rangeThreshold = 1;
			motion.desiredSpeed = 3;
			motion.rotSpeed = 4;
			PonyTap tap = pony.AddComponent<PonyTap>();
			tap.ponyObjectMotion = motion;
			tap.dressupModeVoices = new AudioClip[] { Clip("hello"), Clip("letsDressUp") };
			PonyAnimController animController = pony.AddComponent<PonyAnimController>();
			animController.ponyEatVoice = Clip("yummy");
			foreach (string reaction in reactions)
			{
				// Each reaction name, lowercased with "Voice" appended, names a public
				// PonyAnimController field. "Beautify" sets beautifyVoice to the clip "beautify".
				// A name without such a field makes GetField return null, and SetValue then
				// throws.
				typeof(PonyAnimController).GetField(reaction.ToLower() + "Voice").SetValue(animController, Clip(reaction.ToLower()));
			}
			wardrobes[p] = new List<GameObject>();
			// The meshes are grouped by item type, i % 9. Since 150 = 9 × 16 + 6, types 0 to 5 get
			// 17 meshes each and types 6 to 8 get 16.
			List<GameObject>[] meshes = new List<GameObject>[9];
			for (int i = 0; i < 150; i++)
			{
				// Each mesh is named like its item and starts hidden. Wearing an item means making
				// its mesh active.
				GameObject mesh = Make(ItemName(i), pony, Vector3.zero);
				mesh.AddComponent<Renderer>();
				mesh.SetActive(false);
				wardrobes[p].Add(mesh);
				(meshes[i % 9] = meshes[i % 9] ?? new List<GameObject>()).Add(mesh);
			}
			PonyDressup dressup = pony.AddComponent<PonyDressup>();
			dressup.bodyMeshes = meshes[0].ToArray();
			dressup.hairMeshes = meshes[1].ToArray();
			dressup.tailMeshes = meshes[2].ToArray();
			dressup.hornMeshes = meshes[3].ToArray();
			dressup.lashMeshes = meshes[4].ToArray();
			dressup.eyeMeshes = meshes[5].ToArray();
			// The same wing array is given to both PonyDressup and PonyAnimController.
			dressup.wingMeshes = animController.wings = meshes[6].ToArray();
			dressup.shoeMeshes = meshes[7].ToArray();
			dressup.markMeshes = meshes[8].ToArray();
			// The spawn point is a child placed 2 ahead of the pony and 0.5 up, so it follows the
			// pony.
			Make("CarrotSpawnPoint", pony, new Vector3(0, 0.5f, 2));
		}

		GameObject switchButton = Make("SwitchPonyButton", null, Vector3.zero);
		switchButton.AddComponent<Collider>();
		SwitchFocusPonyButton switcher = switchButton.AddComponent<SwitchFocusPonyButton>();
		switcher.switchPonyGui = Make("SwitchPonyImage", switchButton, Vector3.zero);
		switcher.backArrowGui = Make("BackArrowImage", switchButton, Vector3.zero);
		switcher.backArrowGui.SetActive(false);
		// The pulse scales the button from 1 to 1.3 over 0.5 s and stays off until a script
		// enables it.
		pulse = switchButton.AddComponent<TweenScale>();
		pulse.from = new Vector3(1, 1, 1);
		pulse.to = new Vector3(1.3f, 1.3f, 1.3f);
		pulse.duration = 0.5f;
		pulse.enabled = false;

		GameObject carrotButtonObject = Make("CarrotButton", null, Vector3.zero);
		carrotButtonObject.AddComponent<Collider>();
		carrotButton = carrotButtonObject.AddComponent<CarrotButton>();
		carrotButton.carrotPrefab = carrot;
		carrotButton.childrenImages = new GameObject[] { Make("CarrotImage", carrotButtonObject, Vector3.zero) };
		carrotButton.carrotNumLabel = Make("CarrotLabel", carrotButtonObject, Vector3.zero).AddComponent<UILabel>();

		// The hint starts hidden. The tutorial receives it as its switch-pony GUI.
		GameObject hint = Make("SwitchPonyHint", null, Vector3.zero);
		hint.AddComponent<DeactivateAfterTime>();
		hint.SetActive(false);
		GameObject popup = Make("Popup", null, Vector3.zero);
		GameObject closeButton = Make("CloseButton", popup, Vector3.zero);
		closeButton.AddComponent<Collider>();
		// Clicking the close button destroys the whole popup, which Show then reports as gone.
		closeButton.AddComponent<DestroyOnClick>().killMe = popup;

		GameObject tutorialObject = Make("TutorialManager", null, Vector3.zero);
		tutorialObject.AddComponent<AudioSource>();
		TutorialManager tutorial = tutorialObject.AddComponent<TutorialManager>();
		tutorial.tapAPonyClip = Clip("tapAPony");
		tutorial.ponyButtonClip = Clip("ponyButton");
		tutorial.treasureChestClip = Clip("treasureChest");
		tutorial.switchPonyTutGui = hint;
		tutorial.chestCamPosition = new Vector3(-10, 8, 26);
		tutorial.tutorialChest = tutorialChest;

		// The billboard script appears only in the quality-1 list, so QualityManager decides
		// whether it runs. Its minimum of 25 fps can be tested with the player's fps command.
		GameObject billboard = Make("Billboard", null, new Vector3(0, 0, 50));
		billboardScript = billboard.AddComponent<T4MBillBObjSC>();
		billboardScript.Render = billboard.AddComponent<Renderer>();
		billboardScript.Transf = billboard.transform;
		QualityManager quality = Make("QualityManager", null, Vector3.zero).AddComponent<QualityManager>();
		quality.minAllowedFPS = 25;
		quality.enabledForQuality1 = new GameObject[] { Make("Clouds", null, Vector3.zero) };
		quality.enabledForQuality2 = new GameObject[] { Make("Flowers", null, Vector3.zero) };
		quality.enabledForQuality3 = new GameObject[] { Make("Grass", null, Vector3.zero) };
		quality.enabledScriptForQuality1 = new MonoBehaviour[] { billboardScript };
		quality.enabledScriptForQuality2 = quality.enabledScriptForQuality3 = new MonoBehaviour[0];

		// The map camera sits 60 up, pitched 90 degrees, looking straight down.
		GameObject map = Make("MapCamera", null, new Vector3(0, 60, 0));
		map.transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0));
		mapCamera = map.AddComponent<Camera>();
		UIViewport viewport = map.AddComponent<UIViewport>();
		// The viewport corners are children of the main camera, 5 units ahead of it, so they move
		// with it.
		viewport.topLeft = Make("MapTopLeft", cameraObject, new Vector3(-3, 2.5f, 5)).transform;
		viewport.bottomRight = Make("MapBottomRight", cameraObject, new Vector3(-1.5f, 1.5f, 5)).transform;
		tiledSprite = Make("TiledSprite", null, Vector3.zero).AddComponent<UITiledSprite>();

		guiObjects = new GameObject[] { switchButton, switcher.switchPonyGui, switcher.backArrowGui, carrotButtonObject, carrotButton.childrenImages[0], panel, hint, popup, tutorialChest, billboard, quality.enabledForQuality1[0], quality.enabledForQuality2[0], quality.enabledForQuality3[0] };
	}

	/// <summary>
	/// The parent is set before localPosition, so the position is relative to the parent. With a
	/// null parent the object is a root and the position is in world space.
	/// </summary>
	static GameObject Make(string name, GameObject parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>
	/// Item type is index % 9 and the suffix is index / 9. Index 150 would wrap back to type 0 with
	/// suffix 16.
	/// </summary>
	static string ItemName(int index)
	{
		return ((ItemClick.ItemTypes)(index % 9)).ToString().ToLower() + index / 9;
	}

	/// <summary>
	/// Only the name is set. The AudioSource prints that name when it plays.
	/// </summary>
	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	/// <summary>
	/// The state moves on to the next state once it has been current for clipLength seconds.
	/// </summary>
	static void Exit(RuntimeAnimatorController controller, string state, string next, float clipLength)
	{
		controller.nextStates[state] = next;
		controller.clipLengths[state] = clipLength;
	}

	/// <summary>
	/// Every chest shares chestController and the carrot and particle templates. Only
	/// randomStartingPoint differs between them.
	/// </summary>
	GameObject Chest(GameObject chest, bool randomStartingPoint)
	{
		chest.layer = 9;
		chest.AddComponent<Collider>().radius = 1;
		chest.AddComponent<AudioSource>().clip = Clip("chestOpen");
		chest.AddComponent<Animator>().runtimeAnimatorController = chestController;
		ChestTap chestTap = chest.AddComponent<ChestTap>();
		chestTap.carrotInChestPrefab = carrotInChest;
		chestTap.destroyParticles = particles;
		chestTap.randomStartingPoint = randomStartingPoint;
		return chest;
	}

	/// <summary>
	/// Besides the world position, it gives the rounded pixel under which Camera.main sees the
	/// object. That pair can be passed straight to the player's tap command.
	/// </summary>
	static string Where(Transform tr)
	{
		Vector3 screen = Camera.main.WorldToScreenPoint(tr.position);
		return " at " + tr.position + " tap " + Math.Round(screen.x) + " " + Math.Round(screen.y);
	}

	/// <summary>
	/// It hashes "Base Layer." plus each known state name and compares the result with the current
	/// hash. A state missing from states gives null, which prints as nothing.
	/// </summary>
	static string State(Animator animator)
	{
		int hash = animator.GetCurrentAnimatorStateInfo(0).nameHash;
		return Array.Find(states, state => Animator.StringToHash("Base Layer." + state) == hash);
	}

	public void Show()
	{
		Console.WriteLine("state " + StateMachine.gameState + " focus " + StateMachine.focusPony.name);
		Console.WriteLine("camera at " + Camera.main.transform.position + " turned " + Camera.main.transform.eulerAngles);
		string prefs = "prefs";
		// The keys checked are the two counters plus pony name and type for each of the nine types
		// per pony, such as "Pony0BODY". A key that is absent or stored as -1 is left out.
		List<string> keys = new List<string> { "carrotNum", "highestUnlockedDressupItem" };
		foreach (GameObject pony in ponies)
		{
			for (ItemClick.ItemTypes type = ItemClick.ItemTypes.BODY; type <= ItemClick.ItemTypes.MARK; type++)
			{
				keys.Add(pony.name + type);
			}
		}
		foreach (string key in keys)
		{
			int value = PlayerPrefs.GetInt(key, -1);
			if (value != -1)
				prefs += " " + key + "=" + value;
		}
		Console.WriteLine(prefs);
		for (int p = 0; p < 4; p++)
		{
			string worn = "";
			foreach (GameObject mesh in wardrobes[p])
			{
				// This uses activeSelf rather than activeInHierarchy, so a pony that is switched
				// off still lists what it wears.
				if (mesh.activeSelf)
					worn += " " + mesh.name + "/" + mesh.renderer.material.name;
			}
			Console.WriteLine("pony " + ponies[p].name + (ponies[p].activeInHierarchy ? " on" : " off") + Where(ponies[p].transform) + " turned " + ponies[p].transform.eulerAngles.y.ToString("F0") + " " + State(ponies[p].GetComponent<Animator>()) + " wears" + worn);
		}
		foreach (ChestTap chest in UnityEngine.Object.FindObjectsOfType<ChestTap>())
		{
			Console.WriteLine("chest " + chest.name + Where(chest.transform) + " " + State(chest.GetComponent<Animator>()));
		}
		foreach (LerpUp item in UnityEngine.Object.FindObjectsOfType<LerpUp>())
		{
			Console.WriteLine("item " + item.name + Where(item.transform));
		}
		// Copies made at run time end in "(Clone)". Chests and items are printed above, so only
		// the remaining copies count as effects.
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
		{
			if (go.name.EndsWith("(Clone)") && !go.GetComponent<ChestTap>() && !go.GetComponent<LerpUp>())
				Console.WriteLine("effect " + go.name + " at " + go.transform.position);
		}
		string gui = "gui";
		foreach (GameObject go in guiObjects)
		{
			// A destroyed object tests false and prints as gone.
			gui += " " + go.name + (!go ? " gone" : go.activeInHierarchy ? " on" : " off");
		}
		Console.WriteLine(gui);
		Console.WriteLine("switch button clickable " + pulse.collider.enabled + " scale " + pulse.transform.localScale.x.ToString("F2"));
		Console.WriteLine("carrot button clickable " + carrotButton.collider.enabled + " label " + carrotButton.carrotNumLabel.text);
		// The panel line gives the number of active buttons and where the last one was placed,
		// which shows how the grid laid them out.
		GameObject last = Array.FindLast(buttons, button => button.activeSelf);
		Console.WriteLine("panel at " + panel.transform.localPosition + " shows " + Array.FindAll(buttons, button => button.activeSelf).Length + " items, the last " + last.name + " at " + last.transform.localPosition);
		Console.WriteLine("map camera rect " + mapCamera.rect + " size " + mapCamera.orthographicSize.ToString("F2"));
		Console.WriteLine("tiled sprite type " + tiledSprite.type + ", billboard script enabled " + billboardScript.enabled);
	}
}
