using System.Collections;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The game's shared state and rules: the current player and car, the current car's saved parts,
/// colours and levels, leagues and levels, prices, the shared car materials and the UI tweens.
/// </summary>
public static class TheManager
{
    // Nothing in the shops sets a player name, so every per-player key starts with "".
    public static string currentPlayerName = "";
    public static string currentCarID;
    /// <summary>
    /// Player name + car ID + copy number, the prefix of every per-car save key.
    /// </summary>
    public static string currentCar;
    public static string currentScene;
    public static float theGameHour;
    public static GameObject marketParent;

    public static string currentBackBumperID, currentFrontBumperID, currentHoodID, currentSidePanelID;
    public static string currentWideBodyID, currentSpoilerID, currentRoofScoopID;
    public static string currentRimType, currentRimID, currentTireSizeID, currentTireType;
    public static string currentVinylType, currentVinylID;

    public static int currentEngineLevel, currentTransmissionLevel, currentGearLevel, currentNOSLevel;
    public static int currentTurboLevel, currentSuperchargerLevel, currentSteeringLevel, currentTireLevel;
    public static int currentSuspensionLevel, currentBrakeLevel, currentAerodynamicLevel, currentECULevel;
    public static int currentFuelTankLevel;
    public static int stockEngineLevel, stockTransmissionLevel, stockGearLevel, stockNOSLevel;
    public static int stockTurboLevel, stockSuperchargerLevel, stockSteeringLevel, stockTireLevel;
    public static int stockSuspensionLevel;
    public static int electricLevel;
    public static float currentOffroadAbility, currentAerodynamicMultiplier;

    public static float engineTorqueToSet, maxSpeedToSet, steerHelperToSet, gearDelayToSet;

    public static float normalizedAcceleration, normalizedTopSpeed, normalizedHandling, normalizedNitro;
    public static float normalizedAerodynamic, normalizedOffroad, normalizedFuelTank;
    public static string currentCarType, currentDriveline, currentFuelType;
    public static float currentWeight;

    /// <summary>
    /// League names by level: cars need level 1 and up, performance package p needs level p*2-1.
    /// </summary>
    public static string[] leagues = { "NO LEAGUE", "ROOKIE", "BRONZE", "SILVER", "GOLD", "PLATINUM", "DIAMOND", "MASTER", "GRANDMASTER", "CHAMPION", "LEGEND" };
    public static Color[] leagueLabelColors =
    {
        Color.white, new Color(0.6f, 0.8f, 1f), new Color(0.8f, 0.5f, 0.2f), new Color(0.75f, 0.75f, 0.75f),
        new Color(1f, 0.84f, 0f), new Color(0.9f, 0.9f, 1f), new Color(0.6f, 0.9f, 1f), new Color(0.6f, 0.3f, 0.9f),
        new Color(0.9f, 0.2f, 0.2f), new Color(1f, 0.5f, 0f), new Color(1f, 0.9f, 0.4f)
    };
    /// <summary>
    /// The cups a player needs to reach each league; league 0 starts at 0 cups.
    /// </summary>
    static int[] leagueCups = { 0, 30, 80, 150, 250, 400, 600, 850, 1150, 1500 };

    /// <summary>
    /// Wheels move out by a wide body's width times this factor.
    /// </summary>
    public static float widthFactorForWideBodies = 0.1f;

    // Upgrade levels run from 0 (stock) to 5.
    const float maxLevel = 5f;
    const float maxTorque = 800f;
    const float maxTopSpeed = 400f;
    const float upgradeStep = 0.03f;

    public static Material wideBodyMat = Resources.Load<Material>("Materials/WideBody");
    public static Material frontWindowMat = Resources.Load<Material>("Materials/FrontWindow");
    public static Material backWindowMat = Resources.Load<Material>("Materials/BackWindow");
    public static Material sideWindowMat = Resources.Load<Material>("Materials/SideWindow");
    public static Material sideBackWindowMat = Resources.Load<Material>("Materials/SideBackWindow");
    public static Material rimMat = Resources.Load<Material>("Materials/Rim");
    public static Material caliperMat = Resources.Load<Material>("Materials/Caliper");
    public static Material backBumperMat = Resources.Load<Material>("Materials/BackBumper");
    public static Material frontBumperMat = Resources.Load<Material>("Materials/FrontBumper");
    public static Material sidePanelMat = Resources.Load<Material>("Materials/SidePanel");
    public static Material doorMat = Resources.Load<Material>("Materials/Door");
    public static Material hoodMat = Resources.Load<Material>("Materials/Hood");
    public static Material roofMat = Resources.Load<Material>("Materials/Roof");
    public static Material bagMat = Resources.Load<Material>("Materials/Bag");
    public static Material spoilerMat = Resources.Load<Material>("Materials/Spoiler");
    public static Material hoodInletMat = Resources.Load<Material>("Materials/HoodInlet");
    public static Material roofScoopMat = Resources.Load<Material>("Materials/RoofScoop");
    public static Material carLedMat = Resources.Load<Material>("Materials/CarLed");
    static Material brakeMat = Resources.Load<Material>("Materials/Brake");

    /// <summary>
    /// Loads the current car (the keys CarShopManager.PurchaseCar writes) into the current* fields:
    /// its parts, rims, tires and vinyl, and with withPerformance also its levels and stock physics.
    /// </summary>
    public static void GetCurrentCarValues(bool withPerformance)
    {
        currentCarID = PlayerPrefs.GetString(currentPlayerName + "CurrentCarID");
        currentCar = currentPlayerName + currentCarID + PlayerPrefs.GetString(currentPlayerName + "CurrentCarNo");

        currentBackBumperID = PlayerPrefs.GetString(currentCar + "CurrentBackBumperID");
        currentFrontBumperID = PlayerPrefs.GetString(currentCar + "CurrentFrontBumperID");
        currentHoodID = PlayerPrefs.GetString(currentCar + "CurrentHoodID");
        currentSidePanelID = PlayerPrefs.GetString(currentCar + "CurrentSidePanelID");
        currentWideBodyID = PlayerPrefs.GetString(currentCar + "CurrentWideBodyID");
        currentSpoilerID = PlayerPrefs.GetString(currentCar + "CurrentSpoilerID");
        currentRoofScoopID = PlayerPrefs.GetString(currentCar + "CurrentRoofScoopID");
        currentRimType = PlayerPrefs.GetString(currentCar + "CurrentRimType");
        currentRimID = PlayerPrefs.GetString(currentCar + "CurrentRimID");
        currentTireSizeID = PlayerPrefs.GetString(currentCar + "CurrentTireSizeID");
        currentTireType = PlayerPrefs.GetString(currentCar + "CurrentTireType");
        currentVinylType = PlayerPrefs.GetString(currentCar + "CurrentVinylType");
        currentVinylID = PlayerPrefs.GetString(currentCar + "CurrentVinylName");

        if (withPerformance)
        {
            currentEngineLevel = PlayerPrefs.GetInt(currentCar + "CurrentEngineLevel");
            currentTransmissionLevel = PlayerPrefs.GetInt(currentCar + "CurrentTransmissionLevel");
            currentGearLevel = PlayerPrefs.GetInt(currentCar + "CurrentGearLevel");
            currentNOSLevel = PlayerPrefs.GetInt(currentCar + "CurrentNOSLevel");
            currentTurboLevel = PlayerPrefs.GetInt(currentCar + "CurrentTurboLevel");
            currentSuperchargerLevel = PlayerPrefs.GetInt(currentCar + "CurrentSuperchargerLevel");
            currentSteeringLevel = PlayerPrefs.GetInt(currentCar + "CurrentSteeringLevel");
            currentTireLevel = PlayerPrefs.GetInt(currentCar + "CurrentTireLevel");
            currentSuspensionLevel = PlayerPrefs.GetInt(currentCar + "CurrentSuspensionLevel");
            currentBrakeLevel = PlayerPrefs.GetInt(currentCar + "CurrentBrakeLevel");
            currentECULevel = PlayerPrefs.GetInt(currentCar + "CurrentECULevel");
            currentFuelTankLevel = PlayerPrefs.GetInt(currentCar + "CurrentFuelTankLevel");
            stockEngineLevel = PlayerPrefs.GetInt(currentCar + "StockEngineLevel");
            stockTransmissionLevel = PlayerPrefs.GetInt(currentCar + "StockTransmissionLevel");
            stockGearLevel = PlayerPrefs.GetInt(currentCar + "StockGearLevel");
            stockNOSLevel = PlayerPrefs.GetInt(currentCar + "StockNOSLevel");
            stockTurboLevel = PlayerPrefs.GetInt(currentCar + "StockTurboLevel");
            stockSuperchargerLevel = PlayerPrefs.GetInt(currentCar + "StockSuperchargerLevel");
            stockSteeringLevel = PlayerPrefs.GetInt(currentCar + "StockSteeringLevel");
            stockTireLevel = PlayerPrefs.GetInt(currentCar + "StockTireLevel");
            stockSuspensionLevel = PlayerPrefs.GetInt(currentCar + "StockSuspensionLevel");
            electricLevel = PlayerPrefs.GetInt(currentCar + "ElectricLevel");
            engineTorqueToSet = PlayerPrefs.GetFloat(currentCar + "StockTorque");
            maxSpeedToSet = PlayerPrefs.GetFloat(currentCar + "StockTopSpeed");
            steerHelperToSet = PlayerPrefs.GetFloat(currentCar + "StockHandling");
            gearDelayToSet = PlayerPrefs.GetFloat(currentCar + "StockGearDelay");
        }
    }

    /// <summary>
    /// Takes from the current car's stock data what is not saved per copy.
    /// </summary>
    public static void GetStockPerformanceValues()
    {
        StockCarProperties stock = CurrentStockCar();
        currentAerodynamicLevel = stock.stockAerodynamicLevel;
        currentOffroadAbility = stock.stockOffroadAbility;
        currentAerodynamicMultiplier = stock.aerodynamicMultiplier;
    }

    /// <summary>
    /// The 0..1 bars from the *ToSet values and the levels; each upgrade level adds upgradeStep.
    /// With currentCarDetails it also reads the current car's type, driveline, fuel and weight.
    /// </summary>
    public static void GetNormalizedPerformanceValues(bool currentCarDetails)
    {
        normalizedAcceleration = Mathf.Clamp01(engineTorqueToSet / maxTorque - gearDelayToSet * 0.1f + upgradeStep * (currentEngineLevel + currentTurboLevel + currentSuperchargerLevel + currentECULevel + currentGearLevel));
        normalizedTopSpeed = Mathf.Clamp01(maxSpeedToSet / maxTopSpeed + upgradeStep * (currentTransmissionLevel + currentAerodynamicLevel * currentAerodynamicMultiplier));
        normalizedHandling = Mathf.Clamp01(steerHelperToSet + upgradeStep * (currentSteeringLevel + currentTireLevel + currentSuspensionLevel + currentBrakeLevel));
        normalizedNitro = currentNOSLevel / maxLevel;
        normalizedAerodynamic = Mathf.Clamp01(currentAerodynamicLevel / maxLevel * currentAerodynamicMultiplier);
        normalizedOffroad = Mathf.Clamp01(currentOffroadAbility + upgradeStep * (currentTireLevel + currentSuspensionLevel));
        normalizedFuelTank = currentFuelTankLevel / maxLevel;

        if (currentCarDetails)
        {
            StockCarProperties stock = CurrentStockCar();
            currentCarType = stock.carType;
            currentFuelType = stock.fuelType;
            currentWeight = stock.weight;
            currentDriveline = defaultDrivelineTransmission();
        }
    }

    /// <summary>
    /// The driveline a car comes with: four-wheel drive for cars built for offroad, otherwise rear.
    /// </summary>
    public static string defaultDrivelineTransmission()
    {
        return currentOffroadAbility >= 0.5f ? "AWD" : "RWD";
    }

    static StockCarProperties CurrentStockCar()
    {
        return Resources.Load<GameObject>("CarStocks/" + currentCarID).GetComponent<StockCarProperties>();
    }

    public static int currentCup()
    {
        return PlayerPrefs.GetInt(currentPlayerName + "Cup");
    }

    /// <summary>
    /// The highest league whose cups the player has, from 0.
    /// </summary>
    public static int currentLeague(int cups)
    {
        int league = 0;

        while (league + 1 < leagueCups.Length && cups >= leagueCups[league + 1])
        {
            league++;
        }

        return league;
    }

    /// <summary>
    /// Leagues count from 0 and levels from 1, so a new player stands at level 1.
    /// </summary>
    public static int currentEventLevel(int league)
    {
        return league + 1;
    }

    /// <summary>
    /// Package p needs level p*2-1: packages 0 and 1 are open from level 1, package 5 needs 9.
    /// </summary>
    public static int performancePackRequiredLevel(int package)
    {
        return package * 2 - 1;
    }

    public static int currentGraphicsLevel()
    {
        return Mathf.Clamp(PlayerPrefs.GetInt("GraphicsLevel"), 0, 2);
    }

    /// <summary>
    /// Painting costs the base price times the current car's level, so dearer cars cost more.
    /// </summary>
    public static int paintPrice(int basePrice)
    {
        return basePrice * CurrentStockCar().requiredLevel;
    }

    /// <summary>
    /// A body part costs its listed price times the current car's level.
    /// </summary>
    public static int partPrice(int price)
    {
        return price * CurrentStockCar().requiredLevel;
    }

    /// <summary>
    /// The rim scale for a tire size: "040" is 1, and each size step is 5%, so the largest rim,
    /// "010", is 1.15. Unknown sizes are 1.
    /// </summary>
    public static float CurrentRimSize(string tireSizeID)
    {
        switch (tireSizeID)
        {
            case "010": return 1.15f;
            case "020": return 1.1f;
            case "030": return 1.05f;
            case "050": return 0.95f;
            case "060": return 0.9f;
            case "070": return 0.85f;
        }
        return 1f;
    }

    public static void AddLevelPoints(float points)
    {
        PlayerPrefs.SetFloat(currentPlayerName + "LevelPoints", PlayerPrefs.GetFloat(currentPlayerName + "LevelPoints") + points);
    }

    /// <summary>
    /// Puts the current car's saved colours, softness, metallic, window tints and vinyl on the
    /// shared materials.
    /// </summary>
    public static void SetPartColors()
    {
        SetPart(backBumperMat, "RearBumper");
        SetPart(frontBumperMat, "FrontBumper");
        SetPart(sidePanelMat, "SideSkirts");
        SetPart(wideBodyMat, "WideBody");
        SetPart(doorMat, "Doors");
        SetPart(hoodMat, "Hood");
        SetPart(roofMat, "Roof");
        SetPart(bagMat, "TrunkLid");
        SetPart(spoilerMat, "Spoiler");
        SetPart(hoodInletMat, "HoodInlet");
        SetPart(roofScoopMat, "RoofScoop");
        SetPart(caliperMat, "Caliper");
        SetPart(rimMat, "Rim");
        carLedMat.color = PlayerPrefsX.GetColor(currentCar + "CurrentLedColor");

        frontWindowMat.color = PlayerPrefsX.GetColor(currentCar + "CurrentFrontWindowColor");
        backWindowMat.color = PlayerPrefsX.GetColor(currentCar + "CurrentRearWindowColor");
        sideWindowMat.color = PlayerPrefsX.GetColor(currentCar + "CurrentSideWindowColor");
        sideBackWindowMat.color = sideWindowMat.color;

        // Vinyl types are saved as "Plain", "LegendaryVinyls" or "CamouflageVinyls"; the folders
        // are Plain, Legendary and Camouflage.
        Texture2D vinyl = Resources.Load<Texture2D>("Vinyls/" + PlayerPrefs.GetString(currentCar + "CurrentVinylType").Replace("Vinyls", "") + "/" + PlayerPrefs.GetString(currentCar + "CurrentVinylName"));
        Color vinylColor = PlayerPrefsX.GetColor(currentCar + "CurrentVinylColor");

        foreach (Material material in BodyPanelMaterials())
        {
            material.SetTexture("_OverlayMainTex", vinyl);
            material.SetColor("_OverlayColor", vinylColor);
        }
    }

    /// <summary>
    /// The body panels that full-body paint and vinyls cover.
    /// </summary>
    internal static Material[] BodyPanelMaterials()
    {
        return new Material[] { backBumperMat, frontBumperMat, sidePanelMat, wideBodyMat, doorMat, hoodMat, roofMat, bagMat };
    }

    static void SetPart(Material material, string part)
    {
        material.color = PlayerPrefsX.GetColor(currentCar + "Current" + part + "Color");
        material.SetFloat("_Glossiness", PlayerPrefs.GetFloat(currentCar + "Current" + part + "Softness"));
        material.SetFloat("_Metallic", PlayerPrefs.GetFloat(currentCar + "Current" + part + "Metallic"));
    }

    /// <summary>
    /// Lights the brake lights at value (0..1) of the car's rear light colour.
    /// </summary>
    public static void SetBrakeMaterial(float value)
    {
        brakeMat.SetColor("_EmissionColor", PlayerPrefsX.GetColor(currentCar + "CurrentRearLightColor") * value);
    }

    /// <summary>
    /// Plays the object's fade; an object without one gets a fade-in.
    /// </summary>
    public static void AlphaTweener(GameObject target)
    {
        TweenAlpha tween = target.GetComponent<TweenAlpha>();

        if (tween == null)
        {
            tween = target.AddComponent<TweenAlpha>();
            tween.from = 0f;
            tween.to = 1f;
            tween.duration = 0.3f;
        }

        tween.ResetToBeginning();
        tween.enabled = true;
    }

    /// <summary>
    /// Pops the object up to its scale from half of it.
    /// </summary>
    public static void ScaleTweener(GameObject target)
    {
        Vector3 scale = target.transform.localScale;
        target.transform.localScale = scale * 0.5f;
        iTween.ScaleTo(target, iTween.Hash("x", scale.x, "y", scale.y, "z", scale.z, "time", 0.3f, "easeType", "easeOutBack"));
    }

    /// <summary>
    /// Slides the object up into its place.
    /// </summary>
    public static void PositionTweener(GameObject target)
    {
        Vector3 position = target.transform.localPosition;
        target.transform.localPosition = position - new Vector3(0, 100, 0);
        iTween.MoveTo(target, iTween.Hash("y", position.y, "time", 0.3f, "isLocal", true, "easeType", "easeOutCubic"));
    }

    /// <summary>
    /// Spins the object half a turn back into its rotation.
    /// </summary>
    public static void RotationTweener(GameObject target)
    {
        Vector3 angles = target.transform.localEulerAngles;
        target.transform.localEulerAngles = angles - new Vector3(0, 0, 180);
        iTween.RotateTo(target, iTween.Hash("z", angles.z, "time", 1f, "isLocal", true, "easeType", "easeOutCubic"));
    }

    /// <summary>
    /// Turns the blur on and ramps its strength from 0 to target over time seconds.
    /// </summary>
    public static IEnumerator IncreaseBlur(float target, float time, BlurOptimized blur)
    {
        blur.enabled = true;

        for (float passed = 0; passed < time; passed += Time.deltaTime)
        {
            blur.blurSize = Mathf.Lerp(0, target, passed / time);
            yield return null;
        }

        blur.blurSize = target;
    }
}
