using UnityEngine;

/// <summary>
/// The stock data of a car on sale (CarStocks/ID): identity, price and league, stock parts and
/// colours, stock tuning levels and physics values. The car shop fills the *Menu bar values and
/// stockTransmissionType when it builds the car.
/// </summary>
public class StockCarProperties : MonoBehaviour
{
    public string carID;
    public int price;
    public int requiredLevel;
    public string carType;
    public string fuelType;
    public float weight;
    public int electricLevel;

    public string stockRimID;
    public string stockTireType;
    public string stockTireSizeID;
    public string stockBuildType;

    public Color stockColor;
    public Color stockRimColor;
    public float stockRimSoftness;
    public float stockRimMetallic;
    public Color stockWindowColor;
    public Color stockCaliperColor;
    public Color stockFrontLightColor;
    public Color stockRearLightColor;

    public float stockTorque;
    public float stockTopSpeed;
    public float stockHandling;
    public float stockGearDelay;
    public float stockOffroadAbility;
    public float aerodynamicMultiplier;
    public float stockSuspensionHeight;
    public float stockCamber;
    public float stockCarAttraction;
    public float stockLevelPointMultiplier;
    public float stockCarViewDistance;

    public int stockEngineLevel;
    public int stockTransmissionLevel;
    public int stockGearboxLevel;
    public int stockNosLevel;
    public int stockTurbochargerLevel;
    public int stockSuperchargerLevel;
    public int stockSteeringLevel;
    public int stockTireLevel;
    public int stockSuspensionLevel;
    public int stockBrakeLevel;
    public int stockAerodynamicLevel;
    public int stockECULevel;
    public int stockFuelTankLevel;

    public float stockAccelerationMenu;
    public float stockTopSpeedMenu;
    public float stockHandlingMenu;
    public float stockNitroMenu;
    public float stockAerodynamicMenu;
    public float stockOffroadMenu;
    public float stockFuelMenu;
    public string stockTransmissionType;
}
