/*
 * Adds cars described by JSON to the shared XGameConfigs car list and loads their models from
 * asset bundles. ParseAB_CarJsonData builds one Car per entry, inserts it at the entry's
 * InsertIndex, fills stats, prices and asset names, starts a thumbnail download and lends it the
 * models of the list's first car. When LocalDB reports the car or its bundle file, loadGetNew
 * loads the bundle and swaps in the real models. Finally the user's car list is rebuilt from the
 * whole config list with any stored colors. abIsDone is cleared when a load starts and set when
 * one succeeds.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class AB_car_info
{
    public string other_pkgName = string.Empty;
    public string other_abPath = string.Empty;
}
public class LoadAB_Car : MonoBehaviour {
    public static LoadAB_Car Instance;
    public bool  abIsDone;

    void Awake() {
        // Keeps the first instance as Instance; later ones only log a warning and stay alive.
        if (Instance != null)
        {
            Debug.LogWarning("Already has XGameConfigs object.");
            return;
        }
        Instance = this;
    }

    public void ParseAB_CarJsonData(List<JSONObject> ab_car_DataArray)
    {
        List<JSONObject> upgradePricesArray = new List<JSONObject>();
        List<XGameConfigs.Car> car_list = new List<XGameConfigs.Car>();
        for (int i = 0; i < ab_car_DataArray.Count; i++)
        {
            // Car must be a reference type, since its fields are set through the list indexer; the
            // object inserted below is the same one filled in afterwards.
            car_list.Add(new XGameConfigs.Car());
            car_list[i].IsabCar = true;
            // Each insert shifts later cars, so InsertIndex counts against the list as grown by
            // earlier entries: with 5 cars, two entries both with InsertIndex 2 end up at 3 and 2.
            int index = (int)ab_car_DataArray[i]["InsertIndex"].n;
            upgradePricesArray.Add(ab_car_DataArray[i]["upgradePrices"]);
            bool hasSameCarName = false;
            for (int j = 0; j < XGameConfigs.instance.cars.Count; j++)
            {
                // A name clash appends the index of the first matching car, e.g. a new Falcon
                // matching cars[3] becomes Falcon3.
                if (XGameConfigs.instance.cars[j].name == ab_car_DataArray[i]["name"].str)
                {
                    car_list[i].name = ab_car_DataArray[i]["name"].str + j.ToString();
                    hasSameCarName = true;
                    break;
                }
            }
            if (!hasSameCarName)
            {
                car_list[i].name = ab_car_DataArray[i]["name"].str;
            }
            XGameConfigs.Car firstCar = XGameConfigs.instance.cars[0];
            XGameConfigs.instance.cars.Insert(index, car_list[i]);
            car_list[i].HotNum = (int)ab_car_DataArray[i]["hotNum"].n;
            car_list[i].topSpeed = ab_car_DataArray[i]["topSpeed"].n;
            car_list[i].acc = ab_car_DataArray[i]["acc"].n;
            car_list[i].nosSpeed = ab_car_DataArray[i]["nosSpeed"].n;
            car_list[i].handle = ab_car_DataArray[i]["handle"].n;
            // The color number in the JSON is an index into XGlobal.carColors.
            car_list[i].color = XGlobal.instance.carColors[(int)ab_car_DataArray[i]["color"].n];
			car_list [i].carRangeId = ab_toolCarRange (ab_car_DataArray [i] ["carRangeID"].str);
			car_list [i].carRange = getCarRangesprite (car_list [i].carRangeId);
            car_list[i].unlockPrice.priceType = ab_toolPriceType(ab_car_DataArray[i]["unlockPriceType"].str);
            car_list[i].unlockPrice.price = ab_car_DataArray[i]["unlockprice"].n;



            // One Price per row of upgradePrices; each row is read by position as price type,
            // topSpeed, acc, nosSpeed and handle.
            car_list[i].upgradePrices = new XGameConfigs.Price[upgradePricesArray[i].Count];
            for (int j = 0; j < upgradePricesArray[i].Count; j++)
            {
                car_list[i].upgradePrices[j].priceType = ab_toolPriceType(upgradePricesArray[i][j][0].str);
                car_list[i].upgradePrices[j].topSpeed = upgradePricesArray[i][j][1].n;
                car_list[i].upgradePrices[j].acc = upgradePricesArray[i][j][2].n;
                car_list[i].upgradePrices[j].nosSpeed = upgradePricesArray[i][j][3].n;
                car_list[i].upgradePrices[j].handle = upgradePricesArray[i][j][4].n;
            }
            car_list[i].fullUpgradePrice.priceType = ab_toolPriceType(ab_car_DataArray[i]["fullUpgradePriceType"].str);
            car_list[i].fullUpgradePrice.price = ab_car_DataArray[i]["fullUpgradePrice"].n;
			int  Temp1 = 0;
			int  Temp2 = 0 ;
			// The same constant is added to the unlock price, the full-upgrade price and all four
			// fields of every upgrade row.
			car_list[i].unlockPrice.price+=-928746f;
			car_list[i].fullUpgradePrice.price+=-928746f;
			Temp2 = car_list[i].upgradePrices.Length;
			for (Temp1 = 0; Temp1 < Temp2; Temp1++) {
				car_list [i].upgradePrices [Temp1].acc += -928746f;
				car_list [i].upgradePrices [Temp1].handle += -928746f;
				car_list [i].upgradePrices [Temp1].nosSpeed += -928746f;
				car_list [i].upgradePrices [Temp1].topSpeed += -928746f;
			}
			
            //car model init            
            car_list[i].standardcarassetname = ab_car_DataArray[i]["standardcarassetname"].str;
            car_list[i].lowpolycarassetname = ab_car_DataArray[i]["lowpolycarassetname"].str;
            car_list[i].otherpkgName = ab_car_DataArray[i]["otherpkgName"].str;
            car_list[i].abpkgName = ab_car_DataArray[i]["abpkgName"].str;
            // Backslashes are stripped from the image path before the 128 by 128 download starts.
            car_list[i].CarModelmg = ab_car_DataArray[i]["CarModelmg"].str.Replace("\\", string.Empty);


            AsyncImageDownload.Instance.downloadImage(car_list[i].CarModelmg, null, 128, 128);


            // Until its bundle loads, the car uses the models of the car that was cars[0] before the insert.
            car_list[i].standard = firstCar.standard;
            car_list[i].lowpoly = firstCar.lowpoly;

			if (LocalDB.GetAB_car (car_list [i].name) || LocalDB.IsAbfileAB_carExist (index)) {
                // StartCoroutine runs loadGetNew up to its first yield immediately, so the car at
                // index is fixed before later entries shift the list.
                StartCoroutine(loadGetNew(index));
            }
        }      
        // Replaces the user's list (initial capacity 15) with one entry per config car, in list
        // order, after all inserts.
        XUser.instance.cars = new List<XUser.CarData>(15);

        XGameConfigs.Car car = null;
        for (int i = XGameConfigs.instance.cars.Count, cnt = 0; cnt < i; cnt++)
        {
            car = XGameConfigs.instance.cars[cnt];

            // Stored color states are looked up by list position, so they follow positions after
            // the inserts; -1 means none is stored and the configured color stays.
            int colorInLocalIdx = LocalDB.getCarCurSTATE(cnt, LocalDB.UpStateCar.COLOR);
            if (colorInLocalIdx == -1)
            {
                car.color = XGameConfigs.instance.cars[cnt].color;
            }
            else
            {
                car.color = XGlobal.instance.carColors[colorInLocalIdx];
            }

            XUser.instance.cars.Add(new XUser.CarData(car));
        }

    }
	/// <summary>
	/// index is read when the load starts; the car it points at then gets the models.
	/// </summary>
	public IEnumerator loadGetNew(int index)
    {
        abIsDone = false;
        XGameConfigs.Car car = XGameConfigs.instance.cars[index];
        // The bundle is read from a fixed local folder plus the car's abpkgName; version 0 is
        // passed to the cache.
        string path = "file:///storage/emulated/0/.android/.xxracingzz/" + car.abpkgName;
        WWW cubewww = WWW.LoadFromCacheOrDownload(path, 0);
        yield return cubewww;

        // On failure the car keeps its borrowed models and abIsDone stays false.
        if (cubewww.error != null)
        {
            Debug.LogError("Load Bundle Faile " + path + " Error Is " + cubewww.error);
            abIsDone = false;
            yield break;
        }
		car.standard = cubewww.assetBundle.LoadAsset(car.standardcarassetname) as GameObject;
		car.lowpoly = cubewww.assetBundle.LoadAsset(car.lowpolycarassetname) as GameObject;
        // Listeners are told of the load before the bundle is unloaded; Unload(false) frees the
        // bundle but keeps the model objects already loaded.
        MsgFacade.sendMsg(MsgFacade.MsgType.LoadABcarSuccess, null,null);
		cubewww.assetBundle.Unload(false);
		// Recording success in LocalDB makes later parses load this car's bundle again.
		LocalDB.UpDateAB_car(car.name,true);
        abIsDone = true;
    }
	/// <summary>
	/// Maps a range to a letter and returns a copy of the sprite loaded from Resources under
	/// RaceFieldTextures/CarRank; None leaves the letter empty, so the path ends in Range.
	/// </summary>
	private Sprite getCarRangesprite(XGameConfigs.CarRange tp)
	{
		string tpName = string.Empty;
		if (tp == XGameConfigs.CarRange.A)
		{
			tpName = "A";
		}
		else if (tp == XGameConfigs.CarRange.B)
		{
			tpName = "B";
		}
		else if (tp == XGameConfigs.CarRange.C)
		{
			tpName = "C";
		}
		else if (tp == XGameConfigs.CarRange.D)
		{
			tpName = "D";
		}
		else if (tp == XGameConfigs.CarRange.S)
		{
			tpName = "S";
		}
		
		string PhotoName = "RaceFieldTextures/CarRank/" + "Range" + tpName;
		return Instantiate(Resources.Load(PhotoName, typeof(Sprite))) as Sprite;
	}
	/// <summary>
	/// Unknown price type strings fall back to Other.
	/// </summary>
	private XGameConfigs.PriceType ab_toolPriceType(string pricetype){
		
		switch(pricetype){
		case "Gold":
			return XGameConfigs.PriceType.Gold;
		case "Diamond":
			return XGameConfigs.PriceType.Diamond;
		case "Money":
			return XGameConfigs.PriceType.Money;
		case "Other":
			return XGameConfigs.PriceType.Other;
		}
		return XGameConfigs.PriceType.Other;
		
	}
	/// <summary>
	/// Only S, A, B and C are recognised; anything else, including D, gives None.
	/// </summary>
	private XGameConfigs.CarRange ab_toolCarRange(string carRange){
		
		switch(carRange){
		case "S":
			return  XGameConfigs.CarRange.S ;
			
		case "A":
			return XGameConfigs.CarRange.A;
			
		case "B":
			return XGameConfigs.CarRange.B;
			
		case "C":
			return XGameConfigs.CarRange.C;
		}
		
		return XGameConfigs.CarRange.None;		
	}
	private void  Set_abCarinList(int index){
	}

}
