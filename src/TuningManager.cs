/*
 * Sets up and runs the tuning shop scene for the current car. Awake loads the car's part keeper,
 * then loads and places every body part prefab for that car under the keeper's parts pivot, hiding
 * all but the installed ones. It then places the rims, tires, wheel offsets, LEDs, lighting,
 * league icon and labels. Start begins the music, and Update keeps the sky hour and the secondary
 * light in step. OpenMarket hides the tuning UI, blurs the view and, through FreezeFrame, replaces
 * the live camera with a still image. CloseMarket undoes this and relies on OpenMarket having
 * stored freezeCo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public partial class TuningManager : MonoBehaviour {
	
	public GameObject cameraObject;
	public GameObject cameraCenter;
	public Camera mainCamera;
	public GameObject screenRatioPivot;
	
	public GameObject partsPosition;
	private GameObject partsPivot;
	/// <summary>
	/// Static, so the part keeper spawned in Awake can be reached through the class rather than
	/// through this instance.
	/// </summary>
	public static PartKeeperSimple currentPartKeeper;
	public static GameObject currentPartKeeperObject;
	public static RimKeeper currentRimKeeper;
	[HideInInspector] public GameObject[] rimKeepers = new GameObject[4];
	[HideInInspector] public GameObject[] tireKeepers = new GameObject[4];
	
	private string[] tireIDs;
	
	
	private GameObject[] rimsFL;
	private GameObject[] rimsFR;
	private GameObject[] rimsRL;
	private GameObject[] rimsRR;
	
	private GameObject[] showingRimsFL;
	private GameObject[] showingRimsFR;
	private GameObject[] showingRimsRL;
	private GameObject[] showingRimsRR;
	
	private GameObject[] standardRimsFL;
	private GameObject[] standardRimsFR;
	private GameObject[] standardRimsRL;
	private GameObject[] standardRimsRR;
	
	private GameObject[] racingRimsFL;
	private GameObject[] racingRimsFR;
	private GameObject[] racingRimsRL;
	private GameObject[] racingRimsRR;
	
	private GameObject[] classicRimsFL;
	private GameObject[] classicRimsFR;
	private GameObject[] classicRimsRL;
	private GameObject[] classicRimsRR;

	private GameObject[] futuristicRimsFL;
	private GameObject[] futuristicRimsFR;
	private GameObject[] futuristicRimsRL;
	private GameObject[] futuristicRimsRR;

	private GameObject[] deepRimsFL;
	private GameObject[] deepRimsFR;
	private GameObject[] deepRimsRL;
	private GameObject[] deepRimsRR;
	
	private GameObject[] tiresFL;
	private GameObject[] tiresFR;
	private GameObject[] tiresRL;
	private GameObject[] tiresRR;
	

	/// <summary>
	/// Single-slot arrays, unlike the rim sets beside them, which are left unassigned here.
	/// </summary>
	private GameObject[] stockRimFL = new GameObject[1];
	private GameObject[] stockRimFR = new GameObject[1];
	private GameObject[] stockRimRL = new GameObject[1];
	private GameObject[] stockRimRR = new GameObject[1];
			

	
    [HideInInspector] public GameObject[] backBumpers;
    [HideInInspector] public GameObject[] frontBumpers;
    [HideInInspector] public GameObject[] hoods;
    [HideInInspector] public GameObject misc;
    [HideInInspector] public GameObject[] sidePanels;
    [HideInInspector] public GameObject[] wideBodies;
    [HideInInspector] public GameObject windowsParent;
    [HideInInspector] public GameObject[] tires;
    [HideInInspector] public GameObject[] roofScoops;
    [HideInInspector] public GameObject[] spoilers;

    [HideInInspector] public GameObject carLedParent;
    [HideInInspector] public Projector carLedProjector;

	
	
	
	[HideInInspector] public string[] rimIDs;
    /// <summary>
    /// Shared loop counter; every part loop in Awake reuses this field instead of a local variable.
    /// </summary>
    private int i;
    private int ii;
	private int dotDistance = 80;
	
    [HideInInspector] public int currentArrayNumber = 0;
    [HideInInspector] public int currentDirection = 0;
    [HideInInspector] public string currentPartsName = "ALL PARTS";
	[HideInInspector] public string currentPartNameToShow = "CURRENT PART";
	[HideInInspector] public int currentBodyButtonNumber = 0;
	private GameObject[] currentShowingArray;
	
	private Texture2D[] currentShowingTextures;
	private Texture2D[] paintableVinyls;
	private Texture2D[] legendaryVinyls;
	private Texture2D[] camouflageVinyls;
	
	[HideInInspector] public GameObject currentShowingButtonsParent;
	public GameObject bodyPartButtonsParent;
	public GameObject rimButtonsParent;
	public GameObject visualMainButtonsParent;
	public GameObject bodyPaintingButtonsParent;
	public GameObject vinylButtonsParent;
	public GameObject wheelPaintingButtonsParent;
    public GameObject windowsButtonsParent;
    public GameObject metalPlatingButtonsParent;
    public GameObject performanceButtonsParent;
	
	
	[HideInInspector] public GameObject[] currentShowingButtons;
	public GameObject[] bodyPartButtons;
	public GameObject[] rimButtons;
	public GameObject[] visualMainButtons;
	public GameObject[] bodyPaintingButtons;
	public GameObject[] vinylButtons;
	public GameObject[] wheelPaintingButtons;
    public GameObject[] windowsButtons;
    public GameObject[] metalPlatingButtons;
    public GameObject[] performanceButtons;
	
	public UIButton bodyPartsLeftArrow;
    public UIButton bodyPartsRightArrow;

    public UILabel partNameLabel;

    public GameObject selectorDot;
	
	public GameObject PartButtonSpriteOne;
	public GameObject PartButtonSpriteTwo;
	public GameObject PartButtonSpriteDark;
	
	public GameObject mainParent;
    public GameObject tuningParent;
    public GameObject tuningStructureParent;
	public GameObject selectorDotsParent;
    public GameObject confirmParent;
	
	[HideInInspector]
	public GameObject partSelectorDots;
	
	public GameObject upperButtonsParent;
	
	private int currentArrayNumberToRemember = 0;
	
	//Part Upper buttons
	public GameObject selectButton;
	public GameObject installButton;
	public UILabel installButtonLabel;
	public GameObject installedSprite;
	public UILabel installedSpriteLabel;
	public UIButton selectorUpArrow;
	public UIButton selectorDownArrow;
	public UISprite upperBackground;
	
	[HideInInspector]
	public UICenterOnChild centerOnChild;

    public GameObject yesButton;
    public GameObject noButton;
	
	[HideInInspector]
	public string currentTuningType;

	private int currentCash;
	private PartProperties partProperties;
	public  int currentPrice = 0;
	
	public GameObject notEnoughCashParent;
	public UILabel mainCashLabel;
	public UILabel mainSpLabel;
	public UILabel mainDiamondLabel;
	public UILabel mainKMLabel;
	
	private string currentOperationType;
	
	GameObject previousShowingParent;
    GameObject[] previousShowingButtons;
    private int previousButtonNumber = 0;

    public GameObject allButtonsScrollObject;
	
	public UILabel cashLabel;
    public UILabel costLabel;
	public GameObject costParent;
	public GameObject[] buttonSprites;

	public GameObject buttonSpriteParent;

	private string currentButtonName;
	public UILabel buttonNameLabel;
    private int currentButtonNumber;
	
	public UIButton rightArrow;
    public UIButton leftArrow;
	
	public GameObject mainButtonsParent;
	public GameObject mainButtonsPivot;

	public GameObject clickedSprite;

	[HideInInspector]
	public int currentDirectionMain = 0;


	public GameObject colorSetterParent;
	public TuningColorSetter tuningColorSetter;
	
	
	private GameObject stockRim;
	private GameObject[] standardRims;
	private GameObject[] racingRims;
	private GameObject[] deepRims;
	private GameObject[] futuristicRims;
	private GameObject[] classicRims;
	

	private string currentTextureSelectingType;


	private float defaultPosX;
	
	
	private float currentWideBodyWidth;

	private string selectedRimType; //"Standard, Racing, Classic, Futuristic, Deep"
	private string selectedTireSizeID;
	private bool rimEditing;
	private int currentRimArrayNumber;	//Standard, Racing, Classic, Futuristic, Deep
	private int currentTireSizeArrayNumber;

	private float installedWheelWidthX;

	public GameObject accelerationBar;
	public GameObject topSpeedBar;
	public GameObject handlingBar;

	public GameObject accelerationDeltaBar;
	public GameObject topSpeedDeltaBar;
	public GameObject handlingDeltaBar;

	
	private Transform roofScoopPosition;


	public GameObject performanceInfoParent;

	public GameObject performanceLockedInfoParent;
	public GameObject performanceUnlockedInfoParent;
	public UILabel performancePackNameLabel;
	public UISprite performanceRequiredLeagueIcon;
	public UILabel performanceRequiredLevelLabel;

	public GameObject performancePackZeroParent;
	public GameObject performancePackOneParent;
	public GameObject performancePackTwoParent;
	public GameObject performancePackThreeParent;

	public GameObject performanceSelectorParent;
	public GameObject performanceSelectorBoxesParent;



	private int adjustedPerformanceArrayNumber;
	public GameObject selectorPackagesParent;
	
	public float packageDistance;
	
	private PerformancePackageProperties perfPackageProperties;

	private int selectedPerformanceLevel;
	public UILabel packageDetailsLabelOne;
	public UILabel packageDetailsLabelTwo;
	public UILabel packageDetailsLabelThree;
	private GameObject[] packageObjects = new GameObject[0];
	public int packageCount;

	public UIButton packageSelectorUpArrow;
	public UIButton packageSelectorDownArrow;

	private int selectedStockLevel;

    public GameObject windowTintSlider;
	public GameObject softnessSlider;

	public SliderPercentage softnessPercentage;
    public SliderPercentage windowTintPercentage;


	public GameObject startFader;

	public GameObject metallicParent;
	
    private string visualType; //Body, Vinyl, WheelTire, Seat

	public int currentMetalPrice;

	private float mileMultiplier;
	
	
	public GameObject bankAskPivot;
	public GameObject rewardedAdAskPivot;
	public GameObject rewardedSuccessParent;
	
	
	private int currentRimSizeLevel;
	public UISlider rimSizeBar;
	public GameObject rimSizeSetterParent;
	public UIButton largerRimButton;
	public UIButton smallerRimButton;
	
	/// <summary>
	/// Number of earlier visits, read in Awake before the stored count is raised; zero only on the
	/// first visit.
	/// </summary>
	private int tuningOpened;
	public GameObject mainAdvisorArrow;

	public GameObject selectAdvisorArrow;
	public GameObject selectedAdvisorArrow;
	public GameObject installAdvisorArrow;
	
	private bool backToMain = false;

	public GameObject cameraRotateButtonObject;
	public GameObject lookButtonObject;
	public GameObject cameraRotatePivot;
	
	public GameObject swipeAdvisorParent;
	
	
	// Sound Clips
	public AudioSource installPartAudioSource;
	public AudioSource clickAudioSource;
	public AudioClip bodyPartsSelectorClip;
	public AudioClip visualSelectorClip;
	public AudioClip visualPaintClip;
	public AudioClip generalClickClip;
	
	private AudioClip[] installPartClips;

	
	public TOD_Sky todSky;
	
	public AudioClip intro;
	public AudioClip loop;
	public AudioSource backgroundMusicSource;
	
	public GameObject secondaryLight;

	/// <summary>
	/// Width of the installed wide body, found in Awake. It stays 0 when no wide body matches, and
	/// then the wheels are not shifted.
	/// </summary>
	private float mcurrentWideBodyWidth;

    public UIButton openMarketButton;
	public GameObject uiRootObject;
	public bool fromMain = false;
	
	
	private bool carLedsEditing = false;
	
	public GameObject carShadowParent;
	
	public Light directionalLight;
	
	private BlurOptimized blurEffect;

    public GameObject confirmPivot;
    public UILabel confirmationPriceLabel;
    public UILabel confirmationBankLabel;
    public UILabel confirmationTitleLabel;
    public UILabel diamondLabel;
	
	public UILabel cupLabel;
	public Transform leagueIconPosition;
	public UILabel playerNameLabel;
	
	private GameObject leagueIcon;
	public GameObject[] leagueIcons = new GameObject[4];
	
	public UIButton rewardedVideoButton;
	public GameObject accelerationBarMenu;
	public GameObject topspeedBarMenu;
	public GameObject handlingBarMenu;
	public GameObject nitroBarMenu;
	public GameObject offroadBarMenu;

	public UILabel carTypeLabelMenu;
	public UILabel drivelineLabelMenu;
	public UILabel fuelTypeLabelMenu;
	public UILabel weightLabelMenu;

	public GameObject accelerationBarPerformance;
	public GameObject topspeedBarPerformance;
	public GameObject handlingBarPerformance;
	public GameObject nitroBarPerformance;
	public GameObject offroadBarPerformance;
	
	public GameObject accelerationBarPerformanceNew;
	public GameObject topspeedBarPerformanceNew;
	public GameObject handlingBarPerformanceNew;
	public GameObject nitroBarPerformanceNew;
	public GameObject offroadBarPerformanceNew;
	
	public UILabel carTypeLabelPerformance;
	public UILabel drivelineLabelPerformance;
	public UILabel fuelTypeLabelPerformance;
	public UILabel weightLabelPerformance;
	public UILabel unlockPerformanceDiamondLabel;
	
	public GameObject unlockPerformanceConfirmation;
	public GameObject unlockPerformanceConfirmationPivot;
	
	public UIButton backButton;
	
	public GameObject unlockedParent;
	public GameObject unlockedPivot;
	public UIButton unlockButton;
	public GameObject unlockedVortex;
	public Transform performanceLeagueIconPosition;
	
	public GameObject installRotateButton;
	
	
	/// <summary>
	/// Each price table has six entries, and the first is always 0.
	/// </summary>
	private int[] enginePrices = {0,1000,4000,12000,27000,100000};
	private int[] transmissionPrices = {0,800,3200,10100,30000,70000};
	private int[] gearboxPrices = {0,500,2000,6050,12000,25000};
	private int[] nitroPrices = {0,1000,5000,21000,70000,200000};
	private int[] turbochargerPrices = {0,800,4000,10000,20300,70000};
	private int[] superchargerPrices = {0,1000,5000,12000,30000,100000};
	private int[] steeringSystemPrices = {0,900,3000,10100,20000,50000};
	private int[] tirePrices = {0,500,2000,5000,10000,20000};
	private int[] suspensionPrices = {0,300,1000,3070,8000,25000};
	private int[] brakePrices = {0,400,1200,3500,8200,32000};
	private int[] ecuPrices = {0,200,700,2150,7000,23000};

    public UIButton rewardedVideoButtonTuning;
	public GameObject rewardedVideoTuningParent;
	
	
	/// <summary>
	/// Created by FreezeFrame each time the market opens, and destroyed by CloseMarket.
	/// </summary>
	private RenderTexture renderTexture;
	public GameObject renderedTextureObject;
	
	/// <summary>
	/// Handle to the running FreezeFrame, kept so that CloseMarket can stop a capture that is still
	/// waiting.
	/// </summary>
	private Coroutine freezeCo;

    public UILabel youNeedLabel;

    public UIButton performanceSelectorUpButton;
    public UIButton performanceSelectorDownButton;

    public UILabel unlockConfirmDiamondBankLabel;
    public UILabel unlockConfirmDiamondRequiredLabel;
	
	
	private int count;
	
	
	private void Awake() 
	{
		TheManager.currentScene = "TuningShop";
		// Cached once here, because OpenMarket raises this blur and CloseMarket turns it off.
		blurEffect = mainCamera.GetComponent<BlurOptimized>();
		startFader.SetActive(true);
		
		// Narrower screens move the pivot 0.4 back on local z. A 4:3 screen (aspect 1.333) is
		// moved; 16:9 (1.778) is left alone.
		if (mainCamera.aspect <= 1.5f)
		{
			screenRatioPivot.transform.localPosition += new Vector3(0f, 0f, -0.4f);
		}
		
		// Restores the stored sky hour; Update copies the running hour back every frame.
		todSky.Cycle.Hour = TheManager.theGameHour;
		
		// These calls run before any TheManager car or part ID is read below.
		TheManager.GetCurrentCarValues (true);
		TheManager.GetStockPerformanceValues ();

		// GetInt returns 0 for a missing key, so the first visit reads 0, stores 1, and is the
		// only visit that shows the advisor arrows.
		tuningOpened = PlayerPrefs.GetInt( TheManager.currentPlayerName + "TuningShopOpenedCount" );
		PlayerPrefs.SetInt( TheManager.currentPlayerName + "TuningShopOpenedCount", tuningOpened + 1 );
		
		if(tuningOpened == 0)
		{		
			mainAdvisorArrow.SetActive(true);
			selectAdvisorArrow.SetActive(true);
			selectedAdvisorArrow.SetActive(true);
			installAdvisorArrow.SetActive(true);
			swipeAdvisorParent.SetActive(true);
		}
		

        // The keeper prefab is found by car ID plus "_PartsSimple". Its partsParentPosition and
        // roofScoopPosition then serve as parents for every part spawned below, so it must be
        // created first.
        currentPartKeeperObject = Instantiate(Resources.Load<GameObject>("CarPartsSimple/"  + TheManager.currentCarID + "_PartsSimple"), partsPosition.transform.position, Quaternion.identity);
        currentPartKeeper = currentPartKeeperObject.GetComponent<PartKeeperSimple>();
        partsPivot = currentPartKeeper.partsParentPosition;
		roofScoopPosition = currentPartKeeper.roofScoopPosition;


        // LoadAll gives prefabs, and each slot is overwritten with its own instance, so afterwards
        // the array holds scene objects. Only parts whose partNo equals the installed ID stay
        // active. No match leaves all hidden, and several matches leave all shown. A prefab
        // without PartProperties makes GetComponent return null and the loop throw.
        backBumpers = Resources.LoadAll<GameObject>("CarParts/" + TheManager.currentCarID + "/BackBumpers/");
        for (i = 0; i < backBumpers.Length; i++)
        {
            backBumpers[i] = Instantiate(backBumpers[i], partsPivot.transform.position, Quaternion.identity, partsPivot.transform);
            if (backBumpers[i].GetComponent<PartProperties>().partNo != TheManager.currentBackBumperID)
            {
                backBumpers[i].SetActive(false);
            }
        }

        // Same load, replace and hide pattern, matched against the installed front bumper ID.
        frontBumpers = Resources.LoadAll<GameObject>("CarParts/" + TheManager.currentCarID + "/FrontBumpers/");
        for (i = 0; i < frontBumpers.Length; i++)
        {
            frontBumpers[i] = Instantiate(frontBumpers[i], partsPivot.transform.position, Quaternion.identity, partsPivot.transform);
            if (frontBumpers[i].GetComponent<PartProperties>().partNo != TheManager.currentFrontBumperID)
            {
                frontBumpers[i].SetActive(false);
            }
        }

        // Same pattern for hoods.
        hoods = Resources.LoadAll<GameObject>("CarParts/" + TheManager.currentCarID + "/Hoods/");
        for (i = 0; i < hoods.Length; i++)
        {
            hoods[i] = Instantiate(hoods[i], partsPivot.transform.position, Quaternion.identity, partsPivot.transform);
            if (hoods[i].GetComponent<PartProperties>().partNo != TheManager.currentHoodID)
            {
                hoods[i].SetActive(false);
            }
        }
        
		// The instance is not kept; the misc field is not assigned here.
		Instantiate (Resources.Load<GameObject> ("CarParts/" + TheManager.currentCarID + "/Misc/Misc"), partsPivot.transform.position, Quaternion.identity, partsPivot.transform);


        // Same pattern for side panels.
        sidePanels = Resources.LoadAll<GameObject>("CarParts/" + TheManager.currentCarID + "/SidePanels/");
        for (i = 0; i < sidePanels.Length; i++)
        {
            sidePanels[i] = Instantiate(sidePanels[i], partsPivot.transform.position, Quaternion.identity, partsPivot.transform);
            if (sidePanels[i].GetComponent<PartProperties>().partNo != TheManager.currentSidePanelID)
            {
                sidePanels[i].SetActive(false);
            }
        }

        // Same pattern, but the matching wide body also supplies its width. If several match, the
        // last one's width wins.
        wideBodies = Resources.LoadAll<GameObject>("CarParts/" + TheManager.currentCarID + "/WideBodies/");
        for (i = 0; i < wideBodies.Length; i++)
        {
            wideBodies[i] = Instantiate(wideBodies[i], partsPivot.transform.position, Quaternion.identity, partsPivot.transform);
            if (wideBodies[i].GetComponent<PartProperties>().partNo != TheManager.currentWideBodyID)
            {
                wideBodies[i].SetActive(false);
            }
			else
			{
				mcurrentWideBodyWidth = wideBodies[i].GetComponent<WideBodyProperties>().width;
			}
        }

        // Roof scoops come from a folder shared by all cars, not one per car ID. They are parented
        // to the keeper's roof scoop point and take that point's rotation.
        roofScoops = Resources.LoadAll<GameObject>("CarParts/RoofScoops/");
        for (i = 0; i < roofScoops.Length; i++)
        {
            roofScoops[i] = Instantiate(roofScoops[i], roofScoopPosition.position, roofScoopPosition.rotation, roofScoopPosition);
			// Local scale is forced to one after parenting, so every scoop sits at unit scale
			// relative to the roof scoop point.
			roofScoops[i].transform.localScale = Vector3.one;
            if (roofScoops[i].GetComponent<PartProperties>().partNo != TheManager.currentRoofScoopID)
            {
                roofScoops[i].SetActive(false);
            }
        }
		// Same pattern for spoilers, under the parts pivot.
		spoilers = Resources.LoadAll<GameObject>("CarParts/" + TheManager.currentCarID + "/Spoilers/");
        for (i = 0; i < spoilers.Length; i++)
        {
            spoilers[i] = Instantiate(spoilers[i], partsPivot.transform.position, Quaternion.identity, partsPivot.transform);
            if (spoilers[i].GetComponent<PartProperties>().partNo != TheManager.currentSpoilerID)
            {
                spoilers[i].SetActive(false);
            }
        }
		
		
		//WINDOWS
		windowsParent = Instantiate (Resources.Load<GameObject> ("CarParts/" + TheManager.currentCarID + "/Windows/WindowsParent"), partsPivot.transform.position, Quaternion.identity, partsPivot.transform);
		windowsParent.SetActive(true);

        // The shadow is parented to the keeper object itself rather than the parts pivot.
        carShadowParent = Instantiate(Resources.Load<GameObject>("CarShadows/" + TheManager.currentCarID), currentPartKeeperObject.transform.position, Quaternion.identity, currentPartKeeperObject.transform);

		carLedParent = Instantiate(Resources.Load<GameObject>("CarLeds/" + TheManager.currentCarID), partsPivot.transform.position, Quaternion.identity, partsPivot.transform);
		carLedProjector = carLedParent.GetComponentInChildren<Projector>();
        // Widens the LED projection by a fifth, e.g. a size of 5 becomes 6.
        carLedProjector.orthographicSize *= 1.2f;
        // The key uses currentCar with no player name. LEDs show only when the stored value is
        // exactly 1, and then the shadow is hidden, so only one of the two is active.
        if(PlayerPrefs.GetInt("" + TheManager.currentCar + "CarLedEnabled") != 1)
        {
            carLedParent.SetActive(false);
        }
        else
        {
			carShadowParent.SetActive(false);
        }


        // Rims and tires are created before SetRimSize applies the stored tire size to them.
        InstantiateRims();
        InstantiateTires();

		SetRimSize(TheManager.currentTireSizeID);
		
        DisableUpperArrows();
        DisableArrowsMain();

        currentButtonName = "BODY PARTS";
		
		// Wheels 0 and 2 move toward negative x, and 1 and 3 toward positive x, by width times the
		// factor. With width 0.2 and factor 0.5, each wheel moves 0.1, so the track widens by 0.2.
		Vector3 widthFactorVector = new Vector3(mcurrentWideBodyWidth*TheManager.widthFactorForWideBodies,0,0);
		
		currentPartKeeper.wheelPositions[0].transform.localPosition -= widthFactorVector;
		currentPartKeeper.wheelPositions[1].transform.localPosition += widthFactorVector;
		currentPartKeeper.wheelPositions[2].transform.localPosition -= widthFactorVector;
		currentPartKeeper.wheelPositions[3].transform.localPosition += widthFactorVector;
		
		

		TheManager.SetPartColors();
		
		// 1 for kilometres and 0.621371 (km to miles) for miles. Any other stored string leaves
		// the multiplier at 0.
		if(PlayerPrefs.GetString( TheManager.currentPlayerName + "DistanceUnit" ) == "KM")
		{
			mileMultiplier = 1f;
		}
		if(PlayerPrefs.GetString( TheManager.currentPlayerName + "DistanceUnit" ) == "Mile")
		{
			mileMultiplier = 0.621371f;
		}
		
        UpdateMainLabels();
		

		installPartClips = Resources.LoadAll<AudioClip>("Audios/TuningShop/InstallPart");
		
		// Added only after every part, window, LED and wheel has been placed under the pivot.
		// callManually is set before EditLayers is called with layer 9.
		LayerEditor layerEditor = partsPivot.AddComponent<LayerEditor>();
		layerEditor.callManually = true;
		layerEditor.layerNo = 9;
		layerEditor.EditLayers();
		
		
		
		// Levels 0 and 1 turn shadows off and level 2 gives soft shadows. Any other level leaves
		// the light as it is in the scene.
		if (TheManager.currentGraphicsLevel() == 0)
		{
			directionalLight.shadows = LightShadows.None;
		}
		if (TheManager.currentGraphicsLevel() == 1)
		{
			directionalLight.shadows = LightShadows.None;
		}
		if (TheManager.currentGraphicsLevel() == 2)
		{
			directionalLight.shadows = LightShadows.Soft;
		}
		
		
		
		// Cup gives the league, the league gives the event level, and that number is the name of
		// the icon prefab to load.
		int currentEventLevel = TheManager.currentEventLevel( TheManager.currentLeague( TheManager.currentCup() ) );

		leagueIcon = Instantiate(Resources.Load<GameObject>("Misc/LeagueIcons/" + currentEventLevel),leagueIconPosition.position,Quaternion.identity,leagueIconPosition);
		leagueIcon.transform.localScale = Vector3.one; 
		// The icon's root is reset to unit scale, and its first child is shrunk to 0.8.
		leagueIcon.transform.GetChild(0).localScale = new Vector3(0.8f,0.8f,0.8f);
		// "n0" adds group separators and no decimals, e.g. 1234567 becomes "1,234,567" under an
		// English culture.
		cashLabel.text = "" + PlayerPrefs.GetInt(TheManager.currentPlayerName + "Cash").ToString("n0");
		cupLabel.text = "" + PlayerPrefs.GetInt(TheManager.currentPlayerName + "Cup").ToString("n0");
		diamondLabel.text = "" + PlayerPrefs.GetInt(TheManager.currentPlayerName + "Diamond").ToString("n0");
		playerNameLabel.text = TheManager.currentPlayerName;


		// Normalized values are computed first, because SetMenuPerformance runs right after them.
		TheManager.GetNormalizedPerformanceValues(true);
		SetMenuPerformance();
	}
	
	void Start()
	{
		TheManager.SetBrakeMaterial(0.5f);
		StartCoroutine( PlayLoop() );
		
		
		// Hidden until FreezeFrame assigns it a captured texture.
		renderedTextureObject.SetActive(false);
	}
	
	
	/// <summary>
	/// The intro starts 0.1 s after Start. The loop clip replaces it 0.02 s before the intro ends
	/// and then repeats. With a 12 s intro, the switch comes 11.98 s into it. Both waits use scaled
	/// time.
	/// </summary>
	private IEnumerator PlayLoop()
	{
		yield return new WaitForSeconds(0.1f);
		
		backgroundMusicSource.clip = intro;
		backgroundMusicSource.Play();
		yield return new WaitForSeconds(intro.length - 0.02f);
		backgroundMusicSource.clip = loop;
		backgroundMusicSource.Play();	
		backgroundMusicSource.loop = true;
	}
	
	
	
	private void Update()
	{
		// The hour is copied twice each frame; both copies read the same value.
		TheManager.theGameHour = todSky.Cycle.Hour;
		
		
        TheManager.theGameHour = todSky.Cycle.Hour;
        // The secondary light is on before 5.7 and after 15. Hour 20 turns it on, and hour 10
        // turns it off.
        if (todSky.Cycle.Hour < 5.7f || todSky.Cycle.Hour > 15f)
        {
            secondaryLight.SetActive(true);
        }
        else
        {
            secondaryLight.SetActive(false);
        }
		
	}
	
	

	/// <summary>
	/// Shows the market over the tuning screen. The market object is created once, kept on
	/// TheManager and reused, and is moved to the UI root with its anchors refreshed each time.
	/// </summary>
	public void OpenMarket()
	{
		// Reset on every open. OpenMarketFromMain sets it to true only after this call, so that
		// order must stay.
		fromMain = false;
		if(TheManager.marketParent == null)
		{
			TheManager.marketParent = Instantiate(Resources.Load<GameObject>("MenuObjects/MarketParent"),uiRootObject.transform.position,Quaternion.identity);
		}
		TheManager.marketParent.transform.position = uiRootObject.transform.position;
		TheManager.marketParent.GetComponent<UIPanel>().ResetAndUpdateAnchors();
		TheManager.AlphaTweener(TheManager.marketParent);
		TheManager.marketParent.SetActive(true);
		openMarketButton.isEnabled = false;
		mainButtonsParent.SetActive(false);
		mainParent.SetActive(false);
		notEnoughCashParent.SetActive(false);
        tuningParent.SetActive(false);
		
		StartCoroutine( TheManager.IncreaseBlur(6f,0.3f,blurEffect) );
		
		// The capture waits 0.31 s, just past the 0.3 passed to IncreaseBlur, and its handle is
		// stored for CloseMarket.
		freezeCo = StartCoroutine( FreezeFrame(0.31f) );
	}
	
	
	public void OpenMarketFromMain()
	{
		OpenMarket();
		fromMain = true;
	}
	
	
	public void CloseMarket()
	{
		// The camera is taken off the render texture before it is enabled again, or it would keep
		// drawing into the hidden texture instead of the screen. The texture is then freed; the
		// next open makes a new one.
		mainCamera.targetTexture = null;
		Destroy(renderTexture);
		mainCamera.enabled = true;
		renderedTextureObject.SetActive(false);
		
		// Closing within 0.31 s stops the capture before it makes a texture.
		StopCoroutine(freezeCo);
		
		// Labels are refreshed, because cash and other totals may have changed while the market
		// was open.
		UpdateMainLabels();
		
		cashLabel.text = "" + PlayerPrefs.GetInt(TheManager.currentPlayerName + "Cash").ToString("n0");
		
		openMarketButton.isEnabled = true;
		
		// fromMain decides whether the main menu or the tuning screen is restored.
		if (fromMain)
		{
			mainButtonsParent.SetActive(true);
			mainParent.SetActive(true);
		}
		else
		{
			tuningParent.SetActive(true);
		}
		
		TheManager.marketParent.SetActive(false);
		
		blurEffect.enabled = false;
		backButton.isEnabled = true;
	}
	
	

	/// <summary>
	/// WaitForSecondsRealtime ignores time scale. The texture matches the screen and has a 24-bit
	/// depth buffer. The camera renders one more frame into it, so the UI texture holds the last
	/// view, and only then is the camera disabled. While the market is open, the scene behind it is
	/// a still image.
	/// </summary>
	private IEnumerator FreezeFrame(float time)
	{
		yield return new WaitForSecondsRealtime(time);
		
		renderTexture = new RenderTexture(Screen.width,Screen.height,24);
		mainCamera.targetTexture = renderTexture;
		renderedTextureObject.GetComponent<UITexture>().mainTexture = renderTexture;
		renderedTextureObject.SetActive(true);
		
		yield return null;
		mainCamera.enabled = false;
	}
}
