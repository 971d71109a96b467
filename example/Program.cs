// The start: plays Unity's part for the game's scenes and the showroom. For each scene it makes the
// objects that a scene file would hold, runs the stand-in's loop, delivers the contacts that physics
// would, and prints what the scripts did.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	/// <summary>
	/// Runs the scene named by the first argument and returns 0, or prints the usage and returns 2
	/// when the name or the argument count does not fit; for example, "cars" with a third argument
	/// falls through to the usage.
	/// </summary>
	static int Main(string[] args)
	{
		// PlayerPrefs are kept in a file in this folder, so saved values carry over from one run
		// of the program to the next.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "racing-example");
		switch (args.Length > 0 ? args[0] : string.Empty)
		{
			case "race": Race(); return 0;
			case "cars" when args.Length == 2: Cars(args[1]); return 0;
			case "showroom" when args.Length >= 3: Showroom(true, args); return 0;
			case "scene" when args.Length >= 3: Showroom(false, args); return 0;
		}
		Console.WriteLine("usage: race | cars FILE | showroom APK EXTRA [PACKAGE...] | scene APK EXTRA [PACKAGE...]");
		return 2;
	}

	/// <summary>
	/// AddComponent runs the script's Awake at once, so a static instance set in Awake is ready as
	/// soon as this returns.
	/// </summary>
	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.parent = parent;
		return gameObject.AddComponent<T>();
	}

	static void Race()
	{
		Add<XGlobal>("XGlobal").curCfgMatch = new XGameConfigs.Match { type = XGameConfigs.MatchType.Normal, lap = 2 };
		GameObject cityBreakTip = new GameObject("CityBreakTip");
		cityBreakTip.SetActive(false);
		// Tips are indexed by GameUI.TipType, so CityBreak (0) maps to this hidden object.
		Add<GameUI>("GameUI").tips = new[] { cityBreakTip };
		AudioPlayer audio = Add<AudioPlayer>("AudioPlayer");
		// The clip's name matches the barrel's hitCarSndName, so a request for "crash" finds it;
		// the print counts what its AudioSource played.
		audio.clips = new[] { new AudioClip { name = "crash" } };
		XCarController player = Add<XCarController>("Player");
		// The player's contacts carry this child collider, while the AI's carry a collider added
		// to the AI object itself.
		Collider playerBody = Add<Collider>("Body", player.transform);
		XCarController ai = Add<XCarController>("AI");
		ai.isAI = true;
		Add<RaceScene>("RaceScene").playerCarEngine = player;

		Item obstacle = Add<Item>("Barrel");
		obstacle.iType = Item.ItemType.Obstacle;
		obstacle.hitCarSndName = "crash";
		obstacle.gameObject.AddComponent<Rigidbody>();
		obstacle.transform.position = new Vector3(0, 0, 100);
		Item nitro = Add<Item>("Nitro");
		nitro.iType = Item.ItemType.NitroBlue;
		Item finish = Add<Item>("Finish");
		finish.iType = Item.ItemType.EndFlag;
		// The finish banner: the print reports none while "display" is hidden, else LAP2 when that
		// child is active, else FINISH.
		Transform display = new GameObject("display").transform;
		display.parent = finish.transform;
		new GameObject("LAP2").transform.parent = display;
		new GameObject("FINISH").transform.parent = display;
		display.gameObject.SetActive(false);

		Action<string> print = step => Console.WriteLine(step + ": cityBreakCount " + GameUI.instance.cityBreakCount
			+ ", nitro " + player.nitro + ", laps " + player.getCurLap() + "/" + ai.getCurLap()
			+ ", banner " + (!display.gameObject.activeSelf ? "none" : display.Find("LAP2").gameObject.activeSelf ? "LAP2" : "FINISH")
			+ ", barrel " + (obstacle.gameObject.activeSelf ? "at " + obstacle.transform.position + " moving " + obstacle.GetComponent<Rigidbody>().velocity : "hidden")
			+ ", sounds " + audio.GetComponent<AudioSource>().played.Count);
		// 0.1 s is five frames of 0.02 s; the first frame calls every Start, so all scripts have
		// started before any contact arrives.
		Host.Run(0.1f);
		// SendMessage calls OnTriggerEnter on each script of the finish object, and does nothing
		// while that object is inactive.
		finish.gameObject.SendMessage("OnTriggerEnter", playerBody);
		finish.gameObject.SendMessage("OnTriggerEnter", ai.gameObject.AddComponent<Collider>());
		print("both cars cross the start line");
		// The barrel receives a collision built from the player's body and the vector (0, 0, 30);
		// while the barrel is active, the print shows its position and Rigidbody velocity.
		obstacle.gameObject.SendMessage("OnCollisionEnter", new Collision(playerBody.transform, new Vector3(0, 0, 30)));
		print("the player hits the barrel");
		nitro.gameObject.SendMessage("OnTriggerEnter", playerBody);
		print("the player takes the nitro");
		// Run(3) is 150 frames and Run(13) 650 more, so the print after them comes 16 s after the
		// start-line crossing.
		Host.Run(3);
		print("3 s later");
		Host.Run(13);
		print("16 s after the start line");
		// Only the player crosses again, so the AI's lap count stays where the start-line crossing
		// left it.
		finish.gameObject.SendMessage("OnTriggerEnter", playerBody);
		Host.Run(16);
		print("16 s after lap 1");
		finish.gameObject.SendMessage("OnTriggerEnter", playerBody);
		// 300 frames.
		Host.Run(6);
		print("6 s after lap 2");
	}

	static void Cars(string file)
	{
		// One empty object serves as both the standard and the low-poly model of the three
		// built-in cars.
		GameObject prefab = new GameObject("base_car");
		XGameConfigs configs = Add<XGameConfigs>("XGameConfigs");
		foreach (string name in new[] { "Falcon", "Viper", "Storm" })
			configs.cars.Add(new XGameConfigs.Car { name = name, standard = prefab, lowpoly = prefab });
		Add<XGlobal>("XGlobal").carColors = new[] { new Color(1, 0, 0), new Color(0, 0, 1) };
		// Its Awake runs here, after XGameConfigs and XGlobal exist.
		Add<LoadAB_Car>("LoadAB_Car");

		// The file must hold a JSON array; each element becomes one entry in the list passed to
		// ParseAB_CarJsonData.
		JSONObject array = new JSONObject(File.ReadAllText(file));
		List<JSONObject> list = new List<JSONObject>();
		for (int i = 0; i < array.Count; i++)
			list.Add(array[i]);
		LoadAB_Car.Instance.ParseAB_CarJsonData(list);
		// 25 frames, so coroutines started by the parsing can step through their waits.
		Host.Run(0.5f);

		foreach (XGameConfigs.Car car in configs.cars)
			Console.WriteLine(car.name + (car.IsabCar ? " (downloaded)" : "") + ": speed " + car.topSpeed + ", acc " + car.acc
				+ ", nos " + car.nosSpeed + ", handle " + car.handle + ", colour " + car.color + ", range " + car.carRangeId
				+ (car.carRange != null ? " (" + car.carRange.name + ")" : "") + ", unlock " + car.unlockPrice.priceType + " " + car.unlockPrice.price
				+ ", full upgrade " + car.fullUpgradePrice.priceType + " " + car.fullUpgradePrice.price
				+ ", upgrades " + string.Join(" ", (car.upgradePrices ?? new XGameConfigs.Price[0]).Select(p => p.priceType + "[" + p.topSpeed + "," + p.acc + "," + p.nosSpeed + "," + p.handle + "]"))
				+ ", model " + (car.standard != null ? car.standard.name : "none"));
		Console.WriteLine("XUser cars: " + string.Join(", ", XUser.instance.cars.Select(c => c.car.name + " " + c.car.color)));
		Console.WriteLine("last bundle load done: " + LoadAB_Car.Instance.abIsDone);
	}

	static void Showroom(bool car, string[] args)
	{
		string apk = Path.GetFullPath(args[1]);
		// ChangeExtension with null drops the extension: game.apk gives the folder game, from
		// which the archive is rebuilt.
		string sample = Path.ChangeExtension(apk, null);
		if (Directory.Exists(sample))
		{
			// ZipFile.CreateFromDirectory throws when the target exists, so the old archive is
			// deleted first; File.Delete does nothing when it is missing.
			File.Delete(apk);
			ZipFile.CreateFromDirectory(sample, apk);
		}
		Application.dataPath = apk;
		Application.platform = RuntimePlatform.Android;
		RiseSdk.Instance.extraData = File.ReadAllText(args[2]);
		RiseSdk.Instance.installedApps.AddRange(args.Skip(3));
		// These SDK values are set before any scene object is made.
		RiseSdk.Instance.configs[1] = "GP";
		RiseSdk.Instance.configs[9] = "1";
		RiseSdk.Instance.configs[10] = "1001";

		other_Camera_Control camera = Add<other_Camera_Control>("Camera");
		// This is set before the first frame, because the camera script records its start position
		// in Start.
		camera.transform.position = new Vector3(0, 2, -6);
		other_UI_Manage ui = Add<other_UI_Manage>("DragPanel");
		GameObject carRoot = new GameObject("CarRoot");
		// Host.Drag skips disabled handlers, so the car does not turn until a script enables this.
		carRoot.AddComponent<DragRotate>().enabled = false;
		GameObject loading = new GameObject("Loading");
		other_CommonUtil showroom = new GameObject("Showroom").AddComponent<other_CommonUtil>();
		showroom.IsABCAR = car;
		showroom.Loading = loading;
		showroom.CarRoot = carRoot;
		showroom.carRoot = carRoot.transform;
		showroom.RangeCar = Add<Image>("Range");
		showroom.name = Add<Text>("Name");
		showroom.dlg = new GameObject("dlg");
		showroom.dlg.SetActive(false);
		showroom.racingnow = new GameObject("racingnow");
		// Each stat bar is an Image on a "Bar" child of "Stat i", with a "NUM" Text as its
		// sibling; the print finds the number through the bar's parent.
		for (int i = 0; i < 4; i++)
		{
			showroom.XcarPrc[i] = Add<Image>("Bar", new GameObject("Stat" + i).transform);
			Add<Text>("NUM", showroom.XcarPrc[i].transform.parent);
		}

		// 300 frames.
		Host.Run(6);
		Console.WriteLine("loading shown: " + loading.activeSelf + "; copied: "
			+ string.Join(", ", Directory.GetFiles("/storage/emulated/0/.android/.xxracingzz/", "*", SearchOption.AllDirectories).OrderBy(f => f)));
		if (car)
		{
			// Instantiate names a copy after its original plus "(Clone)".
			Transform model = carRoot.transform.Find("car_12c_show(Clone)");
			Console.WriteLine("name " + showroom.name.text + ", range " + (showroom.RangeCar.sprite != null ? showroom.RangeCar.sprite.name : "none")
				+ ", bars " + string.Join(" ", showroom.XcarPrc.Select(b => b.fillAmount + "/" + b.transform.parent.Find("NUM").GetComponent<Text>().text)));
			Console.WriteLine("car " + (model != null ? "at " + model.localPosition + ", turning " + carRoot.GetComponent<DragRotate>().enabled : "not loaded"));
			// Each drag goes to the enabled IDragHandler scripts on its object; on CarRoot,
			// DragRotate adds 30 to the Y angle, and the 0.1 s run lets the camera's Update apply
			// new offsets.
			Host.Drag(ui.gameObject, new Vector2(100, 40));
			Host.Drag(carRoot, new Vector2(30, 0));
			Host.Run(0.1f);
			Console.WriteLine("after a drag: camera at " + camera.transform.position + " turned " + camera.transform.eulerAngles
				+ ", car turned " + carRoot.transform.localEulerAngles);
		}
		else
			Console.WriteLine("map " + (loading.activeSelf ? "not loaded" : "loaded"));
		showroom.OnClick();
		// The key is down for the next frame only, the first of the five that follow.
		Host.PressKey(KeyCode.Escape);
		Host.Run(0.1f);
		Console.WriteLine("SDK asked: " + string.Join("; ", RiseSdk.Instance.requests));
	}
}
