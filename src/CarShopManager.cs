/*
 * Runs the car dealership scene: on wake it instantiates every stock car prefab from
 * Resources/CarStocks, fits each with its stock parts, rims, tires and shadow, caches its
 * normalized performance figures, and shows only the entered car. UpdateShowingCar steps to a
 * neighboring car by sliding two turntables and starts timed coroutines that recolor the shared
 * materials, swap stat bars and labels, refresh the price and re-enable buttons. Buying runs
 * AskConfirmation, which snapshots cash and price, then PurchaseCar, which saves the new copy's
 * whole stock setup under a prefix of player name, car ID and copy number. Locked cars can be
 * unlocked with diamonds, and the market overlay freezes a camera frame behind itself while open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AppAdvisory.Ads;
using UnityStandardAssets.ImageEffects;

public class CarShopManager : MonoBehaviour
{
    /// <summary>
    /// Loaded stock prefabs. Awake overwrites each slot with its instantiated copy, so after Awake
    /// the entries are live scene objects and the index order is the browsing order.
    /// </summary>
    public static GameObject[] cars;
    /// <summary>
    /// Loop counter shared by Awake and ChangeColor. Because it is a field rather than a local,
    /// both write the same value.
    /// </summary>
    int i;
    GameObject partsPosition;
    /// <summary>
    /// Wheel mount points of the car Awake is building. Mounts 0 and 2 get unrotated wheels; mounts
    /// 1 and 3 get wheels turned 180 degrees about Y.
    /// </summary>
    GameObject[] wheelPositions;
    /// <summary>
    /// Stock values copied out of StockCarProperties for the car the Awake loop is building. They
    /// only hold that iteration's data.
    /// </summary>
    string stockTireSizeIDtemp, stockTireTypetemp;
    string stockRimIDtemp, carIDtemp;
    public GameObject carPositions, carPositions2, turnTable, turnTable2;
    StockCarProperties stockCarProperties;
    Vector3 pos;
    /// <summary>
    /// Index into cars of the car on the main turntable. SetActiveArrows keeps browsing within
    /// 0..cars.Length-1 by disabling the arrow at each end.
    /// </summary>
    int currentCarNumber;
    /// <summary>
    /// Step that UpdateShowingCar adds to currentCarNumber; it also picks the slide side. For
    /// example, 1 starts the incoming turntable at x -10 and sends the outgoing one to x +10.
    /// </summary>
    public int currentDirection;
    public UIButton rightArrow, leftArrow;
    /// <summary>
    /// Body materials painted with the shown car's stock color and the plain vinyl texture. Awake
    /// and ChangeColor write these shared assets directly rather than per-instance copies.
    /// </summary>
    public Material[] carBodyMaterials;
    /// <summary>
    /// Smoothness written to every shared paint material in Awake and saved as each panel's default
    /// softness for a newly bought car.
    /// </summary>
    float glossiness = .95f;
    string currentCarID;
    public GameObject confirmationParent, yesButton, noButton;
    /// <summary>
    /// Snapshot taken by AskConfirmation. PurchaseCar compares and charges these values, so it has
    /// to follow AskConfirmation for the same car.
    /// </summary>
    int currentCash, currentPrice;
    string currentCar;
    GameObject UpBarObject;
    public UpBarKeeper upBarKeeper;
    public GameObject uiRootObject;
    public UILabel priceLabel, purchaseButtonLabel;
    public UIButton purchaseButton;
    public Color purchasedColor, purchasableColor;
    public GameObject purchasedParent, deliverButton;
    /// <summary>
    /// ID of the car shown first: the saved current car when CareerStatus is above 1, or 010 when
    /// it is exactly 1.
    /// </summary>
    string enteredCarID;
    public GameObject accelerationBar, topSpeedBar, handlingBar, nitroBar, offroadBar;
    public GameObject electricIcon;
    public UILabel electricLabel;
    public GameObject lockedParent;
    public UILabel requiredLevelLabel;
    public UIButton lookButton;
    public GameObject cameraPivot;
    float screenRatio;
    public Camera mainCamera;
    /// <summary>
    /// Metallic value written alongside glossiness to every shared paint material in Awake.
    /// </summary>
    float metallic;
    public GameObject startFader, vortex , deliverLockedSprite, notEnoughCashParent, notEnoughCashPivot;
    int clickCountWithoutAD;
    float passingTime;
    public GameObject cameraAroundButton, cameraRotatePivot, lookMenuParent, cameraCenter;
    public UIButton lookBackButton;
    public GameObject doubleStreetPointsParent;
    public TOD_Sky todSky;
    public AudioClip intro, loop;
    public AudioSource backgroundMusicSource;
    public GameObject secondaryLight;
    /// <summary>
    /// Nested loop counters for the mesh renderer and material-slot walks in Awake.
    /// </summary>
    int ii, iii;
    public GameObject mainButtonsParent;
    public GameObject[] leagueIcons;
    /// <summary>
    /// requiredLevel whose league icon is currently lit, so DisableCar can switch that icon off
    /// before lighting the next one.
    /// </summary>
    int prevLeagueLevel;
    /// <summary>
    /// League level the player has reached, computed once in Awake from the current cup. A car
    /// whose requiredLevel is at or below it counts as unlocked without diamonds.
    /// </summary>
    int eventLevel;
    public Light directionalLight;
    public BlurOptimized blurEffect;
    public UILabel confirmationPriceLabel, confirmationCashLabel;
    public GameObject confirmationPivot;
    public GameObject rewardedAdSuccesParent;
    public UILabel youNeedLabel;
    public GameObject purchasedPivot;
    public UILabel cashLabel, diamondLabel, cupLabel;
    public Transform leagueIconPosition;
    public GameObject leagueIcon;
    public UILabel playerNameLabel;
    public UILabel carTypeLabel, drivelineLabel, fuelTypeLabel, weightLabel;
    public UIButton rewardedVideoButton;
    public GameObject priceParent;
    public UILabel unlockDiamondLabel;
    public GameObject unlockCarConfirmationParent, unlockCarConfirmationPivot, unlockedParent, unlockedPivot, unlockedVortex;
    public UIButton unlockNowButton;
    public UILabel unlockConfirmationDiamondLabel, unlockBankDiamondLabel;
    /// <summary>
    /// Number of finished car switches. On reaching 50 it may trigger an interstitial ad and then
    /// starts again from 0.
    /// </summary>
    int clickedCount;
    /// <summary>
    /// Screen-sized render target that FreezeFrame creates while the market is open and CloseMarket
    /// destroys.
    /// </summary>
    RenderTexture renderTexture;
    public GameObject renderedTextureObject;
    /// <summary>
    /// Handle to the running FreezeFrame, so CloseMarket can stop it if the market closes before
    /// the freeze happens.
    /// </summary>
    Coroutine freezeCo;
    public GameObject rewardedVideoAskPivot;

    private void Awake()
    {
        // Cached for OpenMarket's blur ramp and for CloseMarket and SendCarToGarage, which switch
        // it off again.
        blurEffect = mainCamera.GetComponent<BlurOptimized>();
        // Derived through cup, then league, then event level. Every lock check and diamond price
        // in this class reads this value.
        eventLevel = TheManager.currentEventLevel(TheManager.currentLeague(TheManager.currentCup()));
        TheManager.currentScene = "CarShop";

        startFader.SetActive(true);

        // Screens at 3:2 or narrower, such as 4:3 with an aspect of 1.33, move the camera pivot
        // 0.75 units back on local Z; 16:9 at 1.78 keeps the default position.
        if (mainCamera.aspect <= 1.5f)
        {
            cameraPivot.transform.localPosition += new Vector3(0, 0, -0.75f);
        }

        TheManager.GetCurrentCarValues(true);

        // Loads every prefab in the folder. The array order becomes the arrow browsing order and
        // drives the build loop below.
        cars = Resources.LoadAll<GameObject>("CarStocks/");

        currentCarID = PlayerPrefs.GetString(TheManager.currentPlayerName + "CurrentCarID");

        // CareerStatus picks the first car shown. Above 1 it is the player's saved car with a BUY
        // MORE label; exactly 1 gives car 010 with the deliver button locked.
        if (PlayerPrefs.GetInt(TheManager.currentPlayerName + "CareerStatus") > 1)
        {
            enteredCarID = currentCarID;
            purchaseButtonLabel.text = "BUY MORE";
        }

        if (PlayerPrefs.GetInt(TheManager.currentPlayerName + "CareerStatus") == 1)
        {
            enteredCarID = "010";
            purchaseButtonLabel.text = "BUY";
            deliverButton.GetComponent<UIButton>().isEnabled = false;
            deliverLockedSprite.SetActive(true);
        }

        // Restores the sky's hour from the static value, which Update writes back every frame.
        todSky.Cycle.Hour = TheManager.theGameHour;

        UpdateCashLabel();

        // Builds every car completely, hidden ones included, so switching later only moves and
        // toggles existing instances instead of loading parts.
        for (i = 0; i < cars.Length; i++)
        {
            // Replaces the prefab reference in place with its instance, parented under
            // carPositions.
            cars[i] = Instantiate(cars[i], carPositions.transform.position, Quaternion.identity, carPositions.transform);

            stockCarProperties = cars[i].GetComponent<StockCarProperties>();

            // PartKeeperSimple supplies the parts anchor and the wheel mounts that all parts below
            // are parented to.
            partsPosition = cars[i].GetComponent<PartKeeperSimple>().partsParentPosition;
            wheelPositions = cars[i].GetComponent<PartKeeperSimple>().wheelPositions;

            carIDtemp = stockCarProperties.carID;
            stockTireSizeIDtemp = stockCarProperties.stockTireSizeID;
            stockTireTypetemp = stockCarProperties.stockTireType;
            stockRimIDtemp = stockCarProperties.stockRimID;

            pos = partsPosition.transform.position;

            // Each stock body part is the 000 variant at a path built from the car ID, spawned at
            // the parts anchor with its rotation. If a path has no resource, Resources.Load
            // returns null and Instantiate throws.
            Instantiate(Resources.Load<GameObject>("CarParts/" + carIDtemp + "/BackBumpers/000_bbp"), pos, partsPosition.transform.rotation, partsPosition.transform);
            Instantiate(Resources.Load<GameObject>("CarParts/" + carIDtemp + "/FrontBumpers/000_fbp"), pos, partsPosition.transform.rotation, partsPosition.transform);
            Instantiate(Resources.Load<GameObject>("CarParts/" + carIDtemp + "/Hoods/000_hp"), pos, partsPosition.transform.rotation, partsPosition.transform);
            Instantiate(Resources.Load<GameObject>("CarParts/" + carIDtemp + "/Misc/Misc"), pos, partsPosition.transform.rotation, partsPosition.transform);
            Instantiate(Resources.Load<GameObject>("CarParts/" + carIDtemp + "/SidePanels/000_spp"), pos, partsPosition.transform.rotation, partsPosition.transform);
            Instantiate(Resources.Load<GameObject>("CarParts/" + carIDtemp + "/Windows/WindowsParent"), pos, partsPosition.transform.rotation, partsPosition.transform);
            Instantiate(Resources.Load<GameObject>("CarParts/" + carIDtemp + "/WideBodies/000_wbp"), pos, partsPosition.transform.rotation, partsPosition.transform);
            Instantiate(Resources.Load<GameObject>("CarParts/" + carIDtemp + "/Spoilers/000_spoilerp"), pos, partsPosition.transform.rotation, partsPosition.transform);
            GameObject rimObject;
            // Rim scale is derived from the stock tire size ID and applied to Y and Z only, with X
            // kept at 1.
            float rimSize = TheManager.CurrentRimSize(stockTireSizeIDtemp);
            rimObject = Instantiate(Resources.Load<GameObject>("Wheels/Rims/Stock/" + stockRimIDtemp), wheelPositions[0].transform.position, Quaternion.Euler(0, 0, 0), wheelPositions[0].transform);
            rimObject.transform.localScale = new Vector3(1, rimSize, rimSize);
            rimObject = Instantiate(Resources.Load<GameObject>("Wheels/Rims/Stock/" + stockRimIDtemp), wheelPositions[1].transform.position, Quaternion.Euler(0, 180, 0), wheelPositions[1].transform);
            rimObject.transform.localScale = new Vector3(1, rimSize, rimSize);
            rimObject = Instantiate(Resources.Load<GameObject>("Wheels/Rims/Stock/" + stockRimIDtemp), wheelPositions[2].transform.position, Quaternion.Euler(0, 0, 0), wheelPositions[2].transform);
            rimObject.transform.localScale = new Vector3(1, rimSize, rimSize);
            rimObject = Instantiate(Resources.Load<GameObject>("Wheels/Rims/Stock/" + stockRimIDtemp), wheelPositions[3].transform.position, Quaternion.Euler(0, 180, 0), wheelPositions[3].transform);
            rimObject.transform.localScale = new Vector3(1, rimSize, rimSize);

            // Tire paths combine type and size, so type T with size S loads Wheels/Tires/T/S_Tire.
            // Each mount uses the same rotation as its rim.
            Instantiate(Resources.Load<GameObject>("Wheels/Tires/" + stockTireTypetemp + "/" + stockTireSizeIDtemp + "_Tire"), wheelPositions[0].transform.position, Quaternion.Euler(0, 0, 0), wheelPositions[0].transform);
            Instantiate(Resources.Load<GameObject>("Wheels/Tires/" + stockTireTypetemp + "/" + stockTireSizeIDtemp + "_Tire"), wheelPositions[1].transform.position, Quaternion.Euler(0, 180, 0), wheelPositions[1].transform);
            Instantiate(Resources.Load<GameObject>("Wheels/Tires/" + stockTireTypetemp + "/" + stockTireSizeIDtemp + "_Tire"), wheelPositions[2].transform.position, Quaternion.Euler(0, 0, 0), wheelPositions[2].transform);
            Instantiate(Resources.Load<GameObject>("Wheels/Tires/" + stockTireTypetemp + "/" + stockTireSizeIDtemp + "_Tire"), wheelPositions[3].transform.position, Quaternion.Euler(0, 180, 0), wheelPositions[3].transform);

            // The shadow prefab is named by the car ID and placed at the car's own origin.
            Instantiate(Resources.Load<GameObject>("CarShadows/" + carIDtemp), cars[i].transform.position, Quaternion.identity, cars[i].transform);

            // Swaps part materials for TheManager's shared instances so that later edits to those
            // materials reach every part. A slot with the wide-body shader becomes wideBodyMat; a
            // slot matching the front window in both shader and color becomes frontWindowMat.
            for (ii = 0; ii < partsPosition.GetComponentsInChildren<MeshRenderer>().Length; ii++)
            {
                MeshRenderer meshRenderer = partsPosition.GetComponentsInChildren<MeshRenderer>()[ii];

                for (iii = 0; iii < meshRenderer.sharedMaterials.Length; iii++)
                {
                    if (meshRenderer.sharedMaterials[iii].shader == TheManager.wideBodyMat.shader)
                    {
                        // sharedMaterials returns a copy of the array, so the slot is changed on
                        // that copy and the whole array is assigned back. Editing the getter's
                        // result alone would change nothing.
                        Material[] temp = meshRenderer.sharedMaterials;

                        temp[iii] = TheManager.wideBodyMat;

                        meshRenderer.sharedMaterials = temp;
                    }

                    if (meshRenderer.sharedMaterials[iii].shader == TheManager.frontWindowMat.shader && meshRenderer.sharedMaterials[iii].color == TheManager.frontWindowMat.color)
                    {
                        Material[] temp = meshRenderer.sharedMaterials;

                        temp[iii] = TheManager.frontWindowMat;

                        meshRenderer.sharedMaterials = temp;
                    }
                }
            }

            // Feeds this car's stock values into TheManager's static inputs. All of them must be
            // set before GetNormalizedPerformanceValues runs; its normalized outputs are then
            // cached on the car, so switching cars never recomputes them.
            TheManager.engineTorqueToSet = stockCarProperties.stockTorque;
            TheManager.maxSpeedToSet = stockCarProperties.stockTopSpeed;
            TheManager.steerHelperToSet = stockCarProperties.stockHandling;
            TheManager.gearDelayToSet = stockCarProperties.stockGearDelay;
            TheManager.currentEngineLevel = stockCarProperties.stockEngineLevel;
            TheManager.currentTransmissionLevel = stockCarProperties.stockTransmissionLevel;
            TheManager.currentGearLevel = stockCarProperties.stockGearboxLevel;
            TheManager.currentNOSLevel = stockCarProperties.stockNosLevel;
            TheManager.currentTurboLevel = stockCarProperties.stockTurbochargerLevel;
            TheManager.currentSuperchargerLevel = stockCarProperties.stockSuperchargerLevel;
            TheManager.currentSteeringLevel = stockCarProperties.stockSteeringLevel;
            TheManager.currentTireLevel = stockCarProperties.stockTireLevel;
            TheManager.currentSuspensionLevel = stockCarProperties.stockSuspensionLevel;
            TheManager.currentBrakeLevel = stockCarProperties.stockBrakeLevel;
            TheManager.currentAerodynamicLevel = stockCarProperties.stockAerodynamicLevel;
            TheManager.currentECULevel = stockCarProperties.stockECULevel;
            TheManager.currentFuelTankLevel = stockCarProperties.stockFuelTankLevel;
            TheManager.currentOffroadAbility = stockCarProperties.stockOffroadAbility;
            TheManager.currentAerodynamicMultiplier = stockCarProperties.aerodynamicMultiplier;
            TheManager.electricLevel = stockCarProperties.electricLevel;
            TheManager.GetNormalizedPerformanceValues(false);
            stockCarProperties.stockAccelerationMenu = TheManager.normalizedAcceleration;
            stockCarProperties.stockTopSpeedMenu = TheManager.normalizedTopSpeed;
            stockCarProperties.stockHandlingMenu = TheManager.normalizedHandling;
            stockCarProperties.stockNitroMenu = TheManager.normalizedNitro;
            stockCarProperties.stockAerodynamicMenu = TheManager.normalizedAerodynamic;
            stockCarProperties.stockOffroadMenu = TheManager.normalizedOffroad;
            stockCarProperties.stockFuelMenu = TheManager.normalizedFuelTank;
            stockCarProperties.stockTransmissionType = TheManager.defaultDrivelineTransmission();

            // Only the car whose ID equals enteredCarID stays active. The others are hidden but
            // remain fully built.
            if (stockCarProperties.carID != enteredCarID)
            {
                cars[i].gameObject.SetActive(false);
            }
            else
            {
                // Paints the shared body materials with this car's stock color and the plain vinyl
                // texture.
                for (int e = 0; e < carBodyMaterials.Length; e++)
                {
                    carBodyMaterials[e].color = stockCarProperties.stockColor;
                    carBodyMaterials[e].SetTexture("_OverlayMainTex", Resources.Load<Texture2D>("Vinyls/Plain/000"));
                }
                
                cars[i].gameObject.SetActive(true);
                // Becomes the starting index for browsing.
                currentCarNumber = i;

                // Bars are scaled on X by the cached normalized values; a value of 0.6, for
                // example, draws a bar 0.6 times its unit width.
                accelerationBar.transform.localScale = new Vector3(stockCarProperties.stockAccelerationMenu, 1, 1);
                topSpeedBar.transform.localScale = new Vector3(stockCarProperties.stockTopSpeedMenu, 1, 1);
                handlingBar.transform.localScale = new Vector3(stockCarProperties.stockHandlingMenu, 1, 1);
                nitroBar.transform.localScale = new Vector3(stockCarProperties.stockNitroMenu, 1, 1);
                offroadBar.transform.localScale = new Vector3(stockCarProperties.stockOffroadMenu, 1, 1);

                carTypeLabel.text = stockCarProperties.carType;
                drivelineLabel.text = stockCarProperties.stockTransmissionType;
                fuelTypeLabel.text = stockCarProperties.fuelType;
                weightLabel.text = stockCarProperties.weight + " T";

                // Rim, window, sticker and caliper materials are shared TheManager assets, so
                // setting them here styles the shown car's parts.
                TheManager.rimMat.color = stockCarProperties.stockRimColor;
                TheManager.rimMat.SetFloat("_Metallic", stockCarProperties.stockRimMetallic);
                TheManager.rimMat.SetFloat("_Glossiness", stockCarProperties.stockRimSoftness);
                TheManager.backWindowMat.color = stockCarProperties.stockWindowColor;
                TheManager.frontWindowMat.color = stockCarProperties.stockWindowColor;
                TheManager.sideWindowMat.color = stockCarProperties.stockWindowColor;
                TheManager.sideBackWindowMat.color = stockCarProperties.stockWindowColor;

                TheManager.frontWindowMat.SetTexture("_OverlayMainTex", Resources.Load<Texture2D>("WindowStickers/Texts/000"));
                TheManager.sideWindowMat.SetTexture("_OverlayMainTex", Resources.Load<Texture2D>("WindowStickers/Texts/000"));
                TheManager.backWindowMat.SetTexture("_OverlayMainTex", Resources.Load<Texture2D>("WindowStickers/Texts/000"));
                TheManager.caliperMat.color = stockCarProperties.stockCaliperColor;

                // leagues and leagueLabelColors are indexed by requiredLevel directly, but
                // leagueIcons is indexed by requiredLevel - 1, so requiredLevel has to be at least
                // 1.
                requiredLevelLabel.text = "" + TheManager.leagues[stockCarProperties.requiredLevel];
                requiredLevelLabel.color = TheManager.leagueLabelColors[stockCarProperties.requiredLevel];
				leagueIcons[stockCarProperties.requiredLevel-1].SetActive(true);
                prevLeagueLevel = stockCarProperties.requiredLevel;

                // A car is locked unless the player has unlocked it with diamonds (a saved flag of
                // 1 per player and car) or its requiredLevel is at or below eventLevel. For
                // example, requiredLevel 4 with eventLevel 3 and no flag is locked.
                if ((PlayerPrefs.GetInt(TheManager.currentPlayerName + stockCarProperties.carID + "Unlocked") == 1 || stockCarProperties.requiredLevel <= eventLevel) == false)
                {
                    // For a locked car, hides the price, blocks buying and looking, and shows the
                    // diamond cost of unlocking.
                    if (lockedParent.activeInHierarchy == false)
                    {
                        lockedParent.SetActive(true);
                        purchaseButton.isEnabled = false;
                        lookButton.isEnabled = false;

                        requiredLevelLabel.text = TheManager.leagues[stockCarProperties.requiredLevel];
                        requiredLevelLabel.color = TheManager.leagueLabelColors[stockCarProperties.requiredLevel];
                        leagueIcons[stockCarProperties.requiredLevel-1].SetActive(true);
                        prevLeagueLevel = stockCarProperties.requiredLevel;
                        priceParent.SetActive(false);
                        unlockDiamondLabel.text = (requiredDiamondToUnlock()).ToString();
                    }
                }
                else
                {
                    // For an unlocked car, shows the price with group separators, such as 25000 as
                    // 25,000 in an English culture.
                    lockedParent.SetActive(false);
                    purchaseButton.isEnabled = true;
                    lookButton.isEnabled = true;
                    priceLabel.text = "" + stockCarProperties.price.ToString("n0");
                    priceParent.SetActive(true);
                }
            }
        }

        // Arrow states can only be set once the loop has fixed currentCarNumber.
        SetActiveArrows();

        // Gives every shared paint material the same smoothness and metallic value, so all cars
        // start with one finish in the shop.
        TheManager.backBumperMat.SetFloat("_Glossiness", glossiness);
        TheManager.frontBumperMat.SetFloat("_Glossiness", glossiness);
        TheManager.sidePanelMat.SetFloat("_Glossiness", glossiness);
        TheManager.wideBodyMat.SetFloat("_Glossiness", glossiness);
        TheManager.doorMat.SetFloat("_Glossiness", glossiness);
        TheManager.hoodMat.SetFloat("_Glossiness", glossiness);
        TheManager.roofMat.SetFloat("_Glossiness", glossiness);
        TheManager.bagMat.SetFloat("_Glossiness", glossiness);
        TheManager.spoilerMat.SetFloat("_Glossiness", glossiness);
        TheManager.hoodInletMat.SetFloat("_Glossiness", glossiness);
        TheManager.roofScoopMat.SetFloat("_Glossiness", glossiness);
        TheManager.caliperMat.SetFloat("_Glossiness", glossiness);
        TheManager.backBumperMat.SetFloat("_Metallic", metallic);
        TheManager.frontBumperMat.SetFloat("_Metallic", metallic);
        TheManager.sidePanelMat.SetFloat("_Metallic", metallic);
        TheManager.wideBodyMat.SetFloat("_Metallic", metallic);
        TheManager.doorMat.SetFloat("_Metallic", metallic);
        TheManager.hoodMat.SetFloat("_Metallic", metallic);
        TheManager.roofMat.SetFloat("_Metallic", metallic);
        TheManager.bagMat.SetFloat("_Metallic", metallic);
        TheManager.spoilerMat.SetFloat("_Metallic", metallic);
        TheManager.hoodInletMat.SetFloat("_Metallic", metallic);
        TheManager.roofScoopMat.SetFloat("_Metallic", metallic);
        TheManager.caliperMat.SetFloat("_Metallic", metallic);

        // The second turntable is only visible during a switch: UpdateShowingCar turns its
        // renderer on and DisableTurnTable turns it off.
        turnTable2.GetComponent<MeshRenderer>().enabled = false;

        // Graphics level 0 turns sun shadows off, and levels 1 and 2 both use soft shadows. Any
        // other level leaves the light as set in the scene.
        if (TheManager.currentGraphicsLevel() == 0)
        {
            directionalLight.shadows = LightShadows.None;
        }

        if (TheManager.currentGraphicsLevel() == 1)
        {
            directionalLight.shadows = LightShadows.Soft;
        }

        if (TheManager.currentGraphicsLevel() == 2)
        {
            directionalLight.shadows = LightShadows.Soft;
        }

        // Computed the same way as eventLevel; it names the league icon prefab to load.
        int eveLevel = TheManager.currentEventLevel(TheManager.currentLeague(TheManager.currentCup()));

        leagueIcon = Instantiate(Resources.Load<GameObject>("Misc/LeagueIcons/" + eveLevel.ToString()), leagueIconPosition.position, Quaternion.identity, leagueIconPosition);
        leagueIcon.transform.localScale = Vector3.one;
        // Resets the icon root to unit scale and shrinks its first child to 0.8.
        leagueIcon.transform.GetChild(0).localScale = new Vector3(0.8f, 0.8f, 0.8f);

        // Header labels read straight from saved values. Cash and diamonds are refreshed later
        // through UpdateCashLabel.
        cashLabel.text = "" + PlayerPrefs.GetInt(TheManager.currentPlayerName + "Cash").ToString("n0");
        cupLabel.text = "" + PlayerPrefs.GetInt(TheManager.currentPlayerName + "Cup").ToString("n0");
        diamondLabel.text = "" + PlayerPrefs.GetInt(TheManager.currentPlayerName + "Diamond").ToString("n0");
        playerNameLabel.text = TheManager.currentPlayerName;
    }

    void Start()
    {
      // Starts the music once Awake has built the scene. The frozen-frame image stays hidden until
      // the market opens.
      StartCoroutine(PlayLoop());
      renderedTextureObject.SetActive(false);

        // At event level 0 the unlock-now button is hidden for the whole visit.
        if (eventLevel == 0)
        {
            unlockNowButton.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        // Copies the sky's hour into the static value every frame, so it follows the running day
        // cycle.
        TheManager.theGameHour = todSky.Cycle.Hour;

        // The secondary light is on before hour 5.7 and after hour 15; for example, it is on at
        // 16.0 and off at 12.0.
        if (todSky.Cycle.Hour < 5.7 || todSky.Cycle.Hour > 15)
        {
            secondaryLight.SetActive(true);
        }
        else
        {
            secondaryLight.SetActive(false);
        }
    }

    /// <summary>
    /// Waits 0.1 s, plays the intro once, then after the intro length minus 0.02 s switches to the
    /// looping clip, so the loop starts about when the intro ends.
    /// </summary>
    IEnumerator PlayLoop()
    {
		yield return new WaitForSeconds(0.1f);
    	backgroundMusicSource.clip = intro;
    	backgroundMusicSource.Play();
    	yield return new WaitForSeconds(intro.length - 0.02f);
    	backgroundMusicSource.clip = loop;
    	backgroundMusicSource.Play();
    	backgroundMusicSource.loop = true;
  	}

    /// <summary>
    /// Starts a one-second switch to index currentCarNumber + currentDirection and schedules the
    /// follow-up work by time. ChangeColor and DisableCar run at 0.5 s, UpdatePrice at 0.7 s, and
    /// KeepArrowsDisabled and DisableTurnTable finish at 1 s. The new index must stay in range,
    /// which SetActiveArrows enforces through the arrow buttons.
    /// </summary>
    public void UpdateShowingCar()
    {
        turnTable2.GetComponent<MeshRenderer>().enabled = true;

        int previousCar = currentCarNumber;

        // With direction 1, turnTable2 carries the outgoing car from x 0 to +10, while turnTable
        // brings the incoming car from -10 to 0. Direction -1 mirrors both moves.
        turnTable2.transform.localPosition = Vector3.zero;
        turnTable.transform.localPosition = new Vector3(-10 * currentDirection, 0, 0);

        // The outgoing car moves under carPositions2 before the index changes, because afterwards
        // currentCarNumber names the incoming car.
        cars[currentCarNumber].transform.parent = carPositions2.transform;
        cars[currentCarNumber].transform.localPosition = Vector3.zero;

        currentCarNumber = currentCarNumber + currentDirection;

        cars[currentCarNumber].transform.parent = carPositions.transform;
        cars[currentCarNumber].transform.localPosition = Vector3.zero;
        cars[currentCarNumber].SetActive(true);

        // The incoming car's properties become the values every coroutine below reads.
        stockCarProperties = cars[currentCarNumber].GetComponent<StockCarProperties>();

        passingTime = 1;

        iTween.MoveTo(turnTable, iTween.Hash("x", 0, "time", passingTime, "isLocal", true, "easeType", "easeInOutCubic"));
        iTween.MoveTo(turnTable2, iTween.Hash("x", 10 * currentDirection, "time", passingTime, "isLocal", true, "easeType", "easeInOutCubic"));

        // Sets the end-of-list arrow states at once, although KeepArrowsDisabled turns the arrows
        // off straight away for the slide.
        SetActiveArrows();

        StartCoroutine(ChangeColor());
        StartCoroutine(KeepArrowsDisabled(passingTime));
        StartCoroutine(DisableCar(previousCar));
        StartCoroutine(UpdatePrice());
        StartCoroutine(DisableTurnTable());
    }

    /// <summary>
    /// Blocks browsing, buying, looking and unlocking for waitTime seconds. It then restores them
    /// and sets the purchase label and lock state for the car now shown.
    /// </summary>
    IEnumerator KeepArrowsDisabled(float waitTime)
    {
        rightArrow.isEnabled = false;
        leftArrow.isEnabled = false;
        purchaseButton.isEnabled = false;
        lookButton.isEnabled = false;
        unlockNowButton.isEnabled = false;

        yield return new WaitForSeconds(waitTime);

        rightArrow.isEnabled = true;
        leftArrow.isEnabled = true;
        purchaseButton.defaultColor = purchasableColor;
        unlockNowButton.isEnabled = true;

        SetActiveArrows();

        // Shows BUY MORE when the player already owns at least one copy of this car, and BUY
        // otherwise.
        if (PlayerPrefs.GetInt("" + TheManager.currentPlayerName + stockCarProperties.carID + "Purchased") > 0)
        {
            purchaseButtonLabel.text = "BUY MORE";
        }
        else
        {
            purchaseButtonLabel.text = "BUY";
        }

        // Applies the same lock rule as Awake: buying and looking stay off for a locked car.
        if ((PlayerPrefs.GetInt(TheManager.currentPlayerName + stockCarProperties.carID + "Unlocked") == 1 || stockCarProperties.requiredLevel <= eventLevel) == false)
        {
            purchaseButton.isEnabled = false;
            lookButton.isEnabled = false;
        }
        else
        {
            purchaseButton.isEnabled = true;
            lookButton.isEnabled = true;
        }

        // Counts completed switches. On the 50th, an interstitial is shown unless ads were removed
        // or GameStatus is 2, and the count restarts either way.
        clickedCount++;

        if (clickedCount >= 50)
        {
            if (PlayerPrefs.GetInt("RemoveAds") != 1 && PlayerPrefs.GetInt("GameStatus") != 2)
            {
                AdsManager.instance.ShowInterstitial();
            }
            
            clickedCount = 0;
        }
    }

    /// <summary>
    /// Waits half of the one-second slide, then paints the shared body, rim and window materials
    /// with the incoming car's stock values.
    /// </summary>
    IEnumerator ChangeColor()
    {
        yield return new WaitForSeconds(0.5f);

        for (i = 0; i < carBodyMaterials.Length; i++)
        {
            carBodyMaterials[i].color = cars[currentCarNumber].GetComponent<StockCarProperties>().stockColor;
        }

        TheManager.rimMat.color = cars[currentCarNumber].GetComponent<StockCarProperties>().stockRimColor;
        TheManager.rimMat.SetFloat("_Glossiness", stockCarProperties.stockRimSoftness);
        TheManager.rimMat.SetFloat("_Metallic", stockCarProperties.stockRimMetallic);
        TheManager.backWindowMat.color = stockCarProperties.stockWindowColor;
        TheManager.frontWindowMat.color = stockCarProperties.stockWindowColor;
        TheManager.sideWindowMat.color = stockCarProperties.stockWindowColor;
        TheManager.sideBackWindowMat.color = stockCarProperties.stockWindowColor;
    }

    /// <summary>
    /// After 0.5 s, hides the outgoing car and returns it under carPositions at local zero. It then
    /// refreshes the bars, labels and lock overlay from stockCarProperties, which already describes
    /// the new car.
    /// </summary>
    IEnumerator DisableCar(int carNumber)
    {
        yield return new WaitForSeconds(0.5f);

        cars[carNumber].SetActive(false);
        cars[carNumber].transform.parent = carPositions.transform;
        cars[carNumber].transform.localPosition = Vector3.zero;

        accelerationBar.transform.localScale = new Vector3(stockCarProperties.stockAccelerationMenu, 1, 1);
        topSpeedBar.transform.localScale = new Vector3(stockCarProperties.stockTopSpeedMenu, 1, 1);
        handlingBar.transform.localScale = new Vector3(stockCarProperties.stockHandlingMenu, 1, 1);
        nitroBar.transform.localScale = new Vector3(stockCarProperties.stockNitroMenu, 1, 1);
        offroadBar.transform.localScale = new Vector3(stockCarProperties.stockOffroadMenu, 1, 1);

        carTypeLabel.text = stockCarProperties.carType;
        drivelineLabel.text = stockCarProperties.stockTransmissionType;
        fuelTypeLabel.text = stockCarProperties.fuelType;
        weightLabel.text = stockCarProperties.weight + " T";

        TheManager.AlphaTweener(electricIcon);

        // For a locked car, switches off the previously lit league icon and lights the new one,
        // with prevLeagueLevel recording which icon is lit. The lock panel fades in only if it was
        // hidden.
        if ((PlayerPrefs.GetInt(TheManager.currentPlayerName + stockCarProperties.carID + "Unlocked") == 1 || stockCarProperties.requiredLevel <= eventLevel) == false)
        {
            requiredLevelLabel.text = "" + TheManager.leagues[stockCarProperties.requiredLevel];
            requiredLevelLabel.color = TheManager.leagueLabelColors[stockCarProperties.requiredLevel];
			leagueIcons[prevLeagueLevel-1].SetActive(false);
			leagueIcons[stockCarProperties.requiredLevel-1].SetActive(true);
            prevLeagueLevel = stockCarProperties.requiredLevel;

            if (lockedParent.activeInHierarchy == false)
            {
                lockedParent.GetComponent<UIWidget>().alpha = 0;
                lockedParent.SetActive(true);
                TheManager.AlphaTweener(lockedParent);
            }

            // Recomputes the diamond cost for each locked car that is shown.
            unlockDiamondLabel.text = (requiredDiamondToUnlock()).ToString();
        }
        else
        {
            lockedParent.SetActive(false);
        }
    }

    /// <summary>
    /// Shows ? immediately and the real price after 0.7 s; for a locked car it hides the price
    /// block instead.
    /// </summary>
    IEnumerator UpdatePrice()
    {
        priceLabel.text = "?";

        yield return new WaitForSeconds(0.7f);

        if ((PlayerPrefs.GetInt(TheManager.currentPlayerName + stockCarProperties.carID + "Unlocked") == 1 || stockCarProperties.requiredLevel <= eventLevel) == false)
        {
            priceParent.SetActive(false);
        }
        else
        {
            priceLabel.text = "" + cars[currentCarNumber].GetComponent<StockCarProperties>().price.ToString("n0");
            priceParent.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the second turntable after 1 s, when both slides have ended.
    /// </summary>
    IEnumerator DisableTurnTable()
    {
        yield return new WaitForSeconds(1f);

        turnTable2.GetComponent<MeshRenderer>().enabled = false;
    }

    /// <summary>
    /// Enables both arrows, then disables the right one at the last index and the left one at 0.
    /// With a single car, both end up disabled.
    /// </summary>
    public void SetActiveArrows()
    {
        rightArrow.isEnabled = true;
        leftArrow.isEnabled = true;

        if (currentCarNumber == cars.Length - 1)
        {
            rightArrow.isEnabled = false;
        }

        if (currentCarNumber == 0)
        {
            leftArrow.isEnabled = false;
        }
    }

    /// <summary>
    /// Charges the price snapshotted by AskConfirmation and grants level points of price / 20, so
    /// 20,000 gives 1000. Copies are counted per car ID: the first purchase of a car sets its
    /// Purchased count and CurrentCarNo to 1, making currentCar player name + car ID + 1; a second
    /// purchase uses 2.
    /// </summary>
    public void PurchaseCar()
    {
        if (currentCash >= currentPrice)
        {
            PlayerPrefs.SetInt(TheManager.currentPlayerName + "Cash", currentCash - currentPrice);

            TheManager.AddLevelPoints(currentPrice / 20f);

            PlayerPrefs.SetString(TheManager.currentPlayerName + "CurrentCarID", stockCarProperties.carID);
            currentCarID = PlayerPrefs.GetString(TheManager.currentPlayerName + "CurrentCarID");
            PlayerPrefs.SetInt("" + TheManager.currentPlayerName + currentCarID + "Purchased", PlayerPrefs.GetInt("" + TheManager.currentPlayerName + currentCarID + "Purchased") + 1);
            PlayerPrefs.SetString(TheManager.currentPlayerName + "CurrentCarNo", "" + PlayerPrefs.GetInt("" + TheManager.currentPlayerName + currentCarID + "Purchased"));
            currentCar = TheManager.currentPlayerName + PlayerPrefs.GetString(TheManager.currentPlayerName + "CurrentCarID") + PlayerPrefs.GetString(TheManager.currentPlayerName + "CurrentCarNo");

            // Any purchase moves a GameStatus of 2 on to 3.
            if (PlayerPrefs.GetInt("GameStatus") == 2)
            {
                PlayerPrefs.SetInt("GameStatus", 3);
            }

            // A purchase while CareerStatus is 1 moves it to 2, records PreviousLevel 1 and sets
            // GamePlayManager's first-car flag.
            if (PlayerPrefs.GetInt(TheManager.currentPlayerName + "CareerStatus") == 1)
            {
                PlayerPrefs.SetInt(TheManager.currentPlayerName + "CareerStatus", 2);
                PlayerPrefs.SetInt(TheManager.currentPlayerName + "PreviousLevel", 1);
                GamePlayManager.firstTimeCar = true;
            }

            // MyCarsID and MyCarsNo grow together, so the same index in both lists names one owned
            // copy by car ID and copy number.
            List<string> myCarsIDList = new List<string>(PlayerPrefsX.GetStringArray(TheManager.currentPlayerName + "MyCarsID"));
            myCarsIDList.Add(PlayerPrefs.GetString(TheManager.currentPlayerName + "CurrentCarID"));
            string[] myCarsIDArray = myCarsIDList.ToArray();

            PlayerPrefsX.SetStringArray(TheManager.currentPlayerName + "MyCarsID", myCarsIDArray);

            List<string> myCarsNoList = new List<string>(PlayerPrefsX.GetStringArray(TheManager.currentPlayerName + "MyCarsNo"));
            myCarsNoList.Add(PlayerPrefs.GetString(TheManager.currentPlayerName + "CurrentCarNo"));
            string[] myCarsNoArray = myCarsNoList.ToArray();

            PlayerPrefsX.SetStringArray(TheManager.currentPlayerName + "MyCarsNo", myCarsNoArray);

            // Fills every saved setting of the new copy with stock values: 000 part IDs, stock
            // tires and rim, and stock performance levels stored both as current and as stock
            // baselines. Every panel gets the stock color with glossiness softness and zero
            // metallic, plus plain vinyl and text stickers.
            PlayerPrefs.SetString("" + currentCar + "CurrentBackBumperID", "000");
            PlayerPrefs.SetString("" + currentCar + "CurrentFrontBumperID", "000");
            PlayerPrefs.SetString("" + currentCar + "CurrentHoodID", "000");
            PlayerPrefs.SetString("" + currentCar + "CurrentSidePanelID", "000");
            PlayerPrefs.SetString("" + currentCar + "CurrentWideBodyID", "000");
            PlayerPrefs.SetString("" + currentCar + "CurrentSpoilerID", "000");
            PlayerPrefs.SetString("" + currentCar + "CurrentRoofScoopID", "000");
            PlayerPrefs.SetString("" + currentCar + "CurrentLedID", "000");
            PlayerPrefs.SetString("" + currentCar + "CurrentBarID", "000");
            PlayerPrefs.SetString("" + currentCar + "CurrentTireSizeID", stockCarProperties.stockTireSizeID);
            PlayerPrefs.SetString("" + currentCar + "CurrentTireType", stockCarProperties.stockTireType);
            PlayerPrefs.SetString("" + currentCar + "CurrentRimID", stockCarProperties.stockRimID);
            PlayerPrefs.SetString("" + currentCar + "CurrentRimType", "Stock");
            PlayerPrefs.SetInt("" + currentCar + "ElectricLevel", stockCarProperties.electricLevel);
            PlayerPrefs.SetFloat("" + currentCar + "StockTorque", stockCarProperties.stockTorque);
            PlayerPrefs.SetFloat("" + currentCar + "StockTopSpeed", stockCarProperties.stockTopSpeed);
            PlayerPrefs.SetFloat("" + currentCar + "StockHandling", stockCarProperties.stockHandling);
            PlayerPrefs.SetFloat("" + currentCar + "StockGearDelay", stockCarProperties.stockGearDelay);
            PlayerPrefs.SetInt("" + currentCar + "CurrentEngineLevel", stockCarProperties.stockEngineLevel);
            PlayerPrefs.SetInt("" + currentCar + "CurrentTransmissionLevel", stockCarProperties.stockTransmissionLevel);
            PlayerPrefs.SetInt("" + currentCar + "CurrentGearLevel", stockCarProperties.stockGearboxLevel);
            PlayerPrefs.SetInt("" + currentCar + "CurrentNOSLevel", stockCarProperties.stockNosLevel);
            PlayerPrefs.SetInt("" + currentCar + "CurrentTurboLevel", stockCarProperties.stockTurbochargerLevel);
            PlayerPrefs.SetInt("" + currentCar + "CurrentSuperchargerLevel", stockCarProperties.stockSuperchargerLevel);
            PlayerPrefs.SetInt("" + currentCar + "CurrentSteeringLevel", stockCarProperties.stockSteeringLevel);
            PlayerPrefs.SetInt("" + currentCar + "CurrentTireLevel", stockCarProperties.stockTireLevel);
            PlayerPrefs.SetInt("" + currentCar + "CurrentSuspensionLevel", stockCarProperties.stockSuspensionLevel);
            PlayerPrefs.SetInt("" + currentCar + "CurrentBrakeLevel", stockCarProperties.stockBrakeLevel);
            PlayerPrefs.SetInt("" + currentCar + "CurrentECULevel", stockCarProperties.stockECULevel);
            PlayerPrefs.SetInt("" + currentCar + "CurrentFuelTankLevel", stockCarProperties.stockFuelTankLevel);
            PlayerPrefs.SetInt("" + currentCar + "StockEngineLevel", stockCarProperties.stockEngineLevel);
            PlayerPrefs.SetInt("" + currentCar + "StockTransmissionLevel", stockCarProperties.stockTransmissionLevel);
            PlayerPrefs.SetInt("" + currentCar + "StockGearLevel", stockCarProperties.stockGearboxLevel);
            PlayerPrefs.SetInt("" + currentCar + "StockNOSLevel", stockCarProperties.stockNosLevel);
            PlayerPrefs.SetInt("" + currentCar + "StockTurboLevel", stockCarProperties.stockTurbochargerLevel);
            PlayerPrefs.SetInt("" + currentCar + "StockSuperchargerLevel", stockCarProperties.stockSuperchargerLevel);
            PlayerPrefs.SetInt("" + currentCar + "StockSteeringLevel", stockCarProperties.stockSteeringLevel);
            PlayerPrefs.SetInt("" + currentCar + "StockTireLevel", stockCarProperties.stockTireLevel);
            PlayerPrefs.SetInt("" + currentCar + "StockSuspensionLevel", stockCarProperties.stockSuspensionLevel);
            PlayerPrefs.SetInt("" + currentCar + "StockBrakeLevel", stockCarProperties.stockBrakeLevel);
            PlayerPrefs.SetInt("" + currentCar + "StockECULevel", stockCarProperties.stockECULevel);
            PlayerPrefs.SetInt("" + currentCar + "StockFuelTankLevel", stockCarProperties.stockFuelTankLevel);

            PlayerPrefsX.SetColor("" + currentCar + "CurrentRearBumperColor", stockCarProperties.stockColor);
            PlayerPrefsX.SetColor("" + currentCar + "CurrentFrontBumperColor", stockCarProperties.stockColor);
            PlayerPrefsX.SetColor("" + currentCar + "CurrentSideSkirtsColor", stockCarProperties.stockColor);
            PlayerPrefsX.SetColor("" + currentCar + "CurrentWideBodyColor", stockCarProperties.stockColor);
            PlayerPrefsX.SetColor("" + currentCar + "CurrentDoorsColor", stockCarProperties.stockColor);
            PlayerPrefsX.SetColor("" + currentCar + "CurrentHoodColor", stockCarProperties.stockColor);
            PlayerPrefsX.SetColor("" + currentCar + "CurrentRoofColor", stockCarProperties.stockColor);
            PlayerPrefsX.SetColor("" + currentCar + "CurrentTrunkLidColor", stockCarProperties.stockColor);
            PlayerPrefsX.SetColor("" + currentCar + "CurrentSpoilerColor", stockCarProperties.stockColor);
            PlayerPrefsX.SetColor("" + currentCar + "CurrentHoodInletColor", stockCarProperties.stockColor);
            PlayerPrefsX.SetColor("" + currentCar + "CurrentRoofScoopColor", stockCarProperties.stockColor);
            PlayerPrefsX.SetColor("" + currentCar + "CurrentCaliperColor", stockCarProperties.stockCaliperColor);
            PlayerPrefsX.SetColor("" + currentCar + "CurrentLedColor", Color.white);
            PlayerPrefsX.SetColor("" + currentCar + "CurrentBarColor", Color.white);
            PlayerPrefsX.SetColor("" + currentCar + "CurrentRimColor", stockCarProperties.stockRimColor);
            PlayerPrefs.SetString("" + currentCar + "CurrentTireSideID", "000");
            PlayerPrefs.SetString("" + currentCar + "CurrentVinylType", "Plain");
            PlayerPrefs.SetString("" + currentCar + "CurrentVinylName", "000");
            PlayerPrefsX.SetColor("" + currentCar + "CurrentVinylColor", Color.clear);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentVinylSoftness", glossiness);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentVinylMetallic", 0f);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentSpoilerSoftness", glossiness);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentHoodSoftness", glossiness);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentRoofSoftness", glossiness);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentRoofScoopSoftness", glossiness);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentTrunkLidSoftness", glossiness);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentWideBodySoftness", glossiness);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentRearBumperSoftness", glossiness);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentFrontBumperSoftness", glossiness);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentDoorsSoftness", glossiness);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentSideSkirtsSoftness", glossiness);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentHoodInletSoftness", glossiness);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentCaliperSoftness", glossiness);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentBarSoftness", glossiness);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentSpoilerMetallic", 0f);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentHoodMetallic", 0f);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentRoofMetallic", 0f);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentRoofScoopMetallic", 0f);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentTrunkLidMetallic", 0f);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentWideBodyMetallic", 0f);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentRearBumperMetallic", 0f);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentFrontBumperMetallic", 0f);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentDoorsMetallic", 0f);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentSideSkirtsMetallic", 0f);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentHoodInletMetallic", 0f);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentCaliperMetallic", 0f);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentBarMetallic", 0f);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentRimSoftness", stockCarProperties.stockRimSoftness);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentRimMetallic", stockCarProperties.stockRimMetallic);
            PlayerPrefsX.SetColor("" + currentCar + "CurrentFrontWindowColor", stockCarProperties.stockWindowColor);
            PlayerPrefsX.SetColor("" + currentCar + "CurrentRearWindowColor", stockCarProperties.stockWindowColor);
            PlayerPrefsX.SetColor("" + currentCar + "CurrentSideWindowColor", stockCarProperties.stockWindowColor);
            PlayerPrefsX.SetColor("" + currentCar + "CurrentFrontLightColor", stockCarProperties.stockFrontLightColor);
            PlayerPrefsX.SetColor("" + currentCar + "CurrentRearLightColor", stockCarProperties.stockRearLightColor);
            PlayerPrefs.SetString("" + currentCar + "CurrentBuildType", stockCarProperties.stockBuildType);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentSuspensionHeight", stockCarProperties.stockSuspensionHeight);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentCamber", stockCarProperties.stockCamber);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentCarAttraction", stockCarProperties.stockCarAttraction);
            PlayerPrefs.SetFloat("" + currentCar + "CurrentCarPointMultiplier", stockCarProperties.stockLevelPointMultiplier);
            PlayerPrefs.SetString("" + currentCar + "CurrentFrontWindowStickerID", "000");
            PlayerPrefs.SetString("" + currentCar + "CurrentRearWindowStickerID", "000");
            PlayerPrefs.SetString("" + currentCar + "CurrentSideWindowStickerID", "000");
            PlayerPrefs.SetString("" + currentCar + "CurrentFrontWindowStickerType", "Texts");
            PlayerPrefs.SetString("" + currentCar + "CurrentBackWindowStickerType", "Texts");
            PlayerPrefs.SetString("" + currentCar + "CurrentSideWindowStickerType", "Texts");

            PlayerPrefs.SetFloat("" + currentCar + "StockCarViewDistance", stockCarProperties.stockCarViewDistance);
            PlayerPrefsX.SetColor("" + currentCar + "CurrentCaliperColor", stockCarProperties.stockCaliperColor);

            // Switches the price label and button to the purchased state, using purchasedColor.
            priceLabel.text = "PURCHASED!";
            purchaseButtonLabel.text = "PURCHASED";
            purchaseButton.defaultColor = purchasedColor;
        }

        // Refreshes the labels, closes the confirmation and shows the purchased panel with its
        // vortex tweens. The buy button then stays off until a later switch turns it back on.
        UpdateCashLabel();
        DisableConfirmationAfterPurchase();

        purchasedParent.SetActive(true);
        purchasedParent.GetComponent<TweenAlpha>().enabled = true;
        purchasedParent.GetComponent<TweenAlpha>().ResetToBeginning();

        TheManager.AlphaTweener(vortex);
        TheManager.ScaleTweener(vortex);
        TheManager.RotationTweener(vortex);

        purchaseButton.isEnabled = false;

        TheManager.PositionTweener(purchasedPivot);
    }

    /// <summary>
    /// When the device has network access and RewardedAdTimer.value is at least 1, closing this
    /// panel offers a rewarded video instead; otherwise the panel simply closes.
    /// </summary>
    public void CloseNotEnoughCash()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (RewardedAdTimer.value >= 1)
            {
                notEnoughCashPivot.SetActive(false);
                rewardedVideoAskPivot.GetComponent<UIWidget>().alpha = 0;
                TheManager.AlphaTweener(rewardedVideoAskPivot);
                rewardedVideoAskPivot.SetActive(true);
                TheManager.PositionTweener(rewardedVideoAskPivot);
            }
            else
            {
                DisableNotEnoughCash();
            }
        }
        else
        {
            DisableNotEnoughCash();
        }
    }

    public void DisableNotEnoughCash()
    {
        notEnoughCashParent.SetActive(false);
    }

    public void ShowRewardedAdCash()
    {
        // RewardVideoCash receives the video's result from the ad manager.
        AdsManager.instance.ShowRewardedVideo(RewardVideoCash);
    }

    /// <summary>
    /// On success, adds 500 cash, closes the confirmation, disables the video button and restarts
    /// RewardedAdTimer at 0 from the current time. On failure nothing changes.
    /// </summary>
    void RewardVideoCash(bool isSuccess)
    {
        if (isSuccess)
        {
            PlayerPrefs.SetInt("" + TheManager.currentPlayerName + "Cash", PlayerPrefs.GetInt("" + TheManager.currentPlayerName + "Cash") + 500);
            rewardedAdSuccesParent.SetActive(true);
            confirmationParent.SetActive(false);
            UpdateCashLabel();
            rewardedVideoButton.isEnabled = false;
            RewardedAdTimer.value = 0;
            RewardedAdTimer.startedTime = Time.time;
        }
    }

    public void CloseRewardSuccess()
    {
        rewardedAdSuccesParent.SetActive(false);
    }

    public void SendCarToGarage()
    {
        // Saves the car just bought as the current car, the one its CurrentCarNo copy belongs to.
        PlayerPrefs.SetString(TheManager.currentPlayerName + "CurrentCarID", currentCarID);

        // Keeps buying disabled for this car while the look, look-back and arrow controls come
        // back.
        purchasedParent.SetActive(false);
        purchaseButton.isEnabled = false;
        lookButton.isEnabled = true;
        lookBackButton.isEnabled = true;
        SetActiveArrows();

        blurEffect.enabled = false;
    }

    private void DisableConfirmationAfterPurchase()
    {
        confirmationParent.SetActive(false);
    }

    /// <summary>
    /// Reads cash and diamonds fresh from PlayerPrefs, so calling it after any balance change keeps
    /// the header in step.
    /// </summary>
    public void UpdateCashLabel()
    {
        cashLabel.text = "" + PlayerPrefs.GetInt(TheManager.currentPlayerName + "Cash").ToString("n0");
        diamondLabel.text = "" + PlayerPrefs.GetInt(TheManager.currentPlayerName + "Diamond").ToString("n0");
    }

    /// <summary>
    /// Snapshots cash and the shown car's price into the fields PurchaseCar uses. It then opens
    /// either the confirmation with navigation locked or the not-enough-cash panel.
    /// </summary>
    public void AskConfirmation()
    {
        currentCash = PlayerPrefs.GetInt(TheManager.currentPlayerName + "Cash");
        stockCarProperties = cars[currentCarNumber].GetComponent<StockCarProperties>();
        currentPrice = stockCarProperties.price;

        if (currentCash >= currentPrice)
        {
            purchaseButton.isEnabled = false;
            rightArrow.isEnabled = false;
            leftArrow.isEnabled = false;
            lookButton.isEnabled = false;
            lookBackButton.isEnabled = false;

            // Alpha starts at 0 so the fade tween begins from invisible.
            confirmationParent.GetComponent<UIPanel>().alpha = 0;
            TheManager.PositionTweener(confirmationPivot);
            TheManager.AlphaTweener(confirmationParent);
            confirmationParent.SetActive(true);

            confirmationPriceLabel.text = "" + currentPrice.ToString("n0");
            confirmationCashLabel.text = "" + currentCash.ToString("n0");
            confirmationPivot.SetActive(true);
            rewardedVideoAskPivot.SetActive(false);
        }
        else
        {
            notEnoughCashParent.GetComponent<UIPanel>().alpha = 0;
            notEnoughCashParent.SetActive(true);
            notEnoughCashPivot.SetActive(true);
            rewardedVideoAskPivot.SetActive(false);
            TheManager.AlphaTweener(notEnoughCashParent);
            TheManager.PositionTweener(notEnoughCashPivot);

            // Shows the shortfall; a price of 30,000 with 12,500 cash shows 17,500.
            youNeedLabel.text = "" + (currentPrice - currentCash).ToString("n0");
        }
    }

    /// <summary>
    /// Cancel path: closes the panel and restores the buttons that AskConfirmation turned off.
    /// </summary>
    public void DisableConfirmation()
    {
        confirmationParent.SetActive(false);
        purchaseButton.isEnabled = true;
        SetActiveArrows();
        lookButton.isEnabled = true;
        lookBackButton.isEnabled = true;
    }

    /// <summary>
    /// Removes the fader object permanently, whereas DisableFadePanel only deactivates it.
    /// </summary>
    public void DestroyFader()
    {
        Destroy(startFader);
    }

    public void DisableFadePanel()
    {
        startFader.SetActive(false);
    }

    /// <summary>
    /// Enters look mode by hiding the arrows and look button, showing the orbit controls and moving
    /// the camera center to local z -0.1 over 1 s.
    /// </summary>
    public void LookButton()
    {
        cameraAroundButton.SetActive(true);
        rightArrow.gameObject.SetActive(false);
        leftArrow.gameObject.SetActive(false);

        lookMenuParent.SetActive(true);

        iTween.MoveTo(cameraCenter, iTween.Hash("z", -0.1f, "time", 1, "easeType", "easeOutCubic", "islocal", true));

        lookButton.isEnabled = false;
        lookButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves the camera center back to z -0.2 and the rotate pivot to zero rotation over 1 s, and
    /// tells the orbit script to reset. The arrows and look button return after the same 1 s.
    /// </summary>
    public void BackFromLook()
    {
        StartCoroutine(BackFromLookYield());
        cameraAroundButton.SetActive(false);

        lookMenuParent.SetActive(false);

        iTween.MoveTo(cameraCenter, iTween.Hash("z", -0.2f, "time", 1, "easeType", "easeInOutCubic", "islocal", true));
        iTween.RotateTo(cameraRotatePivot, iTween.Hash("x", 0f, "y", 0f, "z", 0f, "time", 1, "easeType", "easeInOutCubic", "islocal", true));
        cameraRotatePivot.GetComponent<CameraRotateAroundObject>().reset = true;
    }

    IEnumerator BackFromLookYield()
    {
        yield return new WaitForSeconds(1f);

        rightArrow.gameObject.SetActive(true);
        leftArrow.gameObject.SetActive(true);
        SetActiveArrows();

        lookButton.gameObject.SetActive(true);
        lookButton.isEnabled = true;
    }

    public void OpenMarket()
    {
        // Creates the market panel once and caches it in TheManager.marketParent; every open then
        // moves it to the UI root and refreshes its anchors.
        if (TheManager.marketParent == null)
        {
            TheManager.marketParent = Instantiate(Resources.Load<GameObject>("MenuObjects/MarketParent"), uiRootObject.transform.position, Quaternion.identity);
        }

        TheManager.marketParent.transform.position = uiRootObject.transform.position;

        TheManager.marketParent.GetComponent<UIPanel>().ResetAndUpdateAnchors();

        TheManager.AlphaTweener(TheManager.marketParent);
        TheManager.marketParent.SetActive(true);
        mainButtonsParent.SetActive(false);
        notEnoughCashParent.SetActive(false);

        StartCoroutine(TheManager.IncreaseBlur(6, 0.3f, blurEffect));

        // FreezeFrame waits 0.31 s of real time, which is longer than the 0.3 given to the blur
        // coroutine started just before it.
        freezeCo = StartCoroutine(FreezeFrame(0.31f));
    }

    public void CloseMarket()
    {
        // Hands rendering back to the screen and frees the frozen frame's texture (the next open
        // makes a new one) before the frozen image is hidden.
        mainCamera.targetTexture = null;
        Destroy(renderTexture);
        mainCamera.enabled = true;
        renderedTextureObject.SetActive(false);

        // Stops a pending freeze so it cannot capture a frame after the market has closed.
        StopCoroutine(freezeCo);

        UpdateCashLabel();
        mainButtonsParent.SetActive(true);
        TheManager.marketParent.SetActive(false);
        blurEffect.enabled = false;
        SetActiveArrows();
    }

    /// <summary>
    /// Points the camera at a new screen-sized texture with a 24-bit depth buffer and shows that
    /// texture on the UI. It waits one frame so an image is rendered into it, then disables the
    /// camera so the image stays still. The realtime wait still elapses when the time scale is 0.
    /// </summary>
    IEnumerator FreezeFrame(float time)
    {
        yield return new WaitForSecondsRealtime(time);

        renderTexture = new RenderTexture(Screen.width, Screen.height, 24);

        mainCamera.targetTexture = renderTexture;

        renderedTextureObject.GetComponent<UITexture>().mainTexture = renderTexture;
        renderedTextureObject.SetActive(true);

        yield return null;

        mainCamera.enabled = false;
    }

    /// <summary>
    /// With enough diamonds for this car's unlock, opens the confirmation showing both amounts and
    /// blocks browsing. Otherwise it opens the market.
    /// </summary>
    public void UnlockNowButton()
    {
        if (PlayerPrefs.GetInt(TheManager.currentPlayerName + "Diamond") >= requiredDiamondToUnlock())
        {
            unlockCarConfirmationParent.GetComponent<UIPanel>().alpha = 0;
            unlockCarConfirmationParent.SetActive(true);
            TheManager.AlphaTweener(unlockCarConfirmationParent);
            unlockNowButton.isEnabled = false;

            unlockConfirmationDiamondLabel.text = requiredDiamondToUnlock().ToString();
            unlockBankDiamondLabel.text = PlayerPrefs.GetInt(TheManager.currentPlayerName + "Diamond").ToString();

            rightArrow.isEnabled = false;
            leftArrow.isEnabled = false;
        }
        else
        {
            OpenMarket();
        }
    }

    /// <summary>
    /// Cancel path: closes the unlock confirmation and restores the unlock button and arrows.
    /// </summary>
    public void UnlockNowNo()
    {
        unlockCarConfirmationParent.SetActive(false);
        unlockNowButton.isEnabled = true;
        SetActiveArrows();
    }

    /// <summary>
    /// The cost depends on how many levels requiredLevel sits above eventLevel, with each gap
    /// having a base price plus 5 per event level. For example, requiredLevel 5 with eventLevel 2
    /// is a gap of 3, giving 70 + 10 = 80. A gap of 0, a negative gap or a gap above 10 costs 0.
    /// </summary>
    int requiredDiamondToUnlock()
    {
        switch (stockCarProperties.requiredLevel - eventLevel)
        {
            case 0:
                return 0;
            case 1:
                return 15 + (eventLevel * 5);
            case 2:
                return 40 + (eventLevel * 5);
            case 3:
                return 70 + (eventLevel * 5);
            case 4:
                return 115 + (eventLevel * 5);
            case 5:
                return 145 + (eventLevel * 5);
            case 6:
                return 195 + (eventLevel * 5);
            case 7:
                return 245 + (eventLevel * 5);
            case 8:
                return 295 + (eventLevel * 5);
            case 9:
                return 345 + (eventLevel * 5);
            case 10:
                return 400 + (eventLevel * 5);
            default:
                return 0;
        }
    }

    /// <summary>
    /// Charges the diamonds and saves the per-player unlock flag that every later lock check reads.
    /// It then shows the price and enables buying and looking for this car.
    /// </summary>
    public void UnlockNowYes()
    {
        PlayerPrefs.SetInt(TheManager.currentPlayerName + "Diamond", PlayerPrefs.GetInt(TheManager.currentPlayerName + "Diamond") - requiredDiamondToUnlock());

        unlockCarConfirmationParent.SetActive(false);

        unlockedParent.GetComponent<UIPanel>().alpha = 0;
        unlockedParent.SetActive(true);
        TheManager.AlphaTweener(unlockedParent);
        TheManager.PositionTweener(unlockedPivot);
        TheManager.ScaleTweener(unlockedVortex);
        TheManager.AlphaTweener(unlockedVortex);
        TheManager.RotationTweener(unlockedVortex);

        lockedParent.SetActive(false);
        PlayerPrefs.SetInt(TheManager.currentPlayerName + stockCarProperties.carID + "Unlocked", 1);

        purchaseButton.isEnabled = true;
        SetActiveArrows();

        diamondLabel.text = PlayerPrefs.GetInt(TheManager.currentPlayerName + "Diamond").ToString("n0");

        priceParent.SetActive(true);
        priceLabel.text = "" + cars[currentCarNumber].GetComponent<StockCarProperties>().price.ToString("n0");
        lookButton.isEnabled = true;
    }
}
