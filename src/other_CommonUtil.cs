/*
 * Runs a cross-promotion showroom driven by JSON extra data from RiseSdk, which comes by event or,
 * after five seconds, from GetExtraData. initdata parses it once into the bundle name, the target
 * package name and, in IsABCAR mode, car stats. It then sets Orgpath and DestinationPathinSdcard
 * and starts StartOther. StartOther copies asset bundle files from the APK's assets to a hidden
 * folder on external storage unless they are already there, launches the target package if it is
 * installed, and loads a car or scene bundle. OnClick sends users who lack the package to a store
 * link with a referrer.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;

//广告接入的 接入类
public class other_CommonUtil : MonoBehaviour {

	public GameObject dlg;
	public GameObject racingnow;
	public bool IsABCAR;
	public GameObject Loading;
	public GameObject CarRoot;
	public Image RangeCar;
	public Text name;


	private bool ReadNewJsoned;
	public Transform carRoot;
	List<string> filePath = new List<string>();
	/// <summary>
	/// Bundle name used in every path; initdata replaces it only with a value that IsPathSegment
	/// accepts.
	/// </summary>
	private string AbpkgName = "car_12c_show";
	private string pkgName = "com.speed.car.drift.racing12";
	private string destinationDir = "/storage/emulated/0/.android/";
	/// <summary>
	/// Both paths stay empty until initdata fills them, so StartOther must only run after initdata.
	/// </summary>
	private string Orgpath = string.Empty;
	private string DestinationPathinSdcard = string.Empty; 

	void Awake()
	{
		RiseSdk.Instance.Init();
		// Server extra data comes in through this event. It takes priority over the local fallback
		// read in Start when it comes within the fallback's five seconds.
		RiseSdkListener.OnReceiveServerExtra += ReadRawJsonData;
	}
	
	//切换车辆颜色
	public void OnClickColor(Image item)
	{
		// Only the AB car instantiated by loadGetNew has this body; Unity names the clone
		// AbpkgName followed by (Clone).
		if (!IsABCAR)
			return;
		Transform BodyNor=CarRoot.transform.Find(AbpkgName+"(Clone)/Meshes/Body");
		if(BodyNor!=null)
			BodyNor.GetComponent<MeshRenderer>().material.color=item.color;
	}
	
	//显示——对话框
	public void OnDlg() 
	{
		// Hides racingnow first when it is present, then shows the dialog; without dlg nothing
		// happens.
		if (dlg != null) 
		{
			if(racingnow!=null)
				racingnow.SetActive (false);
			dlg.SetActive (true);
		}
	}
	

	public void OnClick(){
		if (!RiseSdk.Instance.HasApp(pkgName))
		{

			string GpChannel=RiseSdk.Instance.GetConfig(1);
			string GpGameUserId=RiseSdk.Instance.GetConfig(10);

			//跳转到google play的提交的参数方法： 动作名字:&referrer={get参数（get包名）}{这里可以继续拼接参数}
			string referrer=pkgName+"&referrer=utm_source%3DFrom_"+GpChannel+"_"+GpGameUserId;

			// Example with channel gp and user 42:
			// com.speed.car.drift.racing12&referrer=utm_source%3DFrom_gp_42, where %3D is an
			// encoded equals sign.
			RiseSdk.Instance.GetApp(referrer);
		}

	}



	// Use this for initialization
	IEnumerator Start () {

		// Start runs as a coroutine, so this delay does not block frames; ReadNewJsoned is checked
		// only afterwards.
		yield return new WaitForSeconds(5);
		if(!ReadNewJsoned)
			ReadRawJsonData(RiseSdk.Instance.GetExtraData ());
	}
	
	IEnumerator StartOther(){

		if(!IsABCAR)
		{
			// Skips all four copies when the race scene bundle already exists on storage.
			if(!IsResLoaded())
			{
				CreateAllDir ();
				loadUrlName ();
				// Copies the files one at a time, waiting for each download to finish; a failed
				// read writes nothing for that file.
				for(int i=0;i<Tosdcardfilename.Count;i++)
				{
					yield return StartCoroutine(loadasset(Orgpath+Tosdcardfilename[i],DestinationPathinSdcard,Tosdcardfilename[i]));
				}
			}
			// The target package is launched if installed, yet the local bundle still loads before
			// the quit check below.
			if(RiseSdk.Instance.HasApp(pkgName))
				RiseSdk.Instance.LaunchApp (pkgName);

			yield return StartCoroutine ("loadGetNewScene");
		}
		else{
			if(!IsABCarResLoaded())
			{
				// AB mode copies a single file named AbpkgName into the .xxracingzz folder.
				yield return StartCoroutine(loadasset(Orgpath,DestinationPathinSdcard,AbpkgName));
			}
			
			if(RiseSdk.Instance.HasApp(pkgName))
				RiseSdk.Instance.LaunchApp (pkgName);

			yield return StartCoroutine ("loadGetNew");

		
		}

		// Once loading is done, this app exits whenever the target package is installed.
		if(RiseSdk.Instance.HasApp(pkgName))
			Application.Quit ();


		yield return null;
	
	}

	private void ReadRawJsonData(string json){
		// Set before initdata so the Start fallback will not parse the data a second time. Data that
		// comes after the fallback has run is ignored, so the showroom starts once.
		if(ReadNewJsoned)
			return;
		ReadNewJsoned = true;
		initdata (json);
	}
	void initdata(string json){
		JSONObject jsonObj =new JSONObject(json);
	
		// Example: AbName car_12c_show passes IsPathSegment; a value such as ../x is rejected and
		// the current name stays.
		string abName=jsonObj.GetField("AbName").str;
		if(IsPathSegment(abName))
			AbpkgName=abName;
		pkgName=jsonObj.GetField("MainPkgName").str;

		if(IsABCAR)
		{
			// CarRange is appended to the Resources path, so A gives
			// RaceFieldTextures/CarRank/RangeA.
			string rangeSpriteName="RaceFieldTextures/CarRank/Range"+jsonObj.GetField("CarRange").str;
			RangeCar.sprite=Instantiate(Resources.Load(rangeSpriteName,typeof(Sprite))) as Sprite;
			name.text=jsonObj.GetField("name").str;
			SetCarX(jsonObj.GetField("topSpeed").f,jsonObj.GetField("acc").f,
			        jsonObj.GetField("nosSpeed").f,jsonObj.GetField("handle").f);
		}
		
		
		
		if(!IsABCAR)
		{
			// Non-AB mode reads the AssetBundles/Android folder inside the APK's assets through a
			// jar:file URL and mirrors that layout under .xxracingzz.
			Orgpath="jar:file://" + Application.dataPath + "!/assets/" + AbpkgName + "/AssetBundles/Android/";
			DestinationPathinSdcard = "/storage/emulated/0/.android/.xxracingzz/"+AbpkgName + "/AssetBundles/Android/";		}
		else{
			Orgpath="jar:file://" + Application.dataPath + "!/assets/" + AbpkgName;
			DestinationPathinSdcard = "/storage/emulated/0/.android/.xxracingzz/";
			
		}
		
		
		// Runs once, because ReadRawJsonData lets initdata run only once.
		StartCoroutine ("StartOther");
	}


	/// <summary>
	/// Rejects names that contain invalid file name characters or either directory separator, and
	/// rejects . and .., so an accepted name stays one folder or file name.
	/// </summary>
	private static bool IsPathSegment(string value)
	{
		return value == null
			|| (value.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
				&& value.IndexOf(Path.DirectorySeparatorChar) < 0
				&& value.IndexOf(Path.AltDirectorySeparatorChar) < 0
				&& value != "."
				&& value != "..");
	}

	IEnumerator loadasset(string url,string destinationpath,string filename)
	{
		// Reads the whole file into memory; on error nothing is written and the coroutine still
		// ends normally.
		WWW w  = new WWW (url);
		yield return w;
		if (w.isDone && w.error == null) {
			byte[] model = w.bytes;
			CreateModelFile(destinationpath,filename,model,model.Length);
		}
	}
	
	private void CreateModelFile(string path,string name,byte[] info,int length)
	{
		Stream sw;
		// An existing file is deleted before it is created, so no old content remains after the
		// copy.
		FileInfo fileInfo  = new FileInfo( path+"//"+name);
		if(fileInfo.Exists)
		{
			fileInfo.Delete ();
		}
		sw = fileInfo.Create();
		sw.Write(info,0,length);
		sw.Close();
		sw.Dispose();
	}

	//先创建所有的路径

	private void CreateAllDir()
	{
		// Creates each level from the storage root down to AssetBundles/Android, skipping any that
		// already exist.
		CreateDir (destinationDir);
		CreateDir (destinationDir + ".xxracingzz/");
		CreateDir (destinationDir + ".xxracingzz/"+AbpkgName + "/");
		CreateDir (destinationDir + ".xxracingzz/"+AbpkgName + "/AssetBundles/");
		CreateDir (destinationDir + ".xxracingzz/"+AbpkgName + "/AssetBundles/Android/");


	}
	
	private void CreateDir(string Dir)
	{
		if (!Directory.Exists (Dir)) 
		{
			Directory.CreateDirectory(Dir);
		}
		
	}

	/// <summary>
	/// Filled by loadUrlName; each call appends another set of four names.
	/// </summary>
	List<string> Tosdcardfilename=new List<string>();
	private void loadUrlName()
	{
		Tosdcardfilename.Add ("Android");
		Tosdcardfilename.Add ("Android.manifest");
		// Example: with AbpkgName car_12c_show this gives car_12c_showrace_scenes_ followed by
		// config value 9.
		Tosdcardfilename.Add (AbpkgName.ToLower()+"race_scenes_" + RiseSdk.Instance.GetConfig (9));
		Tosdcardfilename.Add (AbpkgName.ToLower()+"race_scenes_" + RiseSdk.Instance.GetConfig (9) + ".manifest");
	}




	private  bool IsResLoaded()
	{
		return File.Exists (DestinationPathinSdcard + AbpkgName.ToLower()+"race_scenes_" + RiseSdk.Instance.GetConfig (9));
	}

	private  bool IsABCarResLoaded()
	{
		//判断读取的路径是否存在，不存在则创建
		CreateDir (destinationDir);
		CreateDir (destinationDir + ".xxracingzz/");
		
		return File.Exists (DestinationPathinSdcard + AbpkgName);
	}
	
	//加载实体车模型
	public IEnumerator loadGetNew(){
		string path="jar:file://" + Application.dataPath + "!/assets/" + AbpkgName.ToLower ();
		// Version 0 is passed; the bundle file name is lowercase while the asset inside keeps
		// AbpkgName's case.
		WWW cubewww = WWW.LoadFromCacheOrDownload(path,0);
		yield return cubewww;
		
		if (cubewww.error != null)
		{
			Debug.LogError("Load Bundle Faile "+path+" Error Is "+cubewww.error);
			yield break;
		}
		
		GameObject abcar=Instantiate(cubewww.assetBundle.LoadAsset(AbpkgName) as GameObject);
		abcar.transform.parent=carRoot;
		
		// Unload(false) frees the bundle but keeps the instantiated car.
		cubewww.assetBundle.Unload(false);
		Loading.SetActive(false);
		
		// The car starts offset at (-1.5, 0, 9) and turned 208 degrees; the GoTweenConfig below
		// targets local position zero.
		abcar.transform.localPosition=new Vector3(-1.5f,0,9);
		abcar.transform.localEulerAngles =new Vector3 (0, 208, 0);
		// The projector stays off until the completion handler turns it back on along with
		// DragRotate on CarRoot.
		abcar.GetComponentInChildren<Projector>().enabled=false;
		
		Go.to (abcar.transform, 0.5f, new GoTweenConfig ()

		       .localPosition (new Vector3 (0, 0, 0))).setOnCompleteHandler (c => {
			CarRoot.GetComponent<DragRotate> ().enabled = true;
			abcar.GetComponentInChildren<Projector>().enabled=true;
		});
	}


	// Update is called once per frame
	void Update () {
		// On Android the Escape key is the back button; RiseSdk handles the exit.
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
			RiseSdk.Instance.OnExit();
	}

	//设置车辆属性的进度条值
	private void SetCarX(float topSpeed,float acc,float nosSpeed,float handle){
		//computer Xcar
		XcarPrc[0].fillAmount=topSpeed/500;
		XcarPrc[0].transform.parent.Find ("NUM").GetComponent<Text> ().text = topSpeed.ToString ();
		
		XcarPrc[1].fillAmount=acc/2;
		XcarPrc[1].transform.parent.Find ("NUM").GetComponent<Text> ().text = acc.ToString ();
		XcarPrc[2].fillAmount=nosSpeed/50;
		XcarPrc[2].transform.parent.Find ("NUM").GetComponent<Text> ().text = nosSpeed.ToString ();
		
		XcarPrc [3].fillAmount = handle / 35;
		XcarPrc [3].transform.parent.Find ("NUM").GetComponent<Text> ().text = handle.ToString ();

	}
	
	//加载地图场景
	public IEnumerator loadGetNewScene(){	
		// Example: car_12c_show gives bundle file car_12c_showse, and the asset inside is named
		// AbpkgName plus se in its original case.
		string abName=AbpkgName.ToLower()+"se";
		string path="jar:file://" + Application.dataPath + "!/assets/" + abName;
		WWW cubewww = WWW.LoadFromCacheOrDownload(path,0);
		yield return cubewww;

		if (cubewww.error != null)
		{
			Debug.LogError("Load Bundle Faile "+path+" Error Is "+cubewww.error);
			yield break;
		}


		GameObject abScene=Instantiate(cubewww.assetBundle.LoadAsset(AbpkgName+"se") as GameObject);

		cubewww.assetBundle.Unload(false);
	    Loading.SetActive(false);
		yield return null;	
	}

    /// <summary>
    /// Bars in order: top speed, acceleration, nitrous, handling; each needs a sibling named NUM
    /// under its parent.
    /// </summary>
    public Image[] XcarPrc = new Image[4];
	
}
