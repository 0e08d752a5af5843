/*
 * Drives the car shop screen through the Shop helpers. Each test resets saved values, opens the
 * screen, sends named clicks in order and then reads labels, buttons, bar scales and PlayerPrefs
 * keys. Browsing, buying, running short of cash, rewarded videos, diamond unlocks, the look
 * camera, the market overlay, delivery and the sky-driven light are each checked as a sequence. In
 * each sequence, later clicks depend on state left by earlier ones. The tests share PlayerPrefs
 * and the static TheManager and CarShopManager fields, so they rely on the assembly-wide switch
 * that turns off parallel test runs.
 */
using AppAdvisory.Ads;
using UnityEngine;
using Xunit;
using static Shop;

public class CarShopTests
{
    /// <summary>
    /// Colour the starting car's hood material is expected to carry when the shop opens.
    /// </summary>
    static readonly Color startingCarRed = new Color(0.8f, 0.1f, 0.1f, 1);

    /// <summary>
    /// Opens the car shop and steps forward twice from the starting car, landing on the third car,
    /// the COUPE, which a player with 0 cups sees locked. The diamond and cup values pass through
    /// to Fresh so tests can change the unlock price or lift the lock.
    /// </summary>
    static MonoBehaviour OnLockedCar(int diamond = 100, int cup = 0)
    {
        MonoBehaviour shop = Open("CarShop", diamond: diamond, cup: cup);
        // currentDirection=1 is given once; each following UpdateShowingCar moves one more car in
        // that direction, so the direction step is not repeated.
        Click(shop, "currentDirection=1", "UpdateShowingCar", "UpdateShowingCar");
        return shop;
    }

    [Fact]
    public void ANewPlayerOpensOnTheStartingCarWithItsStatsAndCannotDeliver()
    {
        // Open uses Fresh's defaults: 50,000 cash, 100 diamonds, 0 cups, CareerStatus 1 and no
        // CurrentCarID, so the shop starts on the first car.
        MonoBehaviour shop = Open("CarShop");

        Assert.Equal("12,000", Text(shop, "priceLabel"));
        Assert.Equal("BUY", Text(shop, "purchaseButtonLabel"));
        Assert.Equal("HATCHBACK", Text(shop, "carTypeLabel"));
        Assert.Equal("GASOLINE", Text(shop, "fuelTypeLabel"));
        Assert.Equal("1.1 T", Text(shop, "weightLabel"));
        Assert.Equal("RWD", Text(shop, "drivelineLabel"));
        Assert.Equal("ROOKIE", Text(shop, "requiredLevelLabel"));
        Assert.Equal("50,000", Text(shop, "cashLabel"));
        // The first car has nothing to its left, so only the right arrow is enabled.
        Assert.True(On(shop, "purchaseButton") && On(shop, "rightArrow"));
        Assert.False(On(shop, "leftArrow"));
        Assert.False(Shown(shop, "lockedParent"));
        // Delivery stays disabled for a player with no car; the owner test below, with
        // CareerStatus 2 and a saved CurrentCarID, gets it enabled.
        Assert.False(Field<GameObject>(shop, "deliverButton").GetComponent<UIButton>().isEnabled);
        // A bar's length is the x scale of its object, so a value between 0.01 and 1 means the
        // stat was normalized and drawn.
        Assert.InRange(Bar(shop, "accelerationBar"), 0.01f, 1f);
        Assert.True(TheManager.hoodMat.color == startingCarRed);
        // Only the car on show is active among CarShopManager.cars.
        Assert.Single(CarShopManager.cars, car => car.activeSelf);
        // The shown car is expected to carry 8 children under its parts parent and 2 under each
        // wheel position.
        PartKeeperSimple keeper = CarShopManager.cars[0].GetComponent<PartKeeperSimple>();
        Assert.Equal(8, keeper.partsParentPosition.transform.childCount);
        Assert.All(keeper.wheelPositions, wheel => Assert.Equal(2, wheel.transform.childCount));
    }

    [Fact]
    public void AnOwnerOpensOnTheCurrentCarToBuyMore()
    {
        // Fresh is called directly so CurrentCarID can be stored before the screen opens.
        // Scene.Open is used instead of Open, because Open would call Fresh again, and its
        // DeleteAll would wipe the key.
        Fresh(careerStatus: 2);
        PlayerPrefs.SetString("CurrentCarID", "020");
        MonoBehaviour shop = Scene.Open("CarShop");

        Assert.Equal("SEDAN", Text(shop, "carTypeLabel"));
        // A saved current car makes the shop open on that model, here the second car. The button
        // then offers BUY MORE instead of BUY, and both arrows are on.
        Assert.Equal("BUY MORE", Text(shop, "purchaseButtonLabel"));
        Assert.True(On(shop, "leftArrow") && On(shop, "rightArrow"));
        Assert.True(Field<GameObject>(shop, "deliverButton").GetComponent<UIButton>().isEnabled);
    }

    [Fact]
    public void BrowsingSlidesThroughTheCarsAndStopsAtTheLockedLastOne()
    {
        MonoBehaviour shop = Open("CarShop");
        // Kept to show that the bars are redrawn for each car.
        float startingAcceleration = Bar(shop, "accelerationBar");

        Click(shop, "currentDirection=1", "UpdateShowingCar");
        Assert.Equal("SEDAN", Text(shop, "carTypeLabel"));
        Assert.Equal("18,500", Text(shop, "priceLabel"));
        Assert.NotEqual(startingAcceleration, Bar(shop, "accelerationBar"));
        Assert.True(On(shop, "leftArrow") && On(shop, "rightArrow"));

        // The direction is still 1, so this moves on to the third car, which needs the GOLD level
        // that 0 cups do not reach.
        Click(shop, "UpdateShowingCar");
        Assert.Equal("COUPE", Text(shop, "carTypeLabel"));
        Assert.Equal("GOLD", Text(shop, "requiredLevelLabel"));
        Assert.True(Shown(shop, "lockedParent"));
        Assert.False(Shown(shop, "priceParent"));
        // The purchase button is off because the car is locked, and the right arrow is off because
        // no car lies beyond it.
        Assert.False(On(shop, "purchaseButton") || On(shop, "rightArrow"));
        Assert.True(Field<GameObject[]>(shop, "leagueIcons")[3].activeSelf);

        // Stepping back with direction -1 must hide the lock panel and deactivate the locked car,
        // leaving a single active car.
        Click(shop, "currentDirection=-1", "UpdateShowingCar");
        Assert.Equal("SEDAN", Text(shop, "carTypeLabel"));
        Assert.False(Shown(shop, "lockedParent"));
        Assert.True(On(shop, "purchaseButton") && On(shop, "rightArrow"));
        Assert.Single(CarShopManager.cars, car => car.activeSelf);
    }

    [Fact]
    public void BuyingTakesTheCashAndSavesAFreshCopyAsTheCurrentCar()
    {
        MonoBehaviour shop = Open("CarShop");

        // With enough cash, AskConfirmation opens the confirmation panel with price and bank, and
        // turns off the purchase and look buttons while it is open.
        Click(shop, "AskConfirmation");
        Assert.True(Shown(shop, "confirmationParent"));
        Assert.Equal("12,000", Text(shop, "confirmationPriceLabel"));
        Assert.Equal("50,000", Text(shop, "confirmationCashLabel"));
        Assert.False(On(shop, "purchaseButton") || On(shop, "lookButton"));

        // DisableConfirmation closes the panel and turns both buttons back on without spending
        // anything.
        Click(shop, "DisableConfirmation");
        Assert.False(Shown(shop, "confirmationParent"));
        Assert.True(On(shop, "purchaseButton") && On(shop, "lookButton"));

        // Buying the 12,000 car from 50,000 leaves 38,000; the panel closes and PURCHASED!
        // replaces the price.
        Click(shop, "AskConfirmation", "PurchaseCar");
        Assert.Equal(38000, PlayerPrefs.GetInt("Cash"));
        Assert.Equal("38,000", Text(shop, "cashLabel"));
        Assert.Equal("PURCHASED!", Text(shop, "priceLabel"));
        Assert.False(Shown(shop, "confirmationParent"));
        Assert.True(Shown(shop, "purchasedParent"));
        // The first purchase moves CareerStatus from 1 to 2, the value the owner test uses to get
        // an enabled deliver button.
        Assert.Equal(2, PlayerPrefs.GetInt("CareerStatus"));
        // Model ID 010 becomes the current car and the only entry of MyCarsID.
        Assert.Equal("010", PlayerPrefs.GetString("CurrentCarID"));
        Assert.Equal(new[] { "010" }, PlayerPrefsX.GetStringArray("MyCarsID"));
        Assert.Equal(600f, PlayerPrefs.GetFloat("LevelPoints"));
        // Per-copy keys are prefixed with the model ID plus a copy number, here 0101, which
        // GetCurrentCarValues later reports as currentCar.
        Assert.Equal("030", PlayerPrefs.GetString("0101CurrentTireSizeID"));
        Assert.True(GamePlayManager.firstTimeCar);
    }

    [Fact]
    public void BuyingTheSameModelAgainSavesASecondCopyUnderItsOwnKeys()
    {
        // 30,000 covers two purchases at 12,000: 30,000 − 24,000 = 6,000.
        MonoBehaviour shop = Open("CarShop", cash: 30000);

        Click(shop, "AskConfirmation", "PurchaseCar", "AskConfirmation", "PurchaseCar");
        Assert.Equal(6000, PlayerPrefs.GetInt("Cash"));
        // A second purchase of the same model adds copy number 2, so that copy's keys use the
        // prefix 0102. It must come back with its own stock rims and torque of 180.
        Assert.Equal(new[] { "1", "2" }, PlayerPrefsX.GetStringArray("MyCarsNo"));
        TheManager.GetCurrentCarValues(true);
        Assert.Equal("0102", TheManager.currentCar);
        Assert.Equal("Stock", TheManager.currentRimType);
        Assert.Equal(180f, TheManager.engineTorqueToSet);
    }

    [Fact]
    public void TooLittleCashShowsTheShortfallAndOfflineJustCloses()
    {
        // 9,500 is 2,500 short of the 12,000 price, and youNeedLabel shows that difference.
        MonoBehaviour shop = Open("CarShop", cash: 9500);

        Click(shop, "AskConfirmation");
        Assert.True(Shown(shop, "notEnoughCashParent"));
        Assert.False(Shown(shop, "confirmationParent"));
        Assert.Equal("2,500", Text(shop, "youNeedLabel"));

        // Fresh leaves the internet unreachable, so closing the shortfall panel just hides it. The
        // next test shows that, when online, it turns into a video offer instead.
        Click(shop, "CloseNotEnoughCash");
        Assert.False(Shown(shop, "notEnoughCashParent"));

        // PurchaseCar after the shortfall was dismissed buys nothing: cash stays 9,500 and no
        // current car is saved.
        Click(shop, "AskConfirmation", "DisableNotEnoughCash", "PurchaseCar");
        Assert.False(Shown(shop, "notEnoughCashParent"));
        Assert.Equal(9500, PlayerPrefs.GetInt("Cash"));
        Assert.Equal("", PlayerPrefs.GetString("CurrentCarID"));
    }

    [Fact]
    public void AWatchedVideoGivesFiveHundredCashAndTheOfferRestsUntilRecharged()
    {
        MonoBehaviour shop = Open("CarShop", cash: 9500);
        // Reachability is switched on after Open, because Fresh always sets NotReachable.
        Application.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);

        // When online, CloseNotEnoughCash swaps the shortfall pivot for the rewarded video offer
        // instead of closing the panel.
        Click(shop, "AskConfirmation", "CloseNotEnoughCash");
        Assert.True(Shown(shop, "rewardedVideoAskPivot"));
        Assert.False(Shown(shop, "notEnoughCashPivot"));

        // Before WatchNextVideo, the video pays nothing and no success panel appears.
        Click(shop, "ShowRewardedAdCash");
        Assert.Equal(9500, PlayerPrefs.GetInt("Cash"));
        Assert.False(Shown(shop, "rewardedAdSuccesParent"));

        // After WatchNextVideo, the next video pays 500: 9,500 becomes 10,000, and the video
        // button turns off.
        AdsManager.WatchNextVideo();
        Click(shop, "ShowRewardedAdCash");
        Assert.Equal(10000, PlayerPrefs.GetInt("Cash"));
        Assert.Equal("10,000", Text(shop, "cashLabel"));
        Assert.True(Shown(shop, "rewardedAdSuccesParent"));
        Assert.False(On(shop, "rewardedVideoButton"));

        // The player is still 2,000 short, but closing the shortfall now closes the whole panel
        // rather than offering another video. Started charged the timer to 1, and the offer rests
        // until it recharges.
        Click(shop, "CloseRewardSuccess", "AskConfirmation", "CloseNotEnoughCash");
        Assert.False(Shown(shop, "rewardedAdSuccesParent"));
        Assert.False(Shown(shop, "notEnoughCashParent"));
    }

    [Fact]
    public void DiamondsUnlockALockedCarForGood()
    {
        // At 0 cups the locked car costs 75 diamonds to unlock.
        MonoBehaviour shop = OnLockedCar(diamond: 100);
        Assert.Equal("75", Text(shop, "unlockDiamondLabel"));

        // 100 diamonds cover the 75, so a confirmation showing both cost and bank opens rather
        // than the market.
        Click(shop, "UnlockNowButton");
        Assert.True(Shown(shop, "unlockCarConfirmationParent"));
        Assert.Equal("75", Text(shop, "unlockConfirmationDiamondLabel"));
        Assert.Equal("100", Text(shop, "unlockBankDiamondLabel"));

        // Declining leaves the diamonds untouched and turns the unlock button back on.
        Click(shop, "UnlockNowNo");
        Assert.False(Shown(shop, "unlockCarConfirmationParent"));
        Assert.True(On(shop, "unlockNowButton"));
        Assert.Equal(100, PlayerPrefs.GetInt("Diamond"));

        // Confirming spends 75 of 100, leaving 25. The unlock is saved under the model key
        // 030Unlocked, and the car's 65,000 price is revealed.
        Click(shop, "UnlockNowButton", "UnlockNowYes");
        Assert.Equal(25, PlayerPrefs.GetInt("Diamond"));
        Assert.Equal("25", Text(shop, "diamondLabel"));
        Assert.Equal(1, PlayerPrefs.GetInt("030Unlocked"));
        Assert.False(Shown(shop, "lockedParent"));
        Assert.Equal("65,000", Text(shop, "priceLabel"));
        Assert.True(On(shop, "purchaseButton"));

        // Stepping away and back rebuilds the view, and the car must stay unlocked from the saved
        // flag.
        Click(shop, "currentDirection=-1", "UpdateShowingCar", "currentDirection=1", "UpdateShowingCar");
        Assert.False(Shown(shop, "lockedParent"));
        Assert.True(On(shop, "purchaseButton"));
    }

    [Fact]
    public void TooFewDiamondsOpenTheMarketInstead()
    {
        // 10 diamonds cannot cover the 75 price, so the unlock button opens the market and spends
        // nothing.
        MonoBehaviour shop = OnLockedCar(diamond: 10);

        Click(shop, "UnlockNowButton");
        Assert.False(Shown(shop, "unlockCarConfirmationParent"));
        Assert.True(TheManager.marketParent.activeSelf);
        Assert.Equal(10, PlayerPrefs.GetInt("Diamond"));
    }

    [Fact]
    public void CupsRaiseTheLevelThatOpensCarsAndLowerTheirDiamondPrice()
    {
        // 30 cups reach event level 2 (see RulesTests), which lowers the diamond price from 75 to
        // 50; 150 cups reach the car's required level and remove the lock altogether.
        Assert.Equal("50", Text(OnLockedCar(cup: 30), "unlockDiamondLabel"));
        Assert.False(Shown(OnLockedCar(cup: 150), "lockedParent"));
    }

    [Fact]
    public void LookingAroundHidesTheArrowsUntilTheCameraIsBack()
    {
        MonoBehaviour shop = Open("CarShop");

        // Look mode hides the right arrow and look button, shows the orbit control and look menu,
        // and moves cameraCenter from z −0.2 to −0.1.
        Click(shop, "LookButton");
        Assert.True(Shown(shop, "cameraAroundButton") && Shown(shop, "lookMenuParent"));
        Assert.False(Field<UIButton>(shop, "rightArrow").gameObject.activeSelf);
        Assert.False(Field<UIButton>(shop, "lookButton").gameObject.activeSelf);
        Assert.Equal(-0.1f, Field<GameObject>(shop, "cameraCenter").transform.localPosition.z, 3);

        // BackFromLook restores the buttons, sets the orbit camera's reset flag and returns
        // cameraCenter to z −0.2.
        Click(shop, "BackFromLook");
        Assert.False(Shown(shop, "cameraAroundButton") || Shown(shop, "lookMenuParent"));
        Assert.True(Field<UIButton>(shop, "rightArrow").gameObject.activeSelf);
        Assert.True(On(shop, "lookButton"));
        Assert.True(Field<GameObject>(shop, "cameraRotatePivot").GetComponent<CameraRotateAroundObject>().reset);
        Assert.Equal(-0.2f, Field<GameObject>(shop, "cameraCenter").transform.localPosition.z, 3);
    }

    [Fact]
    public void TheMarketOpensOverAFrozenBlurredFrameAndCloses()
    {
        MonoBehaviour shop = Open("CarShop");
        Camera camera = Field<Camera>(shop, "mainCamera");

        // Opening the market hides the main buttons, disables the camera, enables its blur at size
        // 6 and shows renderedTextureObject in its place.
        Click(shop, "OpenMarket");
        Assert.True(TheManager.marketParent.activeSelf);
        Assert.False(Shown(shop, "mainButtonsParent"));
        Assert.True(camera.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled);
        Assert.Equal(6f, camera.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().blurSize);
        Assert.True(Shown(shop, "renderedTextureObject"));
        Assert.False(camera.enabled);
        // The frozen frame's texture is kept here so the test can check that closing destroys it.
        Texture frozenFrame = Field<GameObject>(shop, "renderedTextureObject").GetComponent<UITexture>().mainTexture;

        Click(shop, "CloseMarket");
        // Unity's overloaded == is used because a destroyed object compares equal to null while
        // the C# reference is still set; Assert.Null would not see that.
        Assert.True(frozenFrame == null);
        Assert.False(TheManager.marketParent.activeSelf);
        Assert.True(Shown(shop, "mainButtonsParent"));
        Assert.True(camera.enabled);
        // After closing, the camera renders to the screen again, with no target texture.
        Assert.Null(camera.targetTexture);
        Assert.False(Shown(shop, "renderedTextureObject"));
    }

    [Fact]
    public void DeliveringSavesTheBoughtCarAndTheFadersGo()
    {
        MonoBehaviour shop = Open("CarShop");
        // The start fader is shown on open. DisableFadePanel hides it, and DestroyFader removes
        // the object, again checked with Unity's null comparison.
        Assert.True(Shown(shop, "startFader"));

        Click(shop, "DisableFadePanel");
        Assert.False(Shown(shop, "startFader"));
        Click(shop, "DestroyFader");
        Assert.True(Field<GameObject>(shop, "startFader") == null);

        // Buys the second car, model 020, and delivers it. The saved current car becomes its first
        // copy, 0201, and the purchased panel goes away.
        Click(shop, "currentDirection=1", "UpdateShowingCar", "AskConfirmation", "PurchaseCar", "SendCarToGarage");
        Assert.Equal("020", PlayerPrefs.GetString("CurrentCarID"));
        TheManager.GetCurrentCarValues(true);
        Assert.Equal("0201", TheManager.currentCar);
        Assert.Equal("Stock", TheManager.currentRimType);
        Assert.False(Shown(shop, "purchasedParent"));
        Assert.True(On(shop, "lookButton"));
    }

    [Fact]
    public void TheSecondaryLightFollowsTheHourOfTheSky()
    {
        MonoBehaviour shop = Open("CarShop");
        TOD_Sky sky = Field<TOD_Sky>(shop, "todSky");

        // Each hour change is followed by EngineLoop.Frame so the shop's per-frame update sees it.
        // The secondary light is off at 12 and on at 20, and theGameHour copies the hour each
        // time.
        sky.Cycle.Hour = 12;
        EngineLoop.Frame();
        Assert.False(Shown(shop, "secondaryLight"));
        Assert.Equal(12, TheManager.theGameHour);

        sky.Cycle.Hour = 20;
        EngineLoop.Frame();
        Assert.True(Shown(shop, "secondaryLight"));
        Assert.Equal(20, TheManager.theGameHour);
    }
}
