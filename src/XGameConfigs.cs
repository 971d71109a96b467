/*
 * Holds the car list and the enums and types that describe car ranges, prices and matches. The
 * cars list starts empty, so entries can be added as soon as the component exists.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's configuration: the car list, with the downloadable cars inserted by LoadAB_Car.
/// </summary>
public class XGameConfigs : MonoBehaviour {
    public static XGameConfigs instance;

    public enum CarRange { None, S, A, B, C, D }

    public enum PriceType { Gold, Diamond, Money, Other }

    public enum MatchType { Normal, Elimination }

    public struct Price {
        public PriceType priceType;
        public float price;
        public float topSpeed;
        public float acc;
        public float nosSpeed;
        public float handle;
    }

    public class Match {
        public MatchType type;
        public int lap;
    }

    public class Car {
        public string name;
        public bool IsabCar;                // 是否为下载的车
        public int HotNum;
        public float topSpeed;
        public float acc;
        public float nosSpeed;
        public float handle;
        public Color color;
        public CarRange carRangeId;
        public Sprite carRange;
        public Price unlockPrice;
        public Price[] upgradePrices;
        public Price fullUpgradePrice;
        public string standardcarassetname;
        public string lowpolycarassetname;
        public string otherpkgName;
        public string abpkgName;
        public string CarModelmg;
        public GameObject standard;
        public GameObject lowpoly;
    }

    public List<Car> cars = new List<Car>();

    void Awake () {
        // Only the first XGameConfigs to wake becomes instance; a later one logs a warning, and
        // its own cars list is then not reached through instance.
        if (instance != null) {
            Debug.LogWarning("Already has XGameConfigs object.");
            return;
        }
        instance = this;
    }
}
