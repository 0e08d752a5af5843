/*
 * Drives the tuning screen's dialogs and small controls: a purchase confirmation or shortfall
 * dialog, rim size stepping, rewarded ads that add 500 cash, and unlocking performance packages
 * with diamonds. Cash and diamond balances live in PlayerPrefs under keys that begin with
 * TheManager.currentPlayerName, and most methods read them straight from there. Dialog openers
 * disable backButton and sometimes other controls, and the matching close, yes or no handler turns
 * them back on, so each opened dialog must end in one of those calls. The reward paths share
 * RewardedAdTimer: a reward resets it, and NotEnoughCashNo offers an ad only while its value is at
 * least 1.
 */
using UnityEngine;

using AppAdvisory.Ads;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public partial class TuningManager : MonoBehaviour
{
    /// <summary>
    /// Static, so one array is shared by every TuningManager; it starts empty rather than null.
    /// </summary>
    public static GameObject[] selectorDots = new GameObject[0];

    /// <summary>
    /// Chooses between the confirmation dialog and the shortfall dialog by comparing stored cash
    /// with currentPrice, and disables backButton either way until DisableConfirmation or
    /// DisableNotEnoughCash runs.
    /// </summary>
    public void AskConfirmation()
    {


        currentCash = PlayerPrefs.GetInt(TheManager.currentPlayerName + "Cash");

        backButton.isEnabled = false;
        if (currentTuningType == "BodyParts")
        {
             // Only body parts recompute the price here; for the other tuning types currentPrice
             // keeps whatever value it already held.
             partProperties = currentShowingArray[currentArrayNumber].GetComponent<PartProperties>();

            // Rims charge the raw part price, while other body parts go through
            // TheManager.partPrice first.
            if (!rimEditing)
                currentPrice = TheManager.partPrice(partProperties.price);
            else 
                currentPrice = partProperties.price;

            confirmationTitleLabel.text = "INSTALL ITEM";
           
        }

        if(currentTuningType=="Visual")
            confirmationTitleLabel.text = "APPLY PAINT";

        if (currentTuningType == "Performance")
            confirmationTitleLabel.text = "INSTALL ITEM";


        // A price exactly equal to the balance counts as affordable.
        if (currentCash >=currentPrice)
        {
            // Alpha is zeroed before activation so the panel is not drawn fully opaque on the
            // frame it appears, before AlphaTweener runs.
            confirmParent.GetComponent<UIPanel>().alpha = 0;
            confirmParent.SetActive(true);
            TheManager.AlphaTweener(confirmParent);
            TheManager.PositionTweener(confirmPivot);

            confirmationBankLabel.text = string.Empty + currentCash.ToString("n0");
            confirmationPriceLabel.text = string.Empty + currentPrice.ToString("n0");
        }
        else
        {
            notEnoughCashParent.GetComponent<UIPanel>().alpha = 0;
            notEnoughCashParent.SetActive(true);
            bankAskPivot.SetActive(true);
            // Shows the shortfall, for example a balance of 1200 against a price of 2000 shows
            // 800; "n0" adds group separators and drops decimals.
            youNeedLabel.text = (currentPrice - currentCash).ToString("n0");

            // The bank prompt is shown first, and the ad offer stays hidden until NotEnoughCashNo
            // swaps it in.
            rewardedAdAskPivot.SetActive(false);
            TheManager.AlphaTweener(notEnoughCashParent);
            TheManager.PositionTweener(bankAskPivot);
        }

        if (installAdvisorArrow.activeInHierarchy)
            installAdvisorArrow.SetActive(false);
    }

    public void DisableConfirmation()
    {
        confirmParent.SetActive(false);
        backButton.isEnabled = true;
    }

    public void DisableNotEnoughCash()
    {
        notEnoughCashParent.SetActive(false);
        backButton.isEnabled = true;
    }

    /// <summary>
    /// Declining the bank prompt becomes an ad offer when the cooldown allows, otherwise it just
    /// closes the dialog and re-enables the back button.
    /// </summary>
    public void NotEnoughCashNo()
    {       
        // The reward handlers set value to 0, so this branch is taken only once value has reached
        // 1 again.
        if (RewardedAdTimer.value >= 1)
        {
            rewardedAdAskPivot.GetComponent<UIWidget>().alpha = 0;
            rewardedAdAskPivot.SetActive(true);
            TheManager.PositionTweener(rewardedAdAskPivot);
            TheManager.AlphaTweener(rewardedAdAskPivot);
            bankAskPivot.SetActive(false);
        }
        else
        {
            DisableNotEnoughCash();
        }
    }

    public void LookCar(bool active)
    {
        if (active)
        {


        }
    }

    public void UpdateMainLabels()
    {
        cashLabel.text = string.Empty + PlayerPrefs.GetInt(TheManager.currentPlayerName + "Cash").ToString("n0");
        diamondLabel.text = string.Empty + PlayerPrefs.GetInt(TheManager.currentPlayerName + "Diamond").ToString("n0");
    }


    public void DisableFader()
    {
        Destroy(startFader);
    }


    /// <summary>
    /// Each step updates the slider, applies the matching tire ID and shows the cost panel;
    /// SetActiveRimSizeButtons then disables the button at either end so the level stays within 0
    /// to 6.
    /// </summary>
    public void LargerRimButton()
    {
        currentRimSizeLevel++;
        SetRimSizeSlider();
        SetRimSize(getTireSizeID(currentRimSizeLevel));
        costParent.SetActive(true);
        SetActiveRimSizeButtons();
    }

    public void SmallerRimButton()
    {
        currentRimSizeLevel--;
        SetRimSizeSlider();
        SetRimSize(getTireSizeID(currentRimSizeLevel));

        costParent.SetActive(true);
        SetActiveRimSizeButtons();
    }

    void SetRimSizeSlider()
    {
        // Maps level 0 to 6 onto roughly 0 to 1, for example level 3 gives about 0.5 and level 6
        // about 0.99999.
        rimSizeBar.value = currentRimSizeLevel * 0.166666f;
    }


    /// <summary>
    /// Higher levels mean larger rims and a smaller tire ID, for example level 6 gives "010"; any
    /// level outside 0 to 6 falls back to "040", the ID for level 3.
    /// </summary>
    string getTireSizeID(int rimSizeLevel)
    {
        switch (rimSizeLevel)
        {
            case 0: return "070";
            case 1: return "060";
            case 2: return "050";
            case 3: return "040";
            case 4: return "030";
            case 5: return "020";
            case 6: return "010";
        }
        return "040";
    }

    /// <summary>
    /// Inverse of getTireSizeID; an unknown ID falls back to level 3, which matches that method's
    /// fallback.
    /// </summary>
    int getRimSizeLevel(string tireSizeID)
    {
        switch (tireSizeID)
        {
            case "010": return 6;
            case "020": return 5;
            case "030": return 4;
            case "040": return 3;
            case "050": return 2;
            case "060": return 1;
            case "070": return 0;
        }
        return 3;
    }

    void SetActiveRimSizeButtons()
    {
        largerRimButton.isEnabled = true;
        smallerRimButton.isEnabled = true;

        if (currentRimSizeLevel == 6)
            largerRimButton.isEnabled = false;

        if (currentRimSizeLevel == 0)
            smallerRimButton.isEnabled = false;
    }

    void DisableSwipeAdvisor()
    {
       swipeAdvisorParent.SetActive(false);
    }

    public void DisableMainButtonsParent()
    {
        // Leaves the main buttons showing while backToMain is set.
        if(!backToMain)
            mainButtonsParent.SetActive(false);
    }

    /// <summary>
    /// The tuning menu rewards through the Unity Advertisements path, while the shortfall dialog
    /// uses the AdsManager singleton.
    /// </summary>
    public void ShowRewardedVideoTuningMenu()
    {
        ShowRewardedVideoUnity();
    }

    public void ShowRewardedVideoNotEnoughCash()
    {
        ShowRewardedAdNotEnoughCash();
    }

    public void ShowRewardedAdNotEnoughCash()
    {
        Singleton<AdsManager>.instance.ShowRewardedVideo(RewardVideoNotEnoughCash);
    }

    /// <summary>
    /// A reward adds 500 cash and restarts the cooldown, and it closes the shortfall dialog and
    /// re-enables the back button that AskConfirmation disabled.
    /// </summary>
    void RewardVideoNotEnoughCash(bool isSuccess)
    {
        if (isSuccess)
        {
            PlayerPrefs.SetInt(string.Empty + TheManager.currentPlayerName + "Cash", PlayerPrefs.GetInt(string.Empty + TheManager.currentPlayerName + "Cash") + 500);
            rewardedSuccessParent.SetActive(true);

            rewardedVideoButtonTuning.isEnabled = false;

            RewardedAdTimer.value = 0;
            RewardedAdTimer.startedTime = Time.time;
            DisableNotEnoughCash();
        }
    }

    public void ShowRewardedAd()
    {
        Singleton<AdsManager>.instance.ShowRewardedVideo(RewardVideo);
    }


    /// <summary>
    /// Same grant as the shortfall reward, but it disables rewardedVideoButton and refreshes only
    /// the cash label instead of closing a dialog.
    /// </summary>
    void RewardVideo(bool isSuccess)
    {
        if (isSuccess)
        {
            PlayerPrefs.SetInt(string.Empty + TheManager.currentPlayerName + "Cash", PlayerPrefs.GetInt(string.Empty + TheManager.currentPlayerName + "Cash") + 500);
            rewardedSuccessParent.SetActive(true);
            rewardedVideoButton.isEnabled = false;

            RewardedAdTimer.value = 0;
            RewardedAdTimer.startedTime = Time.time;

            cashLabel.text = string.Empty + PlayerPrefs.GetInt(TheManager.currentPlayerName + "Cash").ToString("n0");
        }
    }

    public void ShowRewardedVideoUnity()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show("rewardedVideo", options);
    }

    /// <summary>
    /// Only a finished view pays out, so skipped or failed results grant nothing.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            // The new balance is written before cashLabel reads it back, so the label shows the
            // amount including the 500 just added.
            PlayerPrefs.SetInt(string.Empty + TheManager.currentPlayerName + "Cash", PlayerPrefs.GetInt(string.Empty + TheManager.currentPlayerName + "Cash") + 500);
            rewardedSuccessParent.SetActive(true);
            rewardedVideoButtonTuning.isEnabled = false;

            RewardedAdTimer.value = 0;
            RewardedAdTimer.startedTime = Time.time;

            cashLabel.text = string.Empty + PlayerPrefs.GetInt(TheManager.currentPlayerName + "Cash").ToString("n0");
        }
    }

    void SetMenuPerformance()
    {
        // Refreshes TheManager's normalized values before they are read below.
        TheManager.GetNormalizedPerformanceValues(true);

        // Each bar's x scale equals its normalized stat, so a value of 0.5 draws the bar at half
        // width.
        accelerationBarMenu.transform.localScale = new Vector3(TheManager.normalizedAcceleration, 1, 1);
        topspeedBarMenu.transform.localScale = new Vector3(TheManager.normalizedTopSpeed, 1, 1);
        handlingBarMenu.transform.localScale = new Vector3(TheManager.normalizedHandling, 1, 1);
        nitroBarMenu.transform.localScale = new Vector3(TheManager.normalizedNitro, 1, 1);
        offroadBarMenu.transform.localScale = new Vector3(TheManager.normalizedOffroad, 1, 1);

        carTypeLabelMenu.text = TheManager.currentCarType;
        drivelineLabelMenu.text = TheManager.currentDriveline;
        fuelTypeLabelMenu.text = TheManager.currentFuelType;
        weightLabelMenu.text = TheManager.currentWeight.ToString() + " T";
    }

    /// <summary>
    /// With enough diamonds it opens the unlock confirmation and locks the back, unlock, selector
    /// and market buttons until Yes or No is chosen; otherwise it opens the market.
    /// </summary>
    public void UnlockPerformancePackage()
    {
        if(PlayerPrefs.GetInt(TheManager.currentPlayerName+"Diamond")>= requiredDiamondToUnlockPerformance())
        {
            unlockPerformanceConfirmation.GetComponent<UIPanel>().alpha = 0;
            TheManager.AlphaTweener(unlockPerformanceConfirmation);
            TheManager.PositionTweener(unlockPerformanceConfirmationPivot);

            unlockPerformanceConfirmation.SetActive(true);
            unlockButton.isEnabled = false;
            backButton.isEnabled = false;
            performanceSelectorUpButton.isEnabled = false;
            performanceSelectorDownButton.isEnabled = false;
            openMarketButton.isEnabled = false;

            unlockConfirmDiamondBankLabel.text = PlayerPrefs.GetInt(TheManager.currentPlayerName + "Diamond").ToString("n0");
            unlockConfirmDiamondRequiredLabel.text = requiredDiamondToUnlockPerformance().ToString("n0");
        }
        else
        {
            OpenMarket();
        }
        
    }

    /// <summary>
    /// The cost grows with the square of the package position, for example
    /// adjustedPerformanceArrayNumber 2 costs 3 × 3 = 9 diamonds.
    /// </summary>
    int requiredDiamondToUnlockPerformance()
    {
        return (adjustedPerformanceArrayNumber+1)* (adjustedPerformanceArrayNumber + 1);
    }


    /// <summary>
    /// Deducts diamonds without checking again, relying on the balance check in
    /// UnlockPerformancePackage that opened this dialog.
    /// </summary>
    public void UnlockPerformancePackageYes()
    {
        PlayerPrefs.SetInt(TheManager.currentPlayerName + "Diamond", PlayerPrefs.GetInt(TheManager.currentPlayerName + "Diamond")- requiredDiamondToUnlockPerformance());
        // The unlock flag is stored per player, car, parts name and package index, so each package
        // of each car unlocks separately.
        PlayerPrefs.SetInt(TheManager.currentPlayerName + TheManager.currentCar + currentPartsName + adjustedPerformanceArrayNumber + "Unlocked", 1);

        // Restores the controls UnlockPerformancePackage disabled and hides this package's lock
        // overlay before playing the unlocked animation.
        unlockPerformanceConfirmation.SetActive(false);

        installButton.GetComponent<UIButton>().isEnabled = true;

        performanceLockedInfoParent.SetActive(false);
        performanceUnlockedInfoParent.SetActive(true);


        packageObjects[currentArrayNumber].GetComponent<PerformancePackageProperties>().lockedParent.SetActive(false);
        backButton.isEnabled = true;

        unlockedPivot.GetComponent<UIWidget>().alpha = 0;
        unlockedParent.SetActive(true);
        unlockButton.isEnabled = true;


        TheManager.PositionTweener(unlockedPivot);
        TheManager.AlphaTweener(unlockedPivot);

        TheManager.AlphaTweener(unlockedVortex);
        TheManager.ScaleTweener(unlockedVortex);
        TheManager.RotationTweener(unlockedVortex);

        DisableSelectorArrow();
        openMarketButton.isEnabled = true;

        SetPerformanceDashboard();
        // Runs after the PlayerPrefs writes above so the diamond label shows the reduced balance.
        UpdateMainLabels();
        costParent.SetActive(true);

    }

    /// <summary>
    /// Closes the dialog and re-enables the same controls as the Yes path, without spending
    /// anything.
    /// </summary>
    public void UnlockPerformancePackageNo()
    {
       
        unlockPerformanceConfirmation.SetActive(false);
        backButton.isEnabled = true;
        unlockButton.isEnabled = true;

        DisableSelectorArrow();
        openMarketButton.isEnabled = true;

    }

    public void CloseUnlocked()
    {
        unlockedParent.SetActive(false);
    }
}
