/*
 * Drives the tuning shop on a car bought through the car shop. Tuning buys the starting car and
 * reopens with the chosen cash, and Menu also steps the main carousel and opens one of its three
 * menus. Tests select body parts, rims, paint, vinyls, tint, LEDs, metal or performance packages
 * by clicking named buttons. They check the preview on TheManager's shared materials and the car's
 * part arrays, and check that GoBack puts back what was installed. The purchase flow, rewarded
 * videos, diamond unlocks, the market overlay and the arrow and fader handlers are covered too.
 * State reports whether the shop sits in a top list or a sub-list.
 */
using AppAdvisory.Ads;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static Shop;

public class TuningShopTests
{
    /// <summary>
    /// Starting colour of the car's paint materials, used to show that a preview was undone.
    /// </summary>
    static readonly Color startingCarRed = new Color(0.8f, 0.1f, 0.1f, 1);

    /// <summary>
    /// The tuning shop on the bought starting car, with the main carousel moved to button n
    /// (0 body parts, 1 visual, 2 performance) and opened.
    /// </summary>
    static MonoBehaviour Menu(int n, int cash = 50000, int diamond = 100)
    {
        // Tuning has already bought the starting car, so per-copy keys here use the prefix 0101.
        MonoBehaviour shop = Tuning(cash, diamond);

        // Each pass steps the main carousel forward once: n of 1 reaches VISUAL and n of 2 reaches
        // PERFORMANCE, the last button.
        for (int i = 0; i < n; i++)
        {
            Click(shop, "currentDirectionMain=1", "UpdateButtonPosition");
        }

        Click(shop, "ClickedCenterButton");
        return shop;
    }

    /// <summary>
    /// The tests expect selectingMain in a menu's top list and selectingAlt inside a sub-list such
    /// as the rim families or paint types.
    /// </summary>
    static string State(MonoBehaviour shop)
    {
        return Field<string>(shop, "currentOperationType");
    }

    /// <summary>
    /// Paint, tint, LED and metal previews go through this colour setter; tests set its fields and
    /// call ApplyColor directly instead of using the on-screen picker.
    /// </summary>
    static TuningColorSetter Picker(MonoBehaviour shop)
    {
        return Field<TuningColorSetter>(shop, "tuningColorSetter");
    }

    [Fact]
    public void ItOpensOnTheBoughtCarWithItsPartsWheelsColoursAndFirstVisitGuides()
    {
        MonoBehaviour shop = Tuning();

        // Tuning resets Cash after the purchase, so the shop shows the requested 50,000 rather
        // than what the purchase left.
        Assert.Equal("50,000", Text(shop, "cashLabel"));
        Assert.Equal("100", Text(shop, "diamondLabel"));
        Assert.Equal("HATCHBACK", Text(shop, "carTypeLabelMenu"));
        Assert.Equal("1.1 T", Text(shop, "weightLabelMenu"));
        Assert.InRange(Bar(shop, "accelerationBarMenu"), 0.01f, 1f);
        Assert.True(Shown(shop, "mainAdvisorArrow") && Shown(shop, "swipeAdvisorParent"));
        GameObject[] hoods = Field<GameObject[]>(shop, "hoods");
        // A freshly bought car shows variant 0 of each part array, stock rims at y scale 1.05, and
        // tire index 2 rather than 3.
        Assert.True(hoods[0].activeSelf && !hoods[1].activeSelf);
        Assert.True(Field<GameObject[]>(shop, "stockRimFL")[0].activeSelf);
        Assert.Equal(new[] { true, false }, new[] { Field<GameObject[]>(shop, "tiresFL")[2].activeSelf, Field<GameObject[]>(shop, "tiresFL")[3].activeSelf });
        Assert.Equal(1.05f, Field<GameObject[]>(shop, "stockRimFL")[0].transform.localScale.y, 3);
        Assert.True(TheManager.hoodMat.color == startingCarRed);
        Assert.Equal(0.95f, TheManager.hoodMat.GetFloat("_Glossiness"), 3);
        Assert.False(Shown(shop, "carLedParent"));
        Assert.True(Shown(shop, "carShadowParent"));
        // Layer 9 is checked on a hidden hood variant, so variants get their layer even while
        // inactive.
        Assert.Equal(9, hoods[1].layer);

        // Opening the scene again without resetting saved values shows no guide arrow, so the
        // first visit is remembered.
        Assert.False(Shown(Scene.Open("TuningShop"), "mainAdvisorArrow"));
    }

    [Fact]
    public void TheMainCarouselPicksTheMenuAndGoBackReturnsToIt()
    {
        MonoBehaviour shop = Tuning();

        // One step right shows VISUAL with both arrows on; a second shows PERFORMANCE and turns
        // the right arrow off.
        Click(shop, "currentDirectionMain=1", "UpdateButtonPosition");
        Assert.Equal("VISUAL", Text(shop, "buttonNameLabel"));
        Assert.True(On(shop, "leftArrow") && On(shop, "rightArrow"));
        Click(shop, "UpdateButtonPosition");
        Assert.Equal("PERFORMANCE", Text(shop, "buttonNameLabel"));
        Assert.False(On(shop, "rightArrow"));

        // Opening a menu hides mainParent, starts in selectingMain and names the first part,
        // ENGINE for performance.
        Click(shop, "ClickedCenterButton");
        Assert.True(Shown(shop, "tuningParent") && Shown(shop, "performanceButtonsParent"));
        Assert.False(Shown(shop, "mainParent"));
        Assert.Equal("ENGINE", Text(shop, "partNameLabel"));
        Assert.Equal("selectingMain", State(shop));

        Click(shop, "GoBack");
        Assert.True(Shown(shop, "mainParent") && Shown(shop, "mainButtonsParent"));
        Assert.False(Shown(shop, "tuningParent"));
    }

    [Fact]
    public void EachBodyPartIsPreviewedPricedAndPutBack()
    {
        MonoBehaviour shop = Menu(0);
        // Each pair maps a button label to the shop's array of variants for that part.
        string[][] parts = { new[] { "REAR BUMPERS", "backBumpers" }, new[] { "FRONT BUMPERS", "frontBumpers" }, new[] { "SIDE SKIRTS", "sidePanels" }, new[] { "HOODS", "hoods" }, new[] { "ROOF SCOOPS", "roofScoops" }, new[] { "SPOILERS", "spoilers" } };

        foreach (string[] part in parts)
        {
            GameObject[] variants = Field<GameObject[]>(shop, part[1]);
            // Selecting a part shows installed variant 0 with the installed marker, and the up
            // arrow is off at the top of the list.
            Click(shop, "SelectButton:" + part[0]);
            Assert.True(variants[0].activeSelf && Shown(shop, "installedSprite"));
            Assert.False(On(shop, "selectorUpArrow"));

            // One step forward swaps to variant 1 and shows the install button and cost, formatted
            // with thousands separators (n0).
            Click(shop, "currentDirection=1", "SelectorArrow");
            Assert.True(variants[1].activeSelf && Shown(shop, "installButton") && Shown(shop, "costParent"));
            Assert.False(variants[0].activeSelf);
            Assert.Equal(variants[1].GetComponent<PartProperties>().price.ToString("n0"), Text(shop, "costLabel"));

            // GoBack drops the preview, puts installed variant 0 back and returns to
            // selectingMain.
            Click(shop, "GoBack");
            Assert.True(variants[0].activeSelf);
            Assert.False(variants[1].activeSelf);
            Assert.Equal("selectingMain", State(shop));
        }
    }

    [Fact]
    public void WideBodiesPushTheWheelsOutAndGoingBackPullsThemIn()
    {
        MonoBehaviour shop = Menu(0);
        // Both wheel transforms are read before any change so the same objects can be checked
        // after the preview and after GoBack.
        Transform frontLeft = TuningManager.currentPartKeeper.wheelPositions[0].transform;
        Transform frontRight = TuningManager.currentPartKeeper.wheelPositions[1].transform;

        // Two forward steps reach wide body 2, which pushes the front wheels from x ±0.8 out by
        // 0.25 to ±1.05.
        Click(shop, "SelectButton:WIDE BODIES", "currentDirection=1", "SelectorArrow", "SelectorArrow");
        Assert.True(Field<GameObject[]>(shop, "wideBodies")[2].activeSelf);
        Assert.Equal(-0.8f - 0.25f, frontLeft.localPosition.x, 3);
        Assert.Equal(0.8f + 0.25f, frontRight.localPosition.x, 3);

        // GoBack pulls the wheels back to ±0.8.
        Click(shop, "GoBack");
        Assert.Equal(-0.8f, frontLeft.localPosition.x, 3);
        Assert.Equal(0.8f, frontRight.localPosition.x, 3);
    }

    [Fact]
    public void EveryRimFamilyIsPreviewedOnAllWheelsWithItsSizesAndPrice()
    {
        MonoBehaviour shop = Menu(0);
        // The installed stock rim, used to check that each family preview hides it and that GoBack
        // restores it.
        GameObject stockRim = Field<GameObject[]>(shop, "stockRimFL")[0];
        // Each pair maps a family label to its array name; per-wheel arrays add a suffix such as
        // RR.
        string[][] families = { new[] { "STREET RIMS", "standardRims" }, new[] { "RACING RIMS", "racingRims" }, new[] { "CLASSIC RIMS", "classicRims" }, new[] { "DEEP DISH RIMS", "deepRims" }, new[] { "FUTURISTIC RIMS", "futuristicRims" } };

        Click(shop, "SelectButton:RIMS");
        Assert.True(Shown(shop, "rimButtonsParent"));

        foreach (string[] family in families)
        {
            Click(shop, "SelectButton:" + family[0]);
            GameObject[] rearRight = Field<GameObject[]>(shop, family[1] + "RR");
            Assert.True(rearRight[0].activeSelf && Shown(shop, "rimSizeSetterParent"));
            Assert.False(stockRim.activeSelf);
            // The rim cost label uses the unformatted price, unlike the body part list, which uses
            // n0.
            Assert.Equal(Field<GameObject[]>(shop, family[1])[0].GetComponent<PartProperties>().price.ToString(), Text(shop, "costLabel"));

            // One size step changes scale by 0.05 and tire index by one. LargerRimButton takes rim
            // 1 from the stock 1.05 to 1.1 with tire 1, and the size bar reads 5 steps of
            // 0.166666.
            Click(shop, "currentDirection=1", "SelectorArrow", "LargerRimButton");
            Assert.True(rearRight[1].activeSelf && !rearRight[0].activeSelf);
            Assert.Equal(1.1f, rearRight[1].transform.localScale.z, 3);
            Assert.True(Field<GameObject[]>(shop, "tiresRR")[1].activeSelf);
            Assert.Equal(5 * 0.166666f, Field<UISlider>(shop, "rimSizeBar").value, 3);

            // Two smaller steps from 1.1 give 1.0 and tire index 3.
            Click(shop, "SmallerRimButton", "SmallerRimButton");
            Assert.Equal(1f, rearRight[1].transform.localScale.z, 3);
            Assert.True(Field<GameObject[]>(shop, "tiresRR")[3].activeSelf);

            // GoBack restores the stock rim at scale 1.05 and returns to the rim list,
            // selectingAlt, ready for the next family.
            Click(shop, "GoBack");
            Assert.True(stockRim.activeSelf);
            Assert.False(rearRight[1].activeSelf);
            Assert.Equal(1.05f, stockRim.transform.localScale.z, 3);
            Assert.Equal("selectingAlt", State(shop));
        }
    }

    [Fact]
    public void PaintingAPartColoursOnlyItsMaterialUntilGoingBack()
    {
        MonoBehaviour shop = Menu(1);

        // HOOD PAINT sits inside BASE PAINT; it targets hoodMat alone, costs 100 and shows
        // softness at 80%.
        Click(shop, "SelectButton:BASE PAINT", "SelectButton:HOOD PAINT");
        Assert.Equal("singlePart", Picker(shop).paintingType);
        Assert.Same(TheManager.hoodMat, Picker(shop).materialToSet);
        Assert.Equal("100", Text(shop, "costLabel"));
        Assert.Equal("80%", Field<SliderPercentage>(shop, "softnessPercentage").percentageLabel.text);
        Assert.True(Shown(shop, "colorSetterParent") && Shown(shop, "softnessSlider"));

        // Setting the colour and calling ApplyColor changes only the hood; the door keeps the
        // starting red.
        Picker(shop).color = HSBColor.FromColor(Color.blue);
        Picker(shop).ApplyColor();
        Assert.True(TheManager.hoodMat.color == Color.blue);
        Assert.True(TheManager.doorMat.color == startingCarRed);

        // GoBack reverts the colour that was not installed and returns to the paint list.
        Click(shop, "GoBack");
        Assert.True(TheManager.hoodMat.color == startingCarRed);
        Assert.False(Shown(shop, "colorSetterParent"));
        Assert.Equal("selectingAlt", State(shop));

        // Full-body paint costs 1,000 and colours the door and wide body materials, but not the
        // spoiler material.
        Click(shop, "SelectButton:FULL-BODY PAINT");
        Assert.Equal("1,000", Text(shop, "costLabel"));
        Picker(shop).color = HSBColor.FromColor(Color.green);
        Picker(shop).ApplyColor();
        Assert.True(TheManager.doorMat.color == Color.green && TheManager.wideBodyMat.color == Color.green);
        Assert.True(TheManager.spoilerMat.color == startingCarRed);
    }

    [Fact]
    public void VinylsOfEachFamilyGoOnEveryBodyPanel()
    {
        MonoBehaviour shop = Menu(1);
        // The test relies on LoadAll returning the legendary vinyls in the same order as the
        // shop's list, since entries 0 and 1 are compared by reference.
        Texture2D[] legendary = Resources.LoadAll<Texture2D>("Vinyls/Legendary/");

        // Entering a family applies its first vinyl as _OverlayMainTex at once, with the colour
        // setter hidden and a cost of 1,000.
        Click(shop, "SelectButton:VINYLS", "SelectButton:LEGENDARY VINYLS");
        Assert.Same(legendary[0], TheManager.doorMat.GetTexture("_OverlayMainTex"));
        Assert.False(Shown(shop, "colorSetterParent"));
        Assert.Equal("1,000", Text(shop, "costLabel"));

        // Vinyl 1 goes on the hood and wide body as well, and brings up the colour setter and
        // install button.
        Click(shop, "currentDirection=1", "SelectorArrow");
        Assert.Same(legendary[1], TheManager.hoodMat.GetTexture("_OverlayMainTex"));
        Assert.Same(legendary[1], TheManager.wideBodyMat.GetTexture("_OverlayMainTex"));
        Assert.True(Shown(shop, "colorSetterParent") && Shown(shop, "installButton"));

        // GoBack puts back the vinyl from the Plain folder named 000.
        Click(shop, "GoBack");
        Assert.Same(Resources.Load<Texture2D>("Vinyls/Plain/000"), TheManager.hoodMat.GetTexture("_OverlayMainTex"));

        Click(shop, "SelectButton:PLAIN VINYLS");
        // Plain vinyls cost 800; camouflage vinyl 1 also reaches bagMat.
        Assert.Equal("800", Text(shop, "costLabel"));
        Click(shop, "GoBack", "SelectButton:CAMOUFLAGE VINYLS", "currentDirection=1", "SelectorArrow");
        Assert.Same(Resources.LoadAll<Texture2D>("Vinyls/Camouflage/")[1], TheManager.bagMat.GetTexture("_OverlayMainTex"));
    }

    [Fact]
    public void WindowTintSetsTheAlphaOfTheWindowsItNames()
    {
        MonoBehaviour shop = Menu(1);
        // Front and rear tint share the windowsSingle painting type, while full and side tint have
        // their own.
        string[][] tints = { new[] { "FULL WINDOW TINT", "windows" }, new[] { "FRONT WINDOW TINT", "windowsSingle" }, new[] { "REAR WINDOW TINT", "windowsSingle" }, new[] { "SIDE WINDOW TINT", "windowsSide" } };

        Click(shop, "SelectButton:WINDOW TINT");

        foreach (string[] tint in tints)
        {
            Click(shop, "SelectButton:" + tint[0]);
            Assert.Equal(tint[1], Picker(shop).paintingType);
            // Every tint opens with its slider at 55%.
            Assert.Equal("55%", Field<SliderPercentage>(shop, "windowTintPercentage").percentageLabel.text);
            Click(shop, "GoBack");
        }

        Click(shop, "SelectButton:SIDE WINDOW TINT");
        // With transparency set to 0.88, both side window materials get alpha 0.8, while the front
        // window keeps 0.5.
        Picker(shop).transparency = 0.88f;
        Picker(shop).ApplyColor();
        Assert.Equal(0.8f, TheManager.sideWindowMat.color.a, 3);
        Assert.Equal(0.8f, TheManager.sideBackWindowMat.color.a, 3);
        Assert.Equal(0.5f, TheManager.frontWindowMat.color.a, 3);
    }

    [Fact]
    public void LedsShowInPlaceOfTheShadowWhileEdited()
    {
        MonoBehaviour shop = Menu(1);

        // Editing LEDs swaps the shadow for the LED projector at size 2.4, uses carLedMat and
        // costs 500.
        Click(shop, "SelectButton:LEDS");
        Assert.True(Shown(shop, "carLedParent"));
        Assert.False(Shown(shop, "carShadowParent"));
        Assert.Same(TheManager.carLedMat, Picker(shop).materialToSet);
        Assert.Equal("500", Text(shop, "costLabel"));
        Assert.Equal(2.4f, Field<Projector>(shop, "carLedProjector").orthographicSize, 3);

        // LEDS sits directly in the visual list, so GoBack lands in selectingMain, not
        // selectingAlt as with paint.
        Click(shop, "GoBack");
        Assert.False(Shown(shop, "carLedParent"));
        Assert.True(Shown(shop, "carShadowParent"));
        Assert.Equal("selectingMain", State(shop));
    }

    [Fact]
    public void MetalPlatingSetsMetallicAndSoftness()
    {
        MonoBehaviour shop = Menu(1);

        // HOOD METAL uses painting type metallicSingle at a price of 10; full-body metal costs 50.
        Click(shop, "SelectButton:METAL PLATING", "SelectButton:HOOD METAL");
        Assert.Equal("metallicSingle", Picker(shop).paintingType);
        Assert.True(Shown(shop, "metallicParent"));
        Assert.Equal(10, Field<int>(shop, "currentMetalPrice"));

        // Metallic 1 on the hood leaves the roof at 0, while full-body metal at 0.5 reaches the
        // roof too.
        Picker(shop).metallic = 1;
        Picker(shop).ApplyColor();
        Assert.Equal(1f, TheManager.hoodMat.GetFloat("_Metallic"));
        Assert.Equal(0f, TheManager.roofMat.GetFloat("_Metallic"));

        Click(shop, "GoBack", "SelectButton:FULL-BODY METAL");
        Picker(shop).metallic = 0.5f;
        Picker(shop).ApplyColor();
        Assert.Equal(0.5f, TheManager.roofMat.GetFloat("_Metallic"));
        Assert.Equal(50, Field<int>(shop, "currentMetalPrice"));
    }

    [Fact]
    public void PerformancePackagesListRowsWithNamesLocksPricesAndBars()
    {
        MonoBehaviour shop = Menu(2);

        Click(shop, "SelectButton:ENGINE");
        // ENGINE lists six package rows.
        GameObject[] rows = Field<GameObject[]>(shop, "packageObjects");
        Assert.Equal(6, rows.Length);
        PerformancePackageProperties[] packages = System.Array.ConvertAll(rows, row => row.GetComponent<PerformancePackageProperties>());
        Assert.Equal("ULTIMATE", packages[5].packageNameLabel.text);
        Assert.True(packages[0].installedParent.activeSelf);
        // Row 0 is installed, and rows 2 to 5 are locked at level 1, in line with
        // performancePackRequiredLevel in RulesTests.
        Assert.Equal(new[] { false, false, true, true, true, true }, System.Array.ConvertAll(packages, package => package.lockedParent.activeSelf));
        Assert.Equal("STOCK", Text(shop, "performancePackNameLabel"));

        // STREET PACKAGE, package 1, costs 1,000. Its new acceleration bar is longer than the
        // current one, top speed is unchanged, and install is enabled.
        Click(shop, "currentDirection=1", "SelectorArrow");
        Assert.Equal("1,000", Text(shop, "costLabel"));
        Assert.Equal("STREET PACKAGE", Text(shop, "performancePackNameLabel"));
        Assert.True(Bar(shop, "accelerationBarPerformanceNew") > Bar(shop, "accelerationBarPerformance"));
        Assert.Equal(Bar(shop, "topspeedBarPerformanceNew"), Bar(shop, "topspeedBarPerformance"));
        Assert.True(Field<GameObject>(shop, "installButton").GetComponent<UIButton>().isEnabled);

        // Package 2 is locked: the cost is hidden, install is off, and it shows the SILVER
        // requirement and an unlock price of 9 diamonds.
        Click(shop, "SelectorArrow");
        Assert.True(Shown(shop, "performanceLockedInfoParent"));
        Assert.False(Shown(shop, "costParent"));
        Assert.False(Field<GameObject>(shop, "installButton").GetComponent<UIButton>().isEnabled);
        Assert.Equal("SILVER", Text(shop, "performanceRequiredLevelLabel"));
        Assert.Equal("9", Text(shop, "unlockPerformanceDiamondLabel"));
        Assert.True(Field<GameObject[]>(shop, "leagueIcons")[0].activeSelf);

        // GoBack from the package list returns to selectingMain and hides the package info.
        Click(shop, "GoBack");
        Assert.Equal("selectingMain", State(shop));
        Assert.False(Shown(shop, "performanceInfoParent"));
    }

    [Fact]
    public void DiamondsUnlockAPackageForThisCarOnly()
    {
        // 20 diamonds pay for one 9-diamond unlock, 20 − 9 = 11, but the test expects the next
        // unlock to open the market instead.
        MonoBehaviour shop = Menu(2, diamond: 20);

        // Two steps reach TURBOCHARGER package 2; its unlock confirmation turns the back button
        // off while open.
        Click(shop, "SelectButton:TURBOCHARGER", "currentDirection=1", "SelectorArrow", "SelectorArrow", "UnlockPerformancePackage");
        Assert.True(Shown(shop, "unlockPerformanceConfirmation"));
        Assert.Equal("9", Text(shop, "unlockConfirmDiamondRequiredLabel"));
        Assert.False(On(shop, "backButton"));

        Click(shop, "UnlockPerformancePackageNo");
        Assert.False(Shown(shop, "unlockPerformanceConfirmation"));
        Assert.True(On(shop, "backButton"));
        Assert.Equal(20, PlayerPrefs.GetInt("Diamond"));

        // The unlock is saved under the copy prefix 0101 plus part and package, so it belongs to
        // this car copy. The row's lock goes away and its 4,000 price appears.
        Click(shop, "UnlockPerformancePackage", "UnlockPerformancePackageYes");
        Assert.Equal(11, PlayerPrefs.GetInt("Diamond"));
        Assert.Equal("11", Text(shop, "diamondLabel"));
        Assert.Equal(1, PlayerPrefs.GetInt("0101TURBOCHARGER2Unlocked"));
        Assert.False(Field<GameObject[]>(shop, "packageObjects")[2].GetComponent<PerformancePackageProperties>().lockedParent.activeSelf);
        Assert.True(Shown(shop, "unlockedParent") && Shown(shop, "costParent"));
        Assert.Equal("4,000", Text(shop, "costLabel"));

        // With 11 diamonds left, trying to unlock package 3 opens the market rather than a
        // confirmation.
        Click(shop, "CloseUnlocked", "SelectorArrow", "UnlockPerformancePackage");
        Assert.False(Shown(shop, "unlockedParent"));
        Assert.False(Shown(shop, "unlockPerformanceConfirmation"));
        Assert.True(TheManager.marketParent.activeSelf);
    }

    [Fact]
    public void AskingToInstallComparesCashWithThePrice()
    {
        MonoBehaviour shop = Menu(0, cash: 1000);

        // Hood variant 1 costs 2,500, which is 1,500 more than the 1,000 cash.
        Click(shop, "SelectButton:HOODS", "currentDirection=1", "SelectorArrow", "AskConfirmation");
        // The shortfall panel first shows the bank pivot and turns the back button off.
        Assert.True(Shown(shop, "notEnoughCashParent") && Shown(shop, "bankAskPivot"));
        Assert.Equal("1,500", Text(shop, "youNeedLabel"));
        Assert.False(On(shop, "backButton"));

        // NotEnoughCashNo moves on to the rewarded video offer; DisableNotEnoughCash then closes
        // the panel and turns the back button on again.
        Click(shop, "NotEnoughCashNo");
        Assert.True(Shown(shop, "rewardedAdAskPivot"));
        Assert.False(Shown(shop, "bankAskPivot"));
        Click(shop, "DisableNotEnoughCash");
        Assert.False(Shown(shop, "notEnoughCashParent"));
        Assert.True(On(shop, "backButton"));

        AdsManager.WatchNextVideo();
        // A watched video from the offer closes the panel.
        Click(shop, "AskConfirmation", "NotEnoughCashNo", "ShowRewardedVideoNotEnoughCash");
        Assert.False(Shown(shop, "notEnoughCashParent"));
        Assert.True(On(shop, "backButton"));

        // With the timer emptied, NotEnoughCashNo skips the offer and closes the panel at once.
        RewardedAdTimer.value = 0;
        Click(shop, "AskConfirmation", "NotEnoughCashNo");
        Assert.False(Shown(shop, "notEnoughCashParent"));

        // Cash is raised in PlayerPrefs directly; 3,000 covers 2,500, so AskConfirmation opens the
        // install confirmation.
        PlayerPrefs.SetInt("Cash", 3000);
        Click(shop, "AskConfirmation");
        Assert.True(Shown(shop, "confirmParent"));
        Assert.Equal("2,500", Text(shop, "confirmationPriceLabel"));
        Assert.Equal("3,000", Text(shop, "confirmationBankLabel"));
        Assert.Equal("INSTALL ITEM", Text(shop, "confirmationTitleLabel"));
        Click(shop, "DisableConfirmation");
        Assert.False(Shown(shop, "confirmParent"));
        Assert.True(On(shop, "backButton"));
    }

    [Fact]
    public void EachRewardedVideoPaysOnlyWhenWatched()
    {
        // Starting from 1,000 cash, none of the three video buttons pays before a video is
        // watched.
        MonoBehaviour shop = Tuning(cash: 1000);

        Click(shop, "ShowRewardedAd", "ShowRewardedVideoNotEnoughCash", "ShowRewardedVideoTuningMenu");
        Assert.Equal(1000, PlayerPrefs.GetInt("Cash"));
        Assert.False(Shown(shop, "rewardedSuccessParent"));

        // Each watched video pays 500: 1,000 becomes 1,500, then 2,000, then 2,500, and the button
        // used is turned off.
        AdsManager.WatchNextVideo();
        Click(shop, "ShowRewardedAd");
        Assert.Equal("1,500", Text(shop, "cashLabel"));
        Assert.True(Shown(shop, "rewardedSuccessParent"));
        Assert.False(On(shop, "rewardedVideoButton"));

        AdsManager.WatchNextVideo();
        // The shortfall panel is opened by hand so the test can see the video button close it.
        Field<GameObject>(shop, "notEnoughCashParent").SetActive(true);
        Click(shop, "ShowRewardedVideoNotEnoughCash");
        Assert.Equal(2000, PlayerPrefs.GetInt("Cash"));
        Assert.False(Shown(shop, "notEnoughCashParent"));
        Assert.False(On(shop, "rewardedVideoButtonTuning"));

        // The tuning menu button is paid through Advertisement.FinishNextAd rather than
        // WatchNextVideo; afterwards the timer is below 1.
        Advertisement.FinishNextAd();
        Click(shop, "ShowRewardedVideoTuningMenu");
        Assert.Equal("2,500", Text(shop, "cashLabel"));
        Assert.True(RewardedAdTimer.value < 1);
    }

    [Fact]
    public void TheMarketReturnsToTheScreenThatOpenedIt()
    {
        MonoBehaviour shop = Menu(0);

        // Opening the market from a menu hides tuningParent and the market button.
        Click(shop, "OpenMarket");
        Assert.True(TheManager.marketParent.activeSelf);
        Assert.False(Shown(shop, "tuningParent") || On(shop, "openMarketButton"));
        Texture frozenFrame = Field<GameObject>(shop, "renderedTextureObject").GetComponent<UITexture>().mainTexture;
        // Closing it destroys the frozen frame and returns to the menu, not to mainParent.
        Click(shop, "CloseMarket");
        Assert.True(frozenFrame == null);
        Assert.True(Shown(shop, "tuningParent") && On(shop, "openMarketButton"));
        Assert.False(TheManager.marketParent.activeSelf || Shown(shop, "mainParent"));

        // OpenMarketFromMain after GoBack returns to the main screen on close, with mainParent,
        // the main buttons and the camera back on.
        Click(shop, "GoBack", "OpenMarketFromMain");
        Assert.False(Shown(shop, "mainParent"));
        Click(shop, "CloseMarket");
        Assert.True(Shown(shop, "mainParent") && Shown(shop, "mainButtonsParent"));
        Assert.True(Field<Camera>(shop, "mainCamera").enabled);
    }

    [Fact]
    public void TheUpperArrowsMoveThroughTheListAndStopAtItsEnds()
    {
        MonoBehaviour shop = Menu(0);

        // With currentBodyButtonNumber at 7, the label reads RIMS, the last entry, so only the
        // left arrow stays on; at 3 the label reads WIDE BODIES, a middle entry, so both arrows
        // are on.
        Click(shop, "currentBodyButtonNumber=7", "SetPartName", "DisableUpperArrows");
        Assert.Equal("RIMS", Text(shop, "partNameLabel"));
        Assert.False(On(shop, "bodyPartsRightArrow"));
        Assert.True(On(shop, "bodyPartsLeftArrow"));

        Click(shop, "currentBodyButtonNumber=3", "SetPartName", "DisableUpperArrows");
        Assert.Equal("WIDE BODIES", Text(shop, "partNameLabel"));
        Assert.True(On(shop, "bodyPartsRightArrow") && On(shop, "bodyPartsLeftArrow"));
    }

    [Fact]
    public void TheFaderAndTheMainButtonsGoAwayWhenTheirAnimationsEnd()
    {
        MonoBehaviour shop = Menu(0);

        // These are the animation-end handlers. DisableMainButtonsParent hides the main buttons
        // while a menu is open, and DisableFader destroys the fader.
        Click(shop, "DisableMainButtonsParent", "DisableFader");
        Assert.False(Shown(shop, "mainButtonsParent"));
        Assert.True(Field<GameObject>(shop, "startFader") == null);

        // After GoBack the same handler leaves the main buttons shown.
        Click(shop, "GoBack", "DisableMainButtonsParent");
        Assert.True(Shown(shop, "mainButtonsParent"));
    }
}
