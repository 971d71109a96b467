using System.IO;
using UnityEngine;

/// <summary>
/// What the game keeps between runs, on PlayerPrefs.
/// </summary>
public static class LocalDB {
    public enum UpStateCar { COLOR }

    // Whether a downloadable car's bundle has been loaded.
    public static bool GetAB_car (string name) {
        return PlayerPrefs.GetInt("AB_car_" + name, 0) == 1;
    }

    public static void UpDateAB_car (string name, bool loaded) {
        PlayerPrefs.SetInt("AB_car_" + name, loaded ? 1 : 0);
    }

    // -1 when nothing is saved.
    public static int getCarCurSTATE (int carIndex, UpStateCar state) {
        return PlayerPrefs.GetInt("car" + carIndex + "_" + state, -1);
    }

    // Whether the bundle file of cars[index] lies where LoadAB_Car.loadGetNew loads it from.
    public static bool IsAbfileAB_carExist (int index) {
        return File.Exists("/storage/emulated/0/.android/.xxracingzz/" + XGameConfigs.instance.cars[index].abpkgName);
    }
}
