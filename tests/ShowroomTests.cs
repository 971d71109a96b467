/*
 * Tests the phone showroom, other_CommonUtil, against a packaged APK built as a zip under
 * persistentDataPath. The zip holds a car bundle, a cityse bundle and four scene files under
 * assets/City/AssetBundles/Android. The constructor points Application.dataPath at that zip, gives
 * RiseSdk three config values, and wires the showroom's loading screen, car root, range image,
 * name text, dialog and four stat bars. Most tests let the showroom start, deliver server extra
 * data through RiseSdkListener and run the host. They then check what was copied to Storage, what
 * was shown and which requests the SDK noted.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShowroomTests : Scene
{
	/// <summary>
	/// The game's package: it is checked against installed apps and sent in LaunchApp and GetApp
	/// requests.
	/// </summary>
	const string Main = "com.speed.car.drift.racing12";
	/// <summary>
	/// Car data: the bundle to show, the game's package, the range, the name and the four stats
	/// shown on the bars.
	/// </summary>
	const string CarExtra = "{\"AbName\":\"car_12c_show\",\"MainPkgName\":\"" + Main + "\",\"CarRange\":\"S\",\"name\":\"12C\","
		+ "\"topSpeed\":250,\"acc\":1,\"nosSpeed\":40,\"handle\":7}";
	/// <summary>
	/// Scene data: AbName City selects the four scene files instead of a car bundle.
	/// </summary>
	const string SceneExtra = "{\"AbName\":\"City\",\"MainPkgName\":\"" + Main + "\",\"CarRange\":\"A\",\"name\":\"\",\"topSpeed\":0,\"acc\":0,\"nosSpeed\":0,\"handle\":0}";
	static readonly string[] SceneFiles = { "Android", "Android.manifest", "cityrace_scenes_7", "cityrace_scenes_7.manifest" };

	readonly other_CommonUtil showroom;
	readonly GameObject carRoot = new GameObject("CarRoot");
	readonly other_Camera_Control cameraControl;
	readonly other_UI_Manage dragPanel;

	public ShowroomTests()
	{
		string apk = Path.Combine(Application.persistentDataPath, "showroom.apk");
		using (ZipArchive archive = ZipFile.Open(apk, ZipArchiveMode.Create))
		{
			// The bundle text gives a root object with a Body MeshRenderer and a Shadow Projector,
			// which the tests look up after loading.
			Entry(archive, "assets/car_12c_show", "car_12c_show\ncar_12c_show/Meshes/Body MeshRenderer\ncar_12c_show/Shadow Projector\n");
			Entry(archive, "assets/cityse", "Cityse\nCityse/Road MeshRenderer\n");
			foreach (string file in SceneFiles)
				Entry(archive, "assets/City/AssetBundles/Android/" + file, file);
		}
		Application.dataPath = apk;
		RiseSdk.Instance.configs[1] = "GP";
		RiseSdk.Instance.configs[9] = "7";
		RiseSdk.Instance.configs[10] = "42";

		cameraControl = Add<other_Camera_Control>("Camera");
		cameraControl.transform.position = new Vector3(0, 2, -6);
		dragPanel = Add<other_UI_Manage>("DragPanel");
		// DragRotate starts off; the tests expect the showroom to turn it on only after the car
		// has slid into place.
		carRoot.AddComponent<DragRotate>().enabled = false;
		showroom = new GameObject("Showroom").AddComponent<other_CommonUtil>();
		showroom.Loading = new GameObject("Loading");
		showroom.CarRoot = carRoot;
		showroom.carRoot = carRoot.transform;
		showroom.RangeCar = Add<Image>("Range");
		showroom.name = Add<Text>("Name");
		showroom.dlg = new GameObject("dlg");
		showroom.dlg.SetActive(false);
		showroom.racingnow = new GameObject("racingnow");
		// Each stat bar sits under its own Stat object next to a NUM text, the layout the stats
		// test reaches through the bar's parent.
		for (int i = 0; i < 4; i++)
		{
			showroom.XcarPrc[i] = Add<Image>("Bar", new GameObject("Stat" + i).transform);
			Add<Text>("NUM", showroom.XcarPrc[i].transform.parent);
		}
	}

	static void Entry(ZipArchive archive, string name, string text)
	{
		using (StreamWriter writer = new StreamWriter(archive.CreateEntry(name).Open()))
			writer.Write(text);
	}

	/// <summary>
	/// The loaded car clone under the car root, or null before it is loaded.
	/// </summary>
	Transform Car { get { return carRoot.transform.Find("car_12c_show(Clone)"); } }

	/// <summary>
	/// Lets the showroom start for a tenth of a second before the car data arrives.
	/// </summary>
	void OpenCarShowroom()
	{
		showroom.IsABCAR = true;
		Host.Run(0.1f);
		RiseSdkListener.ReceiveServerExtra(CarExtra);
	}

	[Fact]
	public void CarShowroomShowsTheStatsCopiesLoadsAndSlidesTheCarInBeforeItCanTurn()
	{
		OpenCarShowroom();
		Assert.Equal("12C", showroom.name.text);
		Assert.Equal("RangeS(Clone)", showroom.RangeCar.sprite.name);
		// The bars are expected to fill 0.5, 0.5, 0.8 and 0.2 for topSpeed 250, acc 1, nosSpeed 40
		// and handle 7, while the NUM texts show the raw numbers.
		Assert.Equal(new[] { 0.5f, 0.5f, 0.8f, 0.2f }, showroom.XcarPrc.Select(b => b.fillAmount));
		Assert.Equal(new[] { "250", "1", "40", "7" }, showroom.XcarPrc.Select(b => b.transform.parent.Find("NUM").GetComponent<Text>().text));
		// Within 0.04 s the bundle is copied to Storage, loading is hidden, and the car appears at
		// x -1.5, turned to 208 degrees, with its shadow projector off.
		Host.Run(0.04f);
		Assert.StartsWith("car_12c_show\n", File.ReadAllText(Storage + "car_12c_show"));
		Assert.False(showroom.Loading.activeSelf);
		Assert.Equal(-1.5f, Car.localPosition.x);
		Assert.Equal(208f, Car.localEulerAngles.y);
		Assert.False(Car.GetComponentInChildren<Projector>().enabled);
		// The car slides to the origin between 0.44 and 0.64 s after the data arrives; dragging
		// and the shadow come on only then.
		Host.Run(0.4f);
		Assert.False(carRoot.GetComponent<DragRotate>().enabled);
		Host.Run(0.2f);
		Assert.Equal(new Vector3(0, 0, 0), Car.localPosition);
		Assert.True(carRoot.GetComponent<DragRotate>().enabled);
		Assert.True(Car.GetComponentInChildren<Projector>().enabled);
	}

	[Theory, InlineData(false), InlineData(true)]
	public void ExtraDataIsReadFromTheSdkAfterFiveSecondsOnlyWhenNoEventCame(bool eventCame)
	{
		showroom.IsABCAR = true;
		RiseSdk.Instance.extraData = CarExtra.Replace("12C", "Local");
		Host.Run(0.1f);
		if (eventCame)
			RiseSdkListener.ReceiveServerExtra(CarExtra);
		Host.Run(4.8f);
		Assert.Equal(eventCame ? "12C" : "", showroom.name.text);
		Host.Run(0.2f);
		Assert.Equal(eventCame ? "12C" : "Local", showroom.name.text);
	}

	[Fact]
	public void AnEventAfterTheFallbackHasRunDoesNotStartTheShowroomAgain()
	{
		showroom.IsABCAR = true;
		RiseSdk.Instance.extraData = CarExtra.Replace("12C", "Local");
		// The fallback has already run by 5.2 s, so the later event must not load the showroom
		// again and rename the car.
		Host.Run(5.2f);
		RiseSdkListener.ReceiveServerExtra(CarExtra);
		Host.Run(1);
		Assert.Equal("Local", showroom.name.text);
	}

	[Fact]
	public void AnAbNameThatIsNotAPlainFileNameKeepsTheNameThatWasThere()
	{
		showroom.IsABCAR = true;
		Host.Run(0.1f);
		// An AbName that climbs out of Storage is expected to be ignored. The car bundle still
		// loads under its usual name, and nothing is written at the climbing path.
		RiseSdkListener.ReceiveServerExtra(CarExtra.Replace("car_12c_show", "../car_12c_show"));
		Host.Run(1);
		Assert.NotNull(Car);
		Assert.False(File.Exists(Storage + "../car_12c_show"));
	}

	[Fact]
	public void SceneShowroomCopiesTheFourFilesAndLoadsTheMap()
	{
		// IsABCAR stays false here, so the data is read as a scene. The four files are copied
		// under Storage with the same relative path they have in the APK.
		Host.Run(0.1f);
		RiseSdkListener.ReceiveServerExtra(SceneExtra);
		Host.Run(0.2f);
		foreach (string file in SceneFiles)
			Assert.Equal(file, File.ReadAllText(Storage + "City/AssetBundles/Android/" + file));
		Assert.False(showroom.Loading.activeSelf);
	}

	[Theory, InlineData(true), InlineData(false)]
	public void FilesAlreadyInStorageAreNotCopiedAgain(bool car)
	{
		// A file already in Storage keeps its content, and loading is still hidden afterwards.
		string file = Storage + (car ? "car_12c_show" : "City/AssetBundles/Android/cityrace_scenes_7");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, "kept");
		showroom.IsABCAR = car;
		Host.Run(0.1f);
		RiseSdkListener.ReceiveServerExtra(car ? CarExtra : SceneExtra);
		Host.Run(0.2f);
		Assert.Equal("kept", File.ReadAllText(file));
		Assert.False(showroom.Loading.activeSelf);
	}

	[Fact]
	public void InstalledGameIsLaunchedAfterTheCopyAndTheShowroomQuitsOnceLoaded()
	{
		// With the game installed, the showroom is expected to ask the SDK to launch it right
		// after the copy, before the car loads.
		RiseSdk.Instance.installedApps.Add(Main);
		OpenCarShowroom();
		Host.Run(0.02f);
		Assert.True(File.Exists(Storage + "car_12c_show"));
		Assert.Contains("LaunchApp " + Main, RiseSdk.Instance.requests);
		Assert.Null(Car);
		Host.Run(1);
		Assert.NotNull(Car);
		// Time stays under 0.2 s after a one-second run, which shows the run ended once the car
		// loaded; DragRotate never came on.
		Assert.True(Time.time < 0.2f);
		Assert.False(carRoot.GetComponent<DragRotate>().enabled);
		showroom.OnClick();
		Assert.DoesNotContain(RiseSdk.Instance.requests, r => r.StartsWith("GetApp"));
	}

	[Fact]
	public void WithoutTheGameOnClickAsksTheStoreWithTheReferrerAndNothingQuits()
	{
		OpenCarShowroom();
		showroom.OnClick();
		Host.Run(1);
		// The referrer is built from configs 1 and 10 ("GP" and "42"). The SDK noted nothing
		// besides Init and this request, and DragRotate is on after a second, so nothing quit.
		Assert.Equal(new[] { "Init", "GetApp " + Main + "&referrer=utm_source%3DFrom_GP_42" }, RiseSdk.Instance.requests);
		Assert.True(carRoot.GetComponent<DragRotate>().enabled);
	}

	[Fact]
	public void OnClickColorRecoloursTheCarOnlyInTheCarShowroomAndOnDlgOpensTheDialog()
	{
		Image red = Add<Image>("Red");
		red.color = new Color(1, 0, 0);
		// Before the car showroom opens there is no car, and the call is expected to change
		// nothing and not fail.
		showroom.OnClickColor(red);
		OpenCarShowroom();
		Host.Run(0.1f);
		showroom.OnClickColor(red);
		Assert.Equal(red.color, Car.Find("Meshes/Body").GetComponent<MeshRenderer>().material.color);
		showroom.OnDlg();
		Assert.False(showroom.racingnow.activeSelf);
		Assert.True(showroom.dlg.activeSelf);
	}

	[Fact]
	public void EscapeCallsOnExitOnAndroidOnly()
	{
		// Escape on LinuxPlayer does nothing, and switching to Android does not call OnExit by
		// itself; one Escape on Android gives exactly one OnExit.
		Host.PressKey(KeyCode.Escape);
		Host.Run(0.1f);
		Application.platform = RuntimePlatform.Android;
		Host.Run(0.1f);
		Assert.DoesNotContain("OnExit", RiseSdk.Instance.requests);
		Host.PressKey(KeyCode.Escape);
		Host.Run(0.1f);
		Assert.Equal(1, RiseSdk.Instance.requests.Count(r => r == "OnExit"));
	}

	[Fact]
	public void DraggingMovesTheCameraWithinItsLimitsAndTurnsTheCarOnlyOnceItIsInPlace()
	{
		showroom.IsABCAR = true;
		Host.Run(0.1f);
		// Dragging the panel 100 along x and 40 along y turns the camera 15 degrees and raises it
		// by 6, from y 2 to 8, keeping z at -6.
		Host.Drag(dragPanel.gameObject, new Vector2(100, 40));
		Host.Run(0.1f);
		Assert.Equal(6f, cameraControl.cameraDiff.y, 4);
		Assert.Equal(15f, cameraControl.cameraRatationDiff.y, 4);
		Assert.Equal(8f, cameraControl.transform.position.y, 4);
		Assert.Equal(-6f, cameraControl.transform.position.z);
		Assert.Equal(15f, cameraControl.transform.eulerAngles.y, 4);
		// A far drag stops at the limits: a rise of 0 and a turn of 90.
		Host.Drag(dragPanel.gameObject, new Vector2(1000, -1000));
		Assert.Equal(new Vector3(0, 0, 0), cameraControl.cameraDiff);
		Assert.Equal(new Vector3(0, 90, 0), cameraControl.cameraRatationDiff);

		RiseSdkListener.ReceiveServerExtra(CarExtra);
		// Before the car is in place a drag does not turn the root; a second later the same drag
		// turns it by the full 30.
		Host.Drag(carRoot, new Vector2(30, 0));
		Assert.Equal(0f, carRoot.transform.localEulerAngles.y);
		Host.Run(1);
		Host.Drag(carRoot, new Vector2(30, 0));
		Assert.Equal(30f, carRoot.transform.localEulerAngles.y);
	}
}
