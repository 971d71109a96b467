/*
 * Checks how LoadAB_Car turns server car entries into XGameConfigs cars, and how loadGetNew loads
 * a car's bundle from Storage. The constructor starts each test with three cars (Falcon, Viper,
 * Storm) sharing one base model, two colours in XGlobal and a LoadAB_Car component. Each test
 * writes any bundle files it needs under Storage, parses or starts a load, then runs the host a
 * tenth of a second so pending loads finish before the asserts. The class is also a MsgMediator,
 * so it can count load messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CarsTests : Scene, MsgMediator
{
	readonly XGameConfigs configs;
	readonly GameObject baseModel = new GameObject("base_car");
	readonly Color[] colors = { new Color(1, 0, 0), new Color(0, 0, 1) };
	/// <summary>
	/// Counts LoadABcarSuccess messages only. The load tests register for them and expect 1 on
	/// success and 0 when the bundle file is missing.
	/// </summary>
	int loadedMessages;

	public CarsTests()
	{
		configs = Add<XGameConfigs>("XGameConfigs");
		// Every starting car shares baseModel for both models, so Assert.Same against it shows
		// that a car's bundle was not loaded.
		foreach (string name in new[] { "Falcon", "Viper", "Storm" })
			configs.cars.Add(new XGameConfigs.Car { name = name, standard = baseModel, lowpoly = baseModel });
		Add<XGlobal>("XGlobal").carColors = colors;
		Add<LoadAB_Car>("LoadAB_Car");
		// The base Scene deletes Storage, so it is made again here before tests write bundle files
		// into it.
		Directory.CreateDirectory(Storage);
	}

	void MsgMediator.handleMsg(MsgFacade.MsgType msgId, object body, Action action)
	{
		if (msgId == MsgFacade.MsgType.LoadABcarSuccess)
			loadedMessages++;
	}

	/// <summary>
	/// Builds one server entry with fixed stats and prices; only the insert position, name, range,
	/// unlock price type, bundle name and picture URL vary. The raw price numbers are not the
	/// values the first test expects, so those asserts fix what the parser must make of them.
	/// </summary>
	static string Car(int insertIndex, string name, string range, string priceType, string abpkgName, string picture)
	{
		return "{\"InsertIndex\":" + insertIndex + ",\"name\":\"" + name + "\",\"hotNum\":3,\"topSpeed\":330,\"acc\":1.5,\"nosSpeed\":40,"
			+ "\"handle\":28,\"color\":1,\"carRangeID\":\"" + range + "\",\"unlockPriceType\":\"" + priceType + "\",\"unlockprice\":928896,"
			+ "\"upgradePrices\":[[\"Gold\",928756,928766,928776,928786],[\"Money\",1,2,3,4]],\"fullUpgradePriceType\":\"Money\","
			+ "\"fullUpgradePrice\":928845,\"standardcarassetname\":\"" + abpkgName + "_std\",\"lowpolycarassetname\":\"" + abpkgName + "_low\","
			+ "\"otherpkgName\":\"pkg\",\"abpkgName\":\"" + abpkgName + "\",\"CarModelmg\":\"" + picture + "\"}";
	}

	/// <summary>
	/// Wraps the entries in a JSON array and hands them to the parser as a list of elements, the
	/// form ParseAB_CarJsonData takes.
	/// </summary>
	static void Parse(params string[] cars)
	{
		JSONObject array = new JSONObject("[" + string.Join(",", cars) + "]");
		List<JSONObject> list = new List<JSONObject>();
		for (int i = 0; i < array.Count; i++)
			list.Add(array[i]);
		LoadAB_Car.Instance.ParseAB_CarJsonData(list);
	}

	/// <summary>
	/// The asserts show this file yields an object named abpkgName_std with a MeshRenderer at
	/// Meshes/Body, and one named abpkgName_low.
	/// </summary>
	static void WriteBundle(string abpkgName)
	{
		File.WriteAllText(Storage + abpkgName, abpkgName + "_std\n" + abpkgName + "_std/Meshes/Body MeshRenderer\n" + abpkgName + "_low\n");
	}

	[Fact]
	public void ParsedCarsAreInsertedWithTheirStatsPricesAndModelsAndXUserIsRebuilt()
	{
		string picture = Path.Combine(Application.persistentDataPath, "car.png");
		File.WriteAllBytes(picture, new byte[] { 1, 2, 3 });
		WriteBundle("viper_ab");
		// A stored colour index of 1 for car 0 is expected to give Falcon colours[1] once XUser is
		// rebuilt.
		PlayerPrefs.SetInt("car0_COLOR", 1);
		// Inserting 12C at 1 gives Falcon, 12C, Viper, Storm. The second Viper then goes in at 3,
		// after the first, and its duplicate name is expected to become Viper2. The picture URL
		// decodes from JSON to file:\/\/ plus the path, and the parser is expected to drop the
		// backslashes. Only viper_ab has a bundle file.
		Parse(Car(1, "12C", "S", "Diamond", "c12_ab", "file:\\\\/\\\\/" + picture), Car(3, "Viper", "B", "Gold", "viper_ab", "file:///none.png"));
		Host.Run(0.1f);

		Assert.Equal(new[] { "Falcon", "12C", "Viper", "Viper2", "Storm" }, configs.cars.Select(c => c.name));
		XGameConfigs.Car car = configs.cars[1];
		Assert.True(car.IsabCar);
		Assert.Equal(new object[] { 3, 330f, 1.5f, 40f, 28f, colors[1], XGameConfigs.CarRange.S, "RangeS(Clone)" },
			new object[] { car.HotNum, car.topSpeed, car.acc, car.nosSpeed, car.handle, car.color, car.carRangeId, car.carRange.name });
		Assert.Equal(XGameConfigs.PriceType.Diamond, car.unlockPrice.priceType);
		Assert.Equal(150f, car.unlockPrice.price);
		Assert.Equal(XGameConfigs.PriceType.Money, car.fullUpgradePrice.priceType);
		Assert.Equal(99f, car.fullUpgradePrice.price);
		Assert.Equal(2, car.upgradePrices.Length);
		// The first upgrade row, the Gold one, is expected to give these topSpeed, acc, nosSpeed
		// and handle steps.
		Assert.Equal(new[] { 10f, 20f, 30f, 40f }, new[] { car.upgradePrices[0].topSpeed, car.upgradePrices[0].acc, car.upgradePrices[0].nosSpeed, car.upgradePrices[0].handle });
		Assert.Equal(XGameConfigs.PriceType.Money, car.upgradePrices[1].priceType);
		Assert.Equal(new[] { "c12_ab_std", "c12_ab_low", "pkg", "c12_ab" }, new[] { car.standardcarassetname, car.lowpolycarassetname, car.otherpkgName, car.abpkgName });
		Assert.Equal("file://" + picture, car.CarModelmg);
		// The local picture is expected to be copied unchanged into ImageCache under
		// persistentDataPath.
		Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "ImageCache", "car.png")));
		// c12_ab has no bundle file, so 12C keeps the base model.
		Assert.Same(baseModel, car.standard);
		Assert.Equal("viper_ab_std", configs.cars[3].standard.name);
		Assert.Equal("viper_ab_low", configs.cars[3].lowpoly.name);

		// XUser is expected to hold one entry per configured car, in the same order, after the
		// parse.
		Assert.Equal(configs.cars, XUser.instance.cars.Select(c => c.car));
		Assert.Equal(colors[1], XUser.instance.cars[0].car.color);
		Assert.Equal(colors[1], XUser.instance.cars[3].car.color);
	}

	[Fact]
	public void APendingLoadKeepsItsCarWhenALaterEntryIsInsertedBeforeIt()
	{
		WriteBundle("bolt_ab");
		// Bolt's load is still pending when Dart is inserted at 0, which pushes Bolt from index 1
		// to 2. The loaded models must still reach Bolt, not the car that ends up at index 1.
		Parse(Car(1, "Bolt", "S", "Gold", "bolt_ab", ""), Car(0, "Dart", "S", "Gold", "dart_ab", ""));
		Host.Run(0.1f);
		Assert.Equal(new[] { "Dart", "Falcon", "Bolt", "Viper", "Storm" }, configs.cars.Select(c => c.name));
		Assert.Equal("bolt_ab_std", configs.cars[2].standard.name);
		Assert.Same(baseModel, configs.cars[1].standard);
	}

	[Fact]
	public void UnknownRangesAndPriceTypesFallBackToNoneAndOther()
	{
		// D is no known range, and lowercase gold is no known price type even though Gold works,
		// so the price type match is case-sensitive. No host run is needed because the parse
		// itself sets these fields.
		Parse(Car(0, "Bolt", "D", "gold", "bolt_ab", ""));
		XGameConfigs.Car car = configs.cars[0];
		Assert.Equal(XGameConfigs.CarRange.None, car.carRangeId);
		Assert.Equal("Range(Clone)", car.carRange.name);
		Assert.Equal(XGameConfigs.PriceType.Other, car.unlockPrice.priceType);
	}

	[Fact]
	public void LoadGetNewLoadsTheStoredBundleTellsTheMediatorsAndRecordsTheCar()
	{
		MsgFacade.registerMediator(MsgFacade.MsgType.LoadABcarSuccess, this);
		// Points Storm at a bundle that exists, so loadGetNew(2) has a file to load.
		configs.cars[2].abpkgName = "storm_ab";
		configs.cars[2].standardcarassetname = "storm_ab_std";
		configs.cars[2].lowpolycarassetname = "storm_ab_low";
		WriteBundle("storm_ab");
		LoadAB_Car.Instance.StartCoroutine(LoadAB_Car.Instance.loadGetNew(2));
		Host.Run(0.1f);

		Assert.Equal("storm_ab_std", configs.cars[2].standard.name);
		Assert.NotNull(configs.cars[2].standard.transform.Find("Meshes/Body").GetComponent<MeshRenderer>());
		Assert.Equal("storm_ab_low", configs.cars[2].lowpoly.name);
		Assert.Equal(1, loadedMessages);
		Assert.True(LocalDB.GetAB_car("Storm"));
		Assert.True(LoadAB_Car.Instance.abIsDone);
	}

	[Fact]
	public void LoadGetNewWithoutTheFileKeepsTheModelsAndIsNotDone()
	{
		MsgFacade.registerMediator(MsgFacade.MsgType.LoadABcarSuccess, this);
		configs.cars[2].abpkgName = "missing_ab";
		// abIsDone is set first, so the assert below shows that a failed load clears it.
		LoadAB_Car.Instance.abIsDone = true;
		LoadAB_Car.Instance.StartCoroutine(LoadAB_Car.Instance.loadGetNew(2));
		Host.Run(0.1f);

		Assert.Same(baseModel, configs.cars[2].standard);
		Assert.Equal(0, loadedMessages);
		Assert.False(LocalDB.GetAB_car("Storm"));
		Assert.False(LoadAB_Car.Instance.abIsDone);
	}
}
