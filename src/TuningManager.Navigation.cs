/*
 * Drives the garage tuning screen: a sliding carousel of main categories, the button list for each
 * category (body parts, visual, performance), and the selector where a part, paint or performance
 * package is previewed before install. Navigation state is a string in currentOperationType
 * ("selectingMain", "selectingAlt", "installing"); the Open methods set it and GoBack moves back
 * one level at a time through OpenMain, GoBackAlt or GoBackApply. Shared fields tie the steps
 * together: the Open methods fill currentShowingButtons and currentBodyButtonNumber before
 * SetPartName reads them, and GoBackApply uses currentArrayNumberToRemember to show the installed
 * item again. Camera moves and fades go through iTween and TheManager.AlphaTweener. For
 * performance packs, SelectorArrow works out the previewed level and whether it is unlocked, and
 * SetPerformanceDashboard draws the current stat bars next to the previewed ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;
#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // private field assigned but not used.

public partial class TuningManager : MonoBehaviour {

    /// <summary>
    /// Yielding 0 waits one frame, so the centering runs after the button parent that the calling
    /// Open method just activated has been live for a frame. It always centers on element 0, so
    /// currentShowingButtons must not be empty.
    /// </summary>
    IEnumerator CenterOnFirstButton()
    {
        yield return 0;
        currentShowingButtonsParent.GetComponent<UICenterOnChild>().CenterOn(currentShowingButtons[0].transform);
    }

    /// <summary>
    /// The parameter order is rotation Y, position Z, position Y, position X, rotation X, which is
    /// not the order of the hash keys, so callers must pass values in this order. Both tweens last
    /// one second, and the position is local to the camera's parent.
    /// </summary>
    public void TweenCamera(float cameraCenterRotationY, float cameraObjectPositionZ, float cameraObjectPositionY, float cameraObjectPositionX, float cameraCenterRotationX)
    {
        iTween.RotateTo(cameraCenter, iTween.Hash("x", cameraCenterRotationX, "y", cameraCenterRotationY, "time", 1, "easeType", "easeInOutCubic"));
        iTween.MoveTo(cameraObject, iTween.Hash("x", cameraObjectPositionX, "z", cameraObjectPositionZ, "y", cameraObjectPositionY, "time", 1.0f, "isLocal", true, "easeType", "easeInOutCubic"));
    }

    /// <summary>
    /// Reads the name from the button at currentBodyButtonNumber in the list that is currently
    /// shown, so both fields must already point at the new list. Concatenating with "" turns a null
    /// name into empty text.
    /// </summary>
    public void SetPartName()
    {
        partNameLabel.text = "" + currentShowingButtons[currentBodyButtonNumber].GetComponent<BodyPartsButton>().partsNameLocal;
    }

    /// <summary>
    /// The two branches exclude each other. When selected, the pulsing alpha tween on sprite one is
    /// stopped and pinned at full opacity, sprite two is hidden and the dark sprite is shown. When
    /// not selected, the tween is restarted from whatever value it holds and the dark sprite is
    /// hidden again.
    /// </summary>
    public void PartButtonSprite(bool selected)
    {
        if (selected)
        {
            PartButtonSpriteTwo.SetActive(false);
            PartButtonSpriteOne.GetComponent<TweenAlpha>().enabled = false;
            PartButtonSpriteOne.GetComponent<TweenAlpha>().value = 1.0f;
            PartButtonSpriteDark.SetActive(true);
        }

        if (!selected)
        {
            PartButtonSpriteTwo.SetActive(true);
            PartButtonSpriteOne.GetComponent<TweenAlpha>().enabled = true;
            PartButtonSpriteDark.SetActive(false);
        }
    }

    /// <summary>
    /// Each pass first resets the button to scale 1 and an opaque disabled colour, so no state from
    /// an earlier call survives. When disabling, the current button grows to 1.1 and the others
    /// fade to 20% when greyed out. Example: five buttons with current index 2 leave buttons 0, 1,
    /// 3 and 4 faint and button 2 enlarged. The loop counter i is a class field and is shared with
    /// the other loops in this class.
    /// </summary>
    public void SetActiveButtons(bool enabled)
    {
        for (i = 0; i < currentShowingButtons.Length; i++)
        {
            currentShowingButtons[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f); //Size of all in unselected mode is same!
            currentShowingButtons[i].GetComponent<UIButton>().disabledColor = new Color(1, 1, 1, 1);

            if (!enabled)
            {
                if (i != currentBodyButtonNumber)
                {
                    currentShowingButtons[i].GetComponent<UIButton>().disabledColor = new Color(1.0f, 1.0f, 1.0f, 0.2f);
                }

                if (i == currentBodyButtonNumber)
                {
                    currentShowingButtons[i].transform.localScale = new Vector3(1.1f, 1.1f, 1);
                }
            }
            currentShowingButtons[i].GetComponent<UIButton>().isEnabled = enabled;
        }
    }

    /// <summary>
    /// Enters the category chosen on the main carousel. It slides the main buttons down to local y
    /// -300 and sets their TweenAlpha to run from 1 to 0 before handing the object to AlphaTweener;
    /// OpenMain sets the reverse values.
    /// </summary>
    public void ClickedCenterButton()
    {
        backToMain = false;
        clickedSprite.SetActive(true);
        iTween.MoveTo(mainButtonsPivot, iTween.Hash("y", -300, "time", 0.5, "isLocal", true, "easeType", "easeInOutCubic"));


        mainButtonsParent.GetComponent<TweenAlpha>().from = 1.0f;
        mainButtonsParent.GetComponent<TweenAlpha>().to = 0.0f;

        TheManager.AlphaTweener(mainButtonsParent);
        TheManager.AlphaTweener(clickedSprite);

        // The cash key is the player name followed by "Cash", and the "n0" format adds group
        // separators with no decimals, for example 12500 shows as 12,500.
        cashLabel.text = "" + PlayerPrefs.GetInt(TheManager.currentPlayerName + "Cash").ToString("n0");
        cameraRotateButtonObject.SetActive(true);

        // The swipe advisor is hidden after three seconds only while tuningOpened is 0.
        if (tuningOpened == 0)
        {
            Invoke("DisableSwipeAdvisor", 3);
        }

        // The dispatch depends on exact button name strings. A name that matches none of them
        // opens no list, even though the main buttons have already been hidden.
        if (currentButtonName == "BODY PARTS")
        {
            OpenBodyParts();
        }

        if (currentButtonName == "VISUAL")
        {
            OpenVisual();
        }

        if (currentButtonName == "PERFORMANCE")
        {
            OpenPerformance();
        }

        if (mainAdvisorArrow.activeInHierarchy)
        {
            mainAdvisorArrow.SetActive(false);
        }

        clickAudioSource.PlayOneShot(generalClickClip);
    }

    /// <summary>
    /// Both arrows are re-enabled first and then switched off at the ends. With a single button
    /// both stay disabled, because index 0 is also the last index.
    /// </summary>
    public void DisableArrowsMain()
    {
        rightArrow.isEnabled = true;
        leftArrow.isEnabled = true;

        if (currentButtonNumber == buttonSprites.Length - 1)
        {
            rightArrow.isEnabled = false;
        }

        if (currentButtonNumber == 0)
        {
            leftArrow.isEnabled = false;
        }
    }

    /// <summary>
    /// currentShowingButtons and currentBodyButtonNumber are set before SetPartName and before the
    /// centering coroutine reads them. Setting the state to "selectingMain" makes the next GoBack
    /// return to the main carousel.
    /// </summary>
    public void OpenBodyParts()
    {
        currentTuningType = "BodyParts";
        installButtonLabel.text = "INSTALL";
        installedSpriteLabel.text = "INSTALLED";

        currentShowingButtons = bodyPartButtons;
        mainParent.SetActive(false);
        tuningParent.SetActive(true);
        currentBodyButtonNumber = 0;
        bodyPartButtonsParent.SetActive(true);
        currentShowingButtonsParent = bodyPartButtonsParent;
        TheManager.AlphaTweener(allButtonsScrollObject); //Scroll transform Reset

        DisableUpperArrows();

        PartButtonSprite(false);

        // The camera pivot turns to Y -140 over one second while the camera moves to local (0,
        // 0.2, -5) over 1.5 seconds. The Visual and Performance openers use the same view.
        iTween.RotateTo(cameraCenter, iTween.Hash("y", -140, "time", 1, "easeType", "easeInOutCubic"));
        iTween.MoveTo(cameraObject, iTween.Hash("x", 0, "z", -5, "y", 0.2, "time", 1.5f, "isLocal", true, "easeType", "easeInOutCubic"));

        TheManager.AlphaTweener(tuningStructureParent);

        currentOperationType = "selectingMain";

        StartCoroutine(CenterOnFirstButton());
        SetPartName();

        TheManager.AlphaTweener(allButtonsScrollObject);

    }

    /// <summary>
    /// Follows the same steps as OpenBodyParts with the visual button list. The labels read PAINT
    /// and PAINTED, and the scroll object gets only the final AlphaTweener call.
    /// </summary>
    public void OpenVisual()
    {
        currentTuningType = "Visual";
        installButtonLabel.text = "PAINT";
        installedSpriteLabel.text = "PAINTED";


        currentShowingButtons = visualMainButtons;
        mainParent.SetActive(false);
        tuningParent.SetActive(true);
        currentBodyButtonNumber = 0;
        visualMainButtonsParent.SetActive(true);
        currentShowingButtonsParent = visualMainButtonsParent;
        DisableUpperArrows();

        PartButtonSprite(false);

        iTween.RotateTo(cameraCenter, iTween.Hash("y", -140, "time", 1, "easeType", "easeInOutCubic"));
        iTween.MoveTo(cameraObject, iTween.Hash("x", 0, "z", -5, "y", 0.2, "time", 1.5f, "isLocal", true, "easeType", "easeInOutCubic"));

        TheManager.AlphaTweener(tuningStructureParent);

        currentOperationType = "selectingMain";


        StartCoroutine(CenterOnFirstButton());
        SetPartName();

        TheManager.AlphaTweener(allButtonsScrollObject);
    }

    public void OpenPerformance()
    {
        currentTuningType = "Performance";
        installButtonLabel.text = "INSTALL";
        installedSpriteLabel.text = "INSTALLED";

        currentShowingButtons = performanceButtons;
        mainParent.SetActive(false);
        tuningParent.SetActive(true);
        currentBodyButtonNumber = 0;
        performanceButtonsParent.SetActive(true);
        currentShowingButtonsParent = performanceButtonsParent;
        DisableUpperArrows();

        PartButtonSprite(false);

        iTween.RotateTo(cameraCenter, iTween.Hash("y", -140, "time", 1, "easeType", "easeInOutCubic"));
        iTween.MoveTo(cameraObject, iTween.Hash("x", 0, "z", -5, "y", 0.2, "time", 1.5f, "isLocal", true, "easeType", "easeInOutCubic"));

        TheManager.AlphaTweener(tuningStructureParent);

        currentOperationType = "selectingMain";

        StartCoroutine(CenterOnFirstButton());
        SetPartName();

        TheManager.AlphaTweener(allButtonsScrollObject);

        // League icons are created on the first visit only; a null first slot means none exist
        // yet. Slot i loads the prefab numbered (i + 2) * 2 - 1, so slots 0, 1 and 2 load 3, 5 and
        // 7. Each icon is parented under performanceLeagueIconPosition and has its scale reset to
        // one.
        if (leagueIcons[0] == null)
        {
            for (i = 0; i < leagueIcons.Length; i++)
            {
                leagueIcons[i] = Instantiate(Resources.Load<GameObject>("Misc/LeagueIcons/" + ((i + 2) * 2 - 1)), performanceLeagueIconPosition.position, Quaternion.identity, performanceLeagueIconPosition);
                leagueIcons[i].transform.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// Reverses ClickedCenterButton: hides the tuning UI, moves the camera to local (1.3, 0, -4.3),
    /// brings the button pivot back to y 0 and fades the main buttons from 0 to 1.
    /// currentShowingButtonsParent must still reference the list that was open, because it is
    /// hidden here.
    /// </summary>
    public void OpenMain()
    {
        backToMain = true;
        tuningParent.SetActive(false);
        mainParent.SetActive(true);
        iTween.RotateTo(cameraCenter, iTween.Hash("y", -140, "time", 1, "easeType", "easeInOutCubic"));
        iTween.MoveTo(cameraObject, iTween.Hash("x", 1.3, "z", -4.3, "y", 0, "time", 1.1f, "isLocal", true, "easeType", "easeInOutCubic"));
        currentShowingButtonsParent.SetActive(false);

        iTween.MoveTo(mainButtonsPivot, iTween.Hash("y", 0, "time", 0.5, "isLocal", true, "easeType", "easeInOutCubic"));

        clickedSprite.SetActive(false);

        mainButtonsParent.GetComponent<TweenAlpha>().from = 0.0f;
        mainButtonsParent.GetComponent<TweenAlpha>().to = 1.0f;
        TheManager.AlphaTweener(mainButtonsParent);
        TheManager.AlphaTweener(allButtonsScrollObject);

        UpdateMainLabels();

        cameraRotateButtonObject.SetActive(false);
        mainButtonsParent.SetActive(true);

        // Returns the orbit pivot to zero rotation, which undoes any turning done with the camera
        // rotate button while inside a category.
        iTween.RotateTo(cameraRotatePivot, iTween.Hash(
            "x", 0.0f,
            "y", 0.0f,
            "z", 0.0f,
            "time", 1,
            "easeType", "easeInOutCubic",
            "islocal", true));

        SetMenuPerformance();
    }

    /// <summary>
    /// Steps the carousel index by currentDirectionMain and slides the strip so the selected button
    /// is centred; the buttons are 250 units apart. Example: index 2 moves the parent to x -500.
    /// The method does no range check of its own; DisableArrowsMain, called at the end, switches
    /// off the arrow that would step past either end.
    /// </summary>
    public void UpdateButtonPosition()
    {
        currentButtonNumber = currentButtonNumber + currentDirectionMain;

        currentButtonName = buttonSprites[currentButtonNumber].GetComponent<MainGarageButtonProperties>().buttonName;

        iTween.MoveTo(buttonSpriteParent, iTween.Hash("x", (currentButtonNumber * -250), "time", 0.3, "isLocal", true, "easeType", "easeInOutCubic"));

        // The previous button is found as the new index minus the step, shrinks to 0.7 and the new
        // one grows to 1.0, both over 0.3 seconds.
        iTween.ScaleTo(buttonSprites[currentButtonNumber - currentDirectionMain], iTween.Hash("x", 0.7f, "y", 0.7f, "time", 0.3, "isLocal", true, "easeType", "easeInOutCubic"));
        iTween.ScaleTo(buttonSprites[currentButtonNumber], iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.3, "isLocal", true, "easeType", "easeInOutCubic"));

        // The name label fades while UpdateButtonLabel swaps the text 0.1 seconds later.
        TheManager.AlphaTweener(buttonNameLabel.gameObject);
        StartCoroutine(UpdateButtonLabel());


        DisableArrowsMain();
    }


    /// <summary>
    /// Uses scaled time, so a changed Time.timeScale also changes the delay before the label text
    /// updates.
    /// </summary>
    IEnumerator UpdateButtonLabel()
    {
        yield return new WaitForSeconds(0.1f);
        buttonNameLabel.text = currentButtonName;
    }

    /// <summary>
    /// Leaves the install preview: it puts the installed item back in place of the one being
    /// previewed, restores the button list to normal and moves the camera back out.
    /// </summary>
    void GoBackApply() //Return back all the Global Coordinates, change sprites and disable arrows.
    {
        rewardedVideoTuningParent.SetActive(true);
        installRotateButton.SetActive(false);
        iTween.RotateTo(cameraCenter, iTween.Hash("x", 5.0f, "time", 2, "easeType", "easeOutCubic"));

        cameraRotatePivot.GetComponent<CameraRotateAroundObject>().reset = true;
        cameraRotateButtonObject.SetActive(true);
        bodyPartsLeftArrow.isEnabled = true;
        bodyPartsLeftArrow.isEnabled = true;

        // Passing true resets every list button to scale 1 and enables it again, which undoes the
        // highlight applied when the selector opened.
        SetActiveButtons(true);

        // The preview is hidden before the remembered item is shown, so when both indices are
        // equal the installed part ends up visible.
        if (currentTuningType == "BodyParts" && !rimEditing)
        {
            currentShowingArray[currentArrayNumber].SetActive(false);
            currentShowingArray[currentArrayNumberToRemember].SetActive(true);
        }
        else if (rimEditing) {

            currentRimArrayNumber = currentArrayNumberToRemember;
            TheManager.GetCurrentCarValues(true);

            showingRimsFL[currentArrayNumber].SetActive(false);
            showingRimsFR[currentArrayNumber].SetActive(false);
            showingRimsRL[currentArrayNumber].SetActive(false);
            showingRimsRR[currentArrayNumber].SetActive(false);

            if (TheManager.currentRimType == "Stock") {
                showingRimsFL = stockRimFL;
                showingRimsFR = stockRimFR;
                showingRimsRL = stockRimRL;
                showingRimsRR = stockRimRR;
            }
            if (TheManager.currentRimType == "Street") {
                showingRimsFL = standardRimsFL;
                showingRimsFR = standardRimsFR;
                showingRimsRL = standardRimsRL;
                showingRimsRR = standardRimsRR;
            }
            if (TheManager.currentRimType == "Racing") {
                showingRimsFL = racingRimsFL;
                showingRimsFR = racingRimsFR;
                showingRimsRL = racingRimsRL;
                showingRimsRR = racingRimsRR;
            }
            if (TheManager.currentRimType == "Classic") {
                showingRimsFL = classicRimsFL;
                showingRimsFR = classicRimsFR;
                showingRimsRL = classicRimsRL;
                showingRimsRR = classicRimsRR;
            }
            if (TheManager.currentRimType == "Deep") {
                showingRimsFL = deepRimsFL;
                showingRimsFR = deepRimsFR;
                showingRimsRL = deepRimsRL;
                showingRimsRR = deepRimsRR;
            }
            if (TheManager.currentRimType == "Futuristic") {
                showingRimsFL = futuristicRimsFL;
                showingRimsFR = futuristicRimsFR;
                showingRimsRL = futuristicRimsRL;
                showingRimsRR = futuristicRimsRR;
            }
            showingRimsFL[currentArrayNumberToRemember].SetActive(true);
            showingRimsFR[currentArrayNumberToRemember].SetActive(true);
            showingRimsRL[currentArrayNumberToRemember].SetActive(true);
            showingRimsRR[currentArrayNumberToRemember].SetActive(true);

            // Reapplies the stored tire size, so any size tried during the preview does not stay
            // on the car.
            SetRimSize(TheManager.currentTireSizeID);

            rimSizeSetterParent.SetActive(false);

        }

        // Only when leaving a paint preview: the colour controls are hidden and the saved colours
        // are applied again through SetPartColors.
        if (currentTuningType == "Visual" && currentOperationType == "installing")
        {
            colorSetterParent.SetActive(false);
            metallicParent.SetActive(false);
            softnessSlider.SetActive(false);
            windowTintSlider.SetActive(false);

            TheManager.SetPartColors();
        }

        // Moves the wheels back to the installed track width. The offset is wheel 0's current
        // local x minus installedWheelWidthX; wheels 0 and 2 subtract it and wheels 1 and 3 add
        // it. Example: wheel 0 at 0.9, wheel 1 at -0.9 and an installed width of 0.8 give an
        // offset of 0.1, leaving the wheels at 0.8 and -0.8. Only x changes.
        if (currentPartsName == "WIDE BODIES")
        {

            Vector3 wheelTempVector = new Vector3((currentPartKeeper.wheelPositions[0].transform.localPosition.x - installedWheelWidthX), 0, 0);

            currentPartKeeper.wheelPositions[0].transform.localPosition -= wheelTempVector;
            currentPartKeeper.wheelPositions[1].transform.localPosition += wheelTempVector;
            currentPartKeeper.wheelPositions[2].transform.localPosition -= wheelTempVector;
            currentPartKeeper.wheelPositions[3].transform.localPosition += wheelTempVector;

        }


        PartButtonSprite(false);
        selectorDotsParent.SetActive(false);
        installButton.SetActive(false);
        installedSprite.SetActive(false);
        selectButton.SetActive(true);

        cameraRotateButtonObject.SetActive(true);
        DisableUpperArrows();

        upperBackground.alpha = 0.7f;

        // Moves the camera to local (0, 0.1, -5) over two seconds with an ease-out, slightly lower
        // than the view used by the Open methods.
        iTween.MoveTo(cameraObject, iTween.Hash("x", 0, "z", -5, "y", 0.1, "time", 2, "isLocal", true, "easeType", "easeOutCubic"));

        costParent.SetActive(false);

        if (currentTuningType == "Performance")
        {
            performanceInfoParent.SetActive(false);
            performanceSelectorParent.SetActive(false);

            performanceLockedInfoParent.SetActive(false);
            performanceUnlockedInfoParent.SetActive(false);
        }

        // A missing key reads as 0 from GetInt, so LEDs count as enabled only when the stored
        // value is exactly 1. Otherwise the LEDs are hidden and the shadow is shown; when enabled,
        // the LEDs stay and the shadow is hidden.
        if (carLedsEditing)
        {
            if (PlayerPrefs.GetInt(TheManager.currentCar + "CarLedEnabled") != 1)
            {
                carLedParent.SetActive(false);
                carShadowParent.SetActive(true);
            }
            else
            {
                carShadowParent.SetActive(false);
            }
        }

        // SelectorArrow disables the install button for locked performance packs, so it is enabled
        // again here before the next preview.
        installButton.GetComponent<UIButton>().isEnabled = true;
    }

    /// <summary>
    /// Returns from a sub-list to the list it was opened from. It reads previousShowingParent,
    /// previousShowingButtons and previousButtonNumber, so these must hold that earlier list, and
    /// it centers on the remembered button rather than the first.
    /// </summary>
    void GoBackAlt() //Keep Globals but return back UI - main buttons assigned
    {

        cameraRotateButtonObject.SetActive(true);
        iTween.RotateTo(cameraCenter, iTween.Hash("x", 5.0f, "time", 2, "easeType", "easeOutCubic"));

        cameraRotatePivot.GetComponent<CameraRotateAroundObject>().reset = true;

        currentShowingButtonsParent.SetActive(false);
        previousShowingParent.SetActive(true);

        currentShowingButtonsParent = previousShowingParent;
        currentShowingButtons = previousShowingButtons;
        currentBodyButtonNumber = previousButtonNumber;
        SetPartName();

        currentShowingButtonsParent.GetComponent<UICenterOnChild>().CenterOn(currentShowingButtons[currentBodyButtonNumber].transform);
        DisableUpperArrows();
        TheManager.AlphaTweener(allButtonsScrollObject);
    }

    /// <summary>
    /// The state checks run in sequence, not as else-if, and the state changes come after the
    /// actions. "installing" runs GoBackApply and then becomes "selectingAlt" or "selectingMain".
    /// "selectingAlt" runs GoBackAlt and becomes "selectingMain". "selectingMain" runs OpenMain and
    /// stays unchanged.
    /// </summary>
    public void GoBack()
    {
        if (currentOperationType == "installing")
        {
            GoBackApply();
        }

        if (currentOperationType == "selectingMain")
        {
            OpenMain();
        }

        if (currentOperationType == "selectingAlt")
        {
            // The panel is set to transparent before GoBackAlt passes the same scroll object to
            // AlphaTweener.
            allButtonsScrollObject.GetComponent<UIPanel>().alpha = 0.0f;
            GoBackAlt(); //TweenAlpha script on Scroll View Garage_Buttons_Body Parts ITSELF! due to childs.

        }

        // This check must stay above the "installing" block. Otherwise a state that had just
        // become "selectingAlt" would drop straight to "selectingMain" in the same call.
        if (currentOperationType == "selectingAlt")
        {
            currentOperationType = "selectingMain";
        }

        if (currentOperationType == "installing")
        {
            currentOperationType = "selectingAlt";

            // Plain body parts, performance packs and car LEDs return straight to the main list.
            // Rim editing and other visual items return to the sub-list.
            if (currentTuningType == "BodyParts" && !rimEditing)
            {
                currentOperationType = "selectingMain";
            }
            if (currentTuningType == "Performance")
            {
                currentOperationType = "selectingMain";
            }
            if (currentTuningType == "Visual")
            {
                if (carLedsEditing)
                {
                    currentOperationType = "selectingMain";
                }
            }

            // Both flags are cleared on every exit from installing. GoBackApply reads them before
            // this point, so they must still be set while it runs.
            rimEditing = false;
            carLedsEditing = false;
        }
    }
    /// <summary>
    /// Uses real time, so Time.timeScale does not stretch the 0.6-second lock. It ends by enabling
    /// the button whichever branch started it.
    /// </summary>
    IEnumerator KeepUnlockDisabled()
    {
        unlockButton.isEnabled = false;
        yield return new WaitForSecondsRealtime(0.6f);
        unlockButton.isEnabled = true;
    }
    /// <summary>
    /// Steps currentArrayNumber by currentDirection and refreshes the preview, price and install
    /// state for the current tuning type. There is no range check here; DisableSelectorArrow at the
    /// end switches off the arrow that would pass an end of the list.
    /// </summary>
    public void SelectorArrow()
    {
        currentArrayNumber = currentArrayNumber + currentDirection;

        if (currentTuningType == "BodyParts")
        {
            // Selector dots are dotDistance units apart.
            iTween.MoveTo(partSelectorDots, iTween.Hash("y", (currentArrayNumber * dotDistance), "time", 0.5, "isLocal", true));
            // A part's price is passed through TheManager.partPrice before display, while a rim's
            // price is shown as stored.
            if (!rimEditing)
            {
                UpdateShowingPart();
                costLabel.text = "" + TheManager.partPrice(currentShowingArray[currentArrayNumber].GetComponent<PartProperties>().price).ToString("n0");
            }
            else
            {
                UpdateShowingRim();
                costLabel.text = "" + currentShowingArray[currentArrayNumber].GetComponent<PartProperties>().price.ToString("n0");
            }


            // For rims, index equality counts as installed only when the set being browsed is the
            // installed rim type, because one index picks a different rim in each set. Example:
            // with Racing rim 2 installed, browsing Classic rim 2 still shows the install button.
            if (!rimEditing || TheManager.currentRimType == selectedRimType)
            {
                if (currentArrayNumber == currentArrayNumberToRemember)
                {
                    installButton.SetActive(false);
                    installedSprite.SetActive(true);
                    costParent.SetActive(false);
                }
                else
                {
                    installButton.SetActive(true);
                    installedSprite.SetActive(false);
                    costParent.SetActive(true);
                }
            }
            else
            {
                installButton.SetActive(true);
                installedSprite.SetActive(false);
                costParent.SetActive(true);
            }
            // Plays the body-part click at 60% volume, while the visual selector plays its clip at
            // full volume.
            clickAudioSource.PlayOneShot(bodyPartsSelectorClip, 0.6f);
        }

        // Follows the body-part selector steps but previews a texture; here the index alone
        // decides whether an item counts as installed.
        if (currentTuningType == "Visual")
        {
            iTween.MoveTo(partSelectorDots, iTween.Hash("y", (currentArrayNumber * dotDistance), "time", 0.5, "isLocal", true));
            UpdateShowingTexture();


            if (currentArrayNumber == currentArrayNumberToRemember)
            {
                installButton.SetActive(false);
                installedSprite.SetActive(true);
                costParent.SetActive(false);

            }
            else
            {
                installButton.SetActive(true);
                installedSprite.SetActive(false);
                costParent.SetActive(true);

            }

            clickAudioSource.PlayOneShot(visualSelectorClip);
        }

        // The selector rows are counted from the installed level, so the pack number is the row
        // plus selectedPerformanceLevel. Example: with level 2 installed, row 1 previews pack 3,
        // named "PRO PACKAGE".
        if (currentTuningType == "Performance")
        {
            adjustedPerformanceArrayNumber = currentArrayNumber + selectedPerformanceLevel;
            SetPerformancePackageNames(adjustedPerformanceArrayNumber, selectedStockLevel - selectedPerformanceLevel);
            // Moves the package boxes by row times packageDistance over 0.4 seconds.
            iTween.MoveTo(performanceSelectorBoxesParent, iTween.Hash("y", (currentArrayNumber * packageDistance), "time", 0.4, "isLocal", true, "easeType", "easeInOutCubic"));


            // A pack counts as available when its required level is at or below the current event
            // level, when the player's unlock key for this car, part and pack is 1, or when it is
            // row 0, the installed level.
            if ((TheManager.performancePackRequiredLevel(adjustedPerformanceArrayNumber) <= TheManager.currentEventLevel(TheManager.currentLeague(TheManager.currentCup()))) ||
                (PlayerPrefs.GetInt(TheManager.currentPlayerName + TheManager.currentCar + currentPartsName + adjustedPerformanceArrayNumber + "Unlocked") == 1) ||
                currentArrayNumber == 0)
            {
                performanceLockedInfoParent.SetActive(false);
                performanceUnlockedInfoParent.SetActive(true);

                installButton.GetComponent<UIButton>().isEnabled = true;
                costParent.SetActive(true);

                SetPerformanceDashboard();

            }
            else
            {
                // For a locked pack, the label shows leagues[pack * 2 - 1] and only icon pack - 2
                // is shown. Example: pack 3 reads leagues[5] and shows icon slot 1, which
                // OpenPerformance loaded from prefab 5, so the text and icon match.
                performanceRequiredLevelLabel.text = "" + TheManager.leagues[adjustedPerformanceArrayNumber * 2 - 1];
                performanceLockedInfoParent.SetActive(true);
                performanceUnlockedInfoParent.SetActive(false);

                installButton.GetComponent<UIButton>().isEnabled = false;
                costParent.SetActive(false);

                // The diamond cost label is filled from requiredDiamondToUnlockPerformance for the
                // pack being previewed.
                unlockPerformanceDiamondLabel.text = requiredDiamondToUnlockPerformance().ToString();

                unlockButton.isEnabled = true;

                for (i = 0; i < leagueIcons.Length; i++)
                {
                    leagueIcons[i].SetActive(false);
                }

                leagueIcons[adjustedPerformanceArrayNumber - 2].SetActive(true);
                performanceRequiredLevelLabel.color = TheManager.leagueLabelColors[TheManager.performancePackRequiredLevel(adjustedPerformanceArrayNumber)];

            }
            // Starts the unlock cooldown after the locked branch above has enabled the button, so
            // the coroutine keeps it disabled for 0.6 s before enabling it again.
            StartCoroutine(KeepUnlockDisabled());

            // Row 0 is the installed level, so it shows the installed sprite. Other rows show the
            // install button, but the cost appears only when the locked panel is hidden; a locked
            // pack keeps the button visible while it is disabled.
            if (currentArrayNumber == 0)
            {
                installButton.SetActive(false);
                installedSprite.SetActive(true);
                costParent.SetActive(false);
            }
            else
            {
                installButton.SetActive(true);
                installedSprite.SetActive(false);
                if (!performanceLockedInfoParent.activeInHierarchy)
                {
                    costParent.SetActive(true);
                }
            }

        }
        DisableSelectorArrow();

        // Once the selector has been used, the advisor arrow pointing at it is hidden.
        if (selectedAdvisorArrow.activeInHierarchy)
        {
            selectedAdvisorArrow.SetActive(false);
        }
    }


    /// <summary>
    /// Looks up the price from the part's price array at the previewed pack number. It then draws
    /// the base bars with the part's level set to the installed level and the new bars with it set
    /// to the previewed pack. The base bars must be drawn before the second switch. Afterwards
    /// TheManager holds the previewed level for that part. An unknown part name leaves currentPrice
    /// and the levels unchanged.
    /// </summary>
    void SetPerformanceDashboard()
    {
        switch (currentPartsName)
        {
            case "ENGINE":
                currentPrice = enginePrices[adjustedPerformanceArrayNumber];
                break;
            case "TRANSMISSION":
                currentPrice = transmissionPrices[adjustedPerformanceArrayNumber];
                break;
            case "GEARBOX":
                currentPrice = gearboxPrices[adjustedPerformanceArrayNumber];
                break;
            case "NITROUS OXIDE":
                currentPrice = nitroPrices[adjustedPerformanceArrayNumber];
                break;
            case "TURBOCHARGER":
                currentPrice = turbochargerPrices[adjustedPerformanceArrayNumber];
                break;
            case "SUPERCHARGER":
                currentPrice = superchargerPrices[adjustedPerformanceArrayNumber];
                break;
            case "STEERING SYSTEM":
                currentPrice = steeringSystemPrices[adjustedPerformanceArrayNumber];
                break;
            case "TIRES":
                currentPrice = tirePrices[adjustedPerformanceArrayNumber];
                break;
            case "SUSPENSIONS":
                currentPrice = suspensionPrices[adjustedPerformanceArrayNumber];
                break;
            case "BRAKES":
                currentPrice = brakePrices[adjustedPerformanceArrayNumber];
                break;
            case "ECU":
                currentPrice = ecuPrices[adjustedPerformanceArrayNumber];
                break;
        }

        // The price is shown with group separators and no decimals, for example 45000 shows as
        // 45,000.
        costLabel.text = "" + currentPrice.ToString("n0");

        switch (currentPartsName)
        {
            case "ENGINE":
                TheManager.currentEngineLevel = selectedPerformanceLevel;
                break;
            case "TRANSMISSION":
                TheManager.currentTransmissionLevel = selectedPerformanceLevel;
                break;
            case "GEARBOX":
                TheManager.currentGearLevel = selectedPerformanceLevel;
                break;
            case "NITROUS OXIDE":
                TheManager.currentNOSLevel = selectedPerformanceLevel;
                break;
            case "TURBOCHARGER":
                TheManager.currentTurboLevel = selectedPerformanceLevel;
                break;
            case "SUPERCHARGER":
                TheManager.currentSuperchargerLevel = selectedPerformanceLevel;
                break;
            case "STEERING SYSTEM":
                TheManager.currentSteeringLevel = selectedPerformanceLevel;
                break;
            case "TIRES":
                TheManager.currentTireLevel = selectedPerformanceLevel;
                break;
            case "SUSPENSIONS":
                TheManager.currentSuspensionLevel = selectedPerformanceLevel;
                break;
            case "BRAKES":
                TheManager.currentBrakeLevel = selectedPerformanceLevel;
                break;
            case "ECU":
                TheManager.currentECULevel = selectedPerformanceLevel;
                break;
        }

        SetPerformanceBars();
        switch (currentPartsName)
        {
            case "ENGINE":
                TheManager.currentEngineLevel = adjustedPerformanceArrayNumber;
                break;
            case "TRANSMISSION":
                TheManager.currentTransmissionLevel = adjustedPerformanceArrayNumber;
                break;
            case "GEARBOX":
                TheManager.currentGearLevel = adjustedPerformanceArrayNumber;
                break;
            case "NITROUS OXIDE":
                TheManager.currentNOSLevel = adjustedPerformanceArrayNumber;
                break;
            case "TURBOCHARGER":
                TheManager.currentTurboLevel = adjustedPerformanceArrayNumber;
                break;
            case "SUPERCHARGER":
                TheManager.currentSuperchargerLevel = adjustedPerformanceArrayNumber;
                break;
            case "STEERING SYSTEM":
                TheManager.currentSteeringLevel = adjustedPerformanceArrayNumber;
                break;
            case "TIRES":
                TheManager.currentTireLevel = adjustedPerformanceArrayNumber;
                break;
            case "SUSPENSIONS":
                TheManager.currentSuspensionLevel = adjustedPerformanceArrayNumber;
                break;
            case "BRAKES":
                TheManager.currentBrakeLevel = adjustedPerformanceArrayNumber;
                break;
            case "ECU":
                TheManager.currentECULevel = adjustedPerformanceArrayNumber;
                break;
        }

        SetDeltaPerformanceBars();
    }
    /// <summary>
    /// Recomputes the normalized stats and sets each base bar's x scale to its value, so 0.5 draws
    /// a half-width bar. The car type, driveline, fuel type and weight labels are filled here as
    /// well; the weight is followed by " T".
    /// </summary>
    void SetPerformanceBars()
    {
        TheManager.GetNormalizedPerformanceValues(true);
        accelerationBarPerformance.transform.localScale = new Vector3(TheManager.normalizedAcceleration, 1, 1);
        topspeedBarPerformance.transform.localScale = new Vector3(TheManager.normalizedTopSpeed, 1, 1);
        handlingBarPerformance.transform.localScale = new Vector3(TheManager.normalizedHandling, 1, 1);
        nitroBarPerformance.transform.localScale = new Vector3(TheManager.normalizedNitro, 1, 1);
        offroadBarPerformance.transform.localScale = new Vector3(TheManager.normalizedOffroad, 1, 1);

        carTypeLabelPerformance.text = TheManager.currentCarType;
        drivelineLabelPerformance.text = TheManager.currentDriveline;
        fuelTypeLabelPerformance.text = TheManager.currentFuelType;
        weightLabelPerformance.text = TheManager.currentWeight.ToString() + " T";
    }

    /// <summary>
    /// Same computation as SetPerformanceBars, but it fills the "New" bars. It is called after the
    /// part's level has been set to the previewed pack. It writes the same car labels a second
    /// time.
    /// </summary>
    void SetDeltaPerformanceBars()
    {
        TheManager.GetNormalizedPerformanceValues(true);
        accelerationBarPerformanceNew.transform.localScale = new Vector3(TheManager.normalizedAcceleration, 1, 1);
        topspeedBarPerformanceNew.transform.localScale = new Vector3(TheManager.normalizedTopSpeed, 1, 1);
        handlingBarPerformanceNew.transform.localScale = new Vector3(TheManager.normalizedHandling, 1, 1);
        nitroBarPerformanceNew.transform.localScale = new Vector3(TheManager.normalizedNitro, 1, 1);
        offroadBarPerformanceNew.transform.localScale = new Vector3(TheManager.normalizedOffroad, 1, 1);

        carTypeLabelPerformance.text = TheManager.currentCarType;
        drivelineLabelPerformance.text = TheManager.currentDriveline;
        fuelTypeLabelPerformance.text = TheManager.currentFuelType;
        weightLabelPerformance.text = TheManager.currentWeight.ToString() + " T";
    }

    /// <summary>
    /// The label is chosen only by packNumber, which runs from 0 to 5. Any other number leaves the
    /// previous label text unchanged.
    /// </summary>
    void SetPerformancePackageNames(int packNumber, int difference)
    {
        switch (packNumber)
        {
            case 0:
                performancePackNameLabel.text = "STOCK";
                break;
            case 1:
                performancePackNameLabel.text = "STREET PACKAGE";
                break;
            case 2:
                performancePackNameLabel.text = "RACING PACKAGE";
                break;
            case 3:
                performancePackNameLabel.text = "PRO PACKAGE";
                break;
            case 4:
                performancePackNameLabel.text = "EXTREME PACKAGE";
                break;
            case 5:
                performancePackNameLabel.text = "ULTIMATE PACKAGE";
                break;
        }
    }

    /// <summary>
    /// Returns the short pack name for 0 to 5 and "PACKAGE" for any other number.
    /// </summary>
    string PackageSelectorName(int packNumbert, int difference)
    {
        switch (packNumbert)
        {
            case 0:
                return "STOCK";
            case 1:
                return "STREET";
            case 2:
                return "RACING";
            case 3:
                return "PRO";
            case 4:
                return "EXTREME";
            case 5:
                return "ULTIMATE";
            default:
                return "PACKAGE";
        }
    }

    /// <summary>
    /// Both selector arrows are enabled first and then disabled at the ends of the list for the
    /// current type. Body parts use currentShowingArray and visual items use
    /// currentShowingTextures; the visual limits are applied only while the up arrow is active in
    /// the hierarchy.
    /// </summary>
    public void DisableSelectorArrow()
    {
        selectorUpArrow.isEnabled = true;
        selectorDownArrow.isEnabled = true;

        if (currentTuningType == "BodyParts")
        {
            if (currentArrayNumber == currentShowingArray.Length - 1)
            {
                selectorDownArrow.isEnabled = false;
            }

            if (currentArrayNumber == 0)
            {
                selectorUpArrow.isEnabled = false;
            }

        }

        if (currentTuningType == "Visual" && selectorUpArrow.gameObject.activeInHierarchy)
        {
            if (currentArrayNumber == currentShowingTextures.Length - 1)
            {
                selectorDownArrow.isEnabled = false;
            }

            if (currentArrayNumber == 0)
            {
                selectorUpArrow.isEnabled = false;
            }
        }
        // Performance uses its own package arrows, bounded by packageObjects. The generic selector
        // arrows are left enabled in this mode.
        if (currentTuningType == "Performance")
        {

            packageSelectorUpArrow.isEnabled = true;
            packageSelectorDownArrow.isEnabled = true;

            if (currentArrayNumber == packageObjects.Length - 1)
            {
                packageSelectorDownArrow.isEnabled = false;
            }

            if (currentArrayNumber == 0)
            {
                packageSelectorUpArrow.isEnabled = false;
            }
        }
    }
}
