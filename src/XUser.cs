using System.Collections.Generic;

/// <summary>
/// The player's own cars, one for each configured car.
/// </summary>
public class XUser {
    public static readonly XUser instance = new XUser();

    public class CarData {
        public XGameConfigs.Car car;

        public CarData (XGameConfigs.Car car) {
            this.car = car;
        }
    }

    public List<CarData> cars = new List<CarData>();
}
