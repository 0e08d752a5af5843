/*
 * Reconfigures the tuning screen for the part or menu entry named by the string passed in. It
 * first destroys the selector dots and performance packages left by the previous call. It then
 * runs whichever branch matches that name. Part branches build one dot per alternative and show
 * the installed part. Rim branches swap the four wheel arrays. Paint, tint, LED and metal branches
 * load saved finish values into tuningColorSetter and set a price. Performance branches spawn one
 * package per remaining level, and sub-menu entries only swap the visible button set. A shared
 * tail then lays out the screen from currentOperationType and advances that state by one step,
 * from selectingMain to selectingAlt or from selectingAlt to installing.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class TuningManager : MonoBehaviour
{
    #region Buttons
    
    #region MainButton
    /// <summary>
    /// Every branch is a separate if on partsName rather than an else-if chain, but since each
    /// compares against a different literal, at most one branch matches a given name. The tail at
    /// the end depends only on currentOperationType and the fields the branch left behind, so an
    /// unknown name skips every branch and still runs the tail with whatever state the call began
    /// in.
    /// </summary>
    public void SelectButton (string partsName)
    {
        // Runs before anything else, and every branch below reads TheManager's installed part IDs,
        // rim and vinyl types, performance levels or materials, so this call is kept first.
        TheManager.GetCurrentCarValues(true);
        // Stored before the branches run because the performance unlock check builds its
        // PlayerPrefs key from currentPartsName, for example player name + car + "ENGINE" + 3 +
        // "Unlocked".
        currentPartsName = partsName;
        // Any press hides the advisor arrow if it is currently shown in the hierarchy.
        if (selectAdvisorArrow.activeInHierarchy == true)
        {
            selectAdvisorArrow.SetActive(false);
        }
        // Fades the main button list to invisible when a Visual entry is picked from the top
        // level; a press on LEDS is excluded, so the list keeps its current alpha in that case.
        if (currentTuningType == "Visual" && currentOperationType == "selectingMain" && partsName != "LEDS")
        {
            allButtonsScrollObject.GetComponent<UIPanel>().alpha = 0;
        }
        // RIMS under BodyParts opens a sub-menu of rim types, and the main list is faded for it
        // whatever the current operation state is.
        if (currentTuningType == "BodyParts" && partsName == "RIMS")
        {
            allButtonsScrollObject.GetComponent<UIPanel>().alpha = 0;
        }

        // destroys selector dots if they exist
        if (selectorDots.Length != 0)
        {
            for (int i = 0; i < selectorDots.Length; i++)
            {
                Destroy(selectorDots[i]);
            }
        }
        // Same clean-up for the performance package objects spawned by an earlier call to a
        // performance branch.
        if (packageObjects.Length != 0)
        {
            for (int i = 0; i < packageObjects.Length; i++)
            {
                Destroy(packageObjects[i]);
            }
        }
        #region BodyParts
        #region RearBumpers
        // Part-swap pattern: one dot per alternative, and only the part whose partNo equals the
        // installed ID stays active, which also fixes the selected index. If no partNo matches,
        // currentArrayNumber and currentArrayNumberToRemember keep whatever values they held
        // before the call. If two parts share the installed partNo, both stay active and the later
        // index wins.
        if (partsName == "REAR BUMPERS")
        {
            // Each branch starts by framing the camera with TweenCamera, passing its own five
            // values.
            TweenCamera(20, -4.5f, 0, 0, 5);
            // The tail reads currentShowingArray for the cost label, so it has to point at this
            // part's array before the tail runs.
            currentShowingArray = backBumpers;
            // The new dot array has the same length as backBumpers because the loop fills both
            // with the same index i.
            selectorDots = new GameObject [backBumpers.Length];
            // Setting selectingAlt here makes the tail show the part selector and then advance the
            // state to installing.
            currentOperationType = "selectingAlt";
            for (int i = 0; i < backBumpers.Length; i++)
            {
                selectorDots[i] = Instantiate(selectorDot, partSelectorDots.transform);
                // Dots are stacked downward, with dot i at -i*dotDistance; for example, with
                // dotDistance 20, dot 3 sits at -60. The tail later moves the dot parent up by
                // currentArrayNumber*dotDistance, which puts the selected dot at the parent's
                // origin.
                selectorDots[i].transform.localPosition = new Vector3(0, i * -dotDistance, 0);
                // Local scale is forced to 1 on each axis so every dot has the same size whatever
                // the prefab holds.
                selectorDots[i].transform.localScale = new Vector3(1, 1, 1);
                // The installed bumper is shown and its index is written to both the live and the
                // remembered index; every other bumper is hidden.
                if (backBumpers[i].GetComponent<PartProperties>().partNo == TheManager.currentBackBumperID)
                {
                    backBumpers[i].SetActive(true);
                    currentArrayNumber = i;
                    currentArrayNumberToRemember = i;
                }
                else
                {
                    backBumpers[i].SetActive(false);
                }
            }
        }
        #endregion
        #region FrontBumpers
        // Same pattern as the rear bumpers, matched against currentFrontBumperID; only the camera
        // framing and the source array differ.
        if (partsName == "FRONT BUMPERS")
        {
            TweenCamera(-160, -4.5f, 0, 0, 5);
            currentShowingArray = frontBumpers;
            // One dot per front bumper, indexed in step with frontBumpers in the loop.
            selectorDots = new GameObject [frontBumpers.Length];
            currentOperationType = "selectingAlt";
            for (int i = 0; i < frontBumpers.Length; i++)
            {
                selectorDots[i] = Instantiate(selectorDot, partSelectorDots.transform);
                selectorDots[i].transform.localPosition = new Vector3(0, i * -dotDistance, 0);
                selectorDots[i].transform.localScale = new Vector3(1, 1, 1);
                // Only the front bumper matching the installed ID stays active and sets the
                // selected and remembered index.
                if (frontBumpers[i].GetComponent<PartProperties>().partNo == TheManager.currentFrontBumperID)
                {
                    frontBumpers[i].SetActive(true);
                    currentArrayNumber = i;
                    currentArrayNumberToRemember = i;
                }
                else
                {
                    frontBumpers[i].SetActive(false);
                }
            }
        }
        #endregion
        #region SideSkirts
        // Side skirts use the sidePanels array and are matched against currentSidePanelID.
        if (partsName == "SIDE SKIRTS")
        {
            TweenCamera(-110, -4.5f, 0.1f, 0, 5);
            currentShowingArray = sidePanels;
            selectorDots = new GameObject [sidePanels.Length];
            currentOperationType = "selectingAlt";
            for (int i = 0; i < sidePanels.Length; i++)
            {
                selectorDots[i] = Instantiate(selectorDot, partSelectorDots.transform);
                selectorDots[i].transform.localPosition = new Vector3(0, i * -dotDistance, 0);
                selectorDots[i].transform.localScale = new Vector3(1, 1, 1);
                // Only the side panel matching the installed ID stays active; the rest are hidden.
                if (sidePanels[i].GetComponent<PartProperties>().partNo == TheManager.currentSidePanelID)
                {
                    sidePanels[i].SetActive(true);
                    currentArrayNumber = i;
                    currentArrayNumberToRemember = i;
                }
                else
                {
                    sidePanels[i].SetActive(false);
                }
            }
        }
        #endregion
        #region WideBodies
        // Wide bodies follow the same pattern, with one extra step before the loop.
        if (partsName == "WIDE BODIES")
        {
            TweenCamera(-140, -4.5f, 0.2f, 0, 5);
            currentShowingArray = wideBodies;
            selectorDots = new GameObject [wideBodies.Length];
            currentOperationType = "selectingAlt";
            // Captures the local x of the first wheel position before any wide body is toggled, so
            // the value reflects the wheel placement installed when the selector opened.
            installedWheelWidthX = currentPartKeeper.wheelPositions[0].transform.localPosition.x;
            for (int i = 0; i < wideBodies.Length; i++)
            {
                selectorDots[i] = Instantiate(selectorDot, partSelectorDots.transform);
                selectorDots[i].transform.localPosition = new Vector3(0, i * -dotDistance, 0);
                selectorDots[i].transform.localScale = new Vector3(1, 1, 1);
                // The wide body matching currentWideBodyID stays active and becomes the selected
                // and remembered index.
                if (wideBodies[i].GetComponent<PartProperties>().partNo == TheManager.currentWideBodyID)
                {
                    wideBodies[i].SetActive(true);
                    currentArrayNumber = i;
                    currentArrayNumberToRemember = i;
                }
                else
                {
                    wideBodies[i].SetActive(false);
                }
            }
        }
        #endregion
        #region Hoods
        // Hoods follow the part-swap pattern against currentHoodID.
        if (partsName == "HOODS")
        {
            TweenCamera(-165, -4, 0.5f, 0, 5);
            currentShowingArray = hoods;
            selectorDots = new GameObject [hoods.Length];
            currentOperationType = "selectingAlt";
            for (int i = 0; i < hoods.Length; i++)
            {
                selectorDots[i] = Instantiate(selectorDot, partSelectorDots.transform);
                selectorDots[i].transform.localPosition = new Vector3(0, i * -dotDistance, 0);
                selectorDots[i].transform.localScale = new Vector3(1, 1, 1);
                // Only the matching hood stays active; with no match every hood is hidden.
                if (hoods[i].GetComponent<PartProperties>().partNo == TheManager.currentHoodID)
                {
                    hoods[i].SetActive(true);
                    currentArrayNumber = i;
                    currentArrayNumberToRemember = i;
                }
                else
                {
                    hoods[i].SetActive(false);
                }
            }
        }
        #endregion
        #region RoofScoops
        // Roof scoops follow the part-swap pattern against currentRoofScoopID.
        if (partsName == "ROOF SCOOPS")
        {
            TweenCamera(-160, -2, 1.1f, -0.2f, 5);
            currentShowingArray = roofScoops;
            selectorDots = new GameObject [roofScoops.Length];
            currentOperationType = "selectingAlt";
            for (int i = 0; i < roofScoops.Length; i++)
            {
                selectorDots[i] = Instantiate(selectorDot, partSelectorDots.transform);
                selectorDots[i].transform.localPosition = new Vector3(0, i * -dotDistance, 0);
                selectorDots[i].transform.localScale = new Vector3(1, 1, 1);
                // Only the matching roof scoop stays active and sets the indices.
                if (roofScoops[i].GetComponent<PartProperties>().partNo == TheManager.currentRoofScoopID)
                {
                    roofScoops[i].SetActive(true);
                    currentArrayNumber = i;
                    currentArrayNumberToRemember = i;
                }
                else
                {
                    roofScoops[i].SetActive(false);
                }
            }
        }
        #endregion
        #region Spoilers
        // Spoilers follow the part-swap pattern against currentSpoilerID.
        if (partsName == "SPOILERS")
        {
            TweenCamera(20, -4.5f, 0.75f, 0.2f, 5);
            currentShowingArray = spoilers;
            selectorDots = new GameObject [spoilers.Length];
            currentOperationType = "selectingAlt";
            for (int i = 0; i < spoilers.Length; i++)
            {
                selectorDots[i] = Instantiate(selectorDot, partSelectorDots.transform);
                selectorDots[i].transform.localPosition = new Vector3(0, i * -dotDistance, 0);
                selectorDots[i].transform.localScale = new Vector3(1, 1, 1);
                // Only the matching spoiler stays active and sets the indices.
                if (spoilers[i].GetComponent<PartProperties>().partNo == TheManager.currentSpoilerID)
                {
                    spoilers[i].SetActive(true);
                    currentArrayNumber = i;
                    currentArrayNumberToRemember = i;
                }
                else
                {
                    spoilers[i].SetActive(false);
                }
            }
        }
        #endregion
        #region Rims
        // Opens the rim-type sub-menu by hiding the current button parent and showing the rim
        // buttons. No operation type is set, so the tail acts on whatever state the call began in.
        if (partsName == "RIMS")
        {
            TweenCamera(-130, -4.5f, 0.2f, 0, 5);
            currentShowingButtonsParent.SetActive(false);
            rimButtonsParent.SetActive(true);
            // The previous* fields are written before the current* fields are overwritten; in the
            // other order they would capture the rim set itself.
            previousShowingParent = currentShowingButtonsParent;
            previousShowingButtons = currentShowingButtons;
            currentShowingButtonsParent = rimButtonsParent;
            currentShowingButtons = rimButtons;
        }
        // Rim-type pattern: hide the four wheels now shown, swap the showingRims arrays to this
        // type, look for the installed rim, and show four wheels at the chosen index. A match
        // needs both the same partNo and the same rim type, so opening a type other than the
        // installed one previews entry 0.
        if (partsName == "STREET RIMS")
        {
            TweenCamera(-50, -3.7f, -0.13f, 0, 5);
            // rimEditing true makes the tail choose between the installed marker and the install
            // button by comparing rim types, instead of always showing the marker.
            rimEditing = true;
            rimSizeSetterParent.SetActive(true);
            // The rim size level comes from the installed tire size ID and is set before the size
            // buttons and slider are refreshed.
            currentRimSizeLevel = getRimSizeLevel(TheManager.currentTireSizeID);
            SetActiveRimSizeButtons();
            SetRimSizeSlider();

            // Hides the four wheels currently shown, using the old showingRims arrays and
            // currentRimArrayNumber. This has to happen before the arrays are swapped; otherwise
            // the old wheels would stay visible next to the new ones.
            showingRimsFL[currentRimArrayNumber].SetActive(false);
            showingRimsFR[currentRimArrayNumber].SetActive(false);
            showingRimsRL[currentRimArrayNumber].SetActive(false);
            showingRimsRR[currentRimArrayNumber].SetActive(false);

            // From here on, showingRims* refer to the street set, so any later wheel switching
            // acts on it.
            showingRimsFL = standardRimsFL;
            showingRimsFR = standardRimsFR;
            showingRimsRL = standardRimsRL;
            showingRimsRR = standardRimsRR;                    

            // One dot per street rim, indexed in step with standardRims.
            selectorDots = new GameObject [standardRims.Length];
            
            // selectedRimType is set before the loop because the match condition compares it with
            // TheManager.currentRimType.
            selectedRimType = "Street";
            currentShowingArray = standardRims;    

            // The wheel size is applied from the installed tire size ID before any new wheel is
            // made visible.
            SetRimSize(TheManager.currentTireSizeID);
            for (int i = 0; i < standardRims.Length; i++)
            {   
                selectorDots[i] = Instantiate(selectorDot, partSelectorDots.transform);
                selectorDots[i].transform.localPosition = new Vector3(0, i * -dotDistance, 0);
                selectorDots[i].transform.localScale = new Vector3(1, 1, 1);
                // A rim counts as installed only if both its partNo and its type match; on a
                // match, the live index, the rim index and the remembered index all take i.
                if (standardRims[i].GetComponent<PartProperties>().partNo == TheManager.currentRimID && selectedRimType == TheManager.currentRimType)
                {
                    currentArrayNumber = i;
                    currentRimArrayNumber = i;
                    currentArrayNumberToRemember = currentRimArrayNumber;
                }
            }
            // Example: Racing is installed and STREET RIMS is opened. Nothing matches in the loop,
            // so standardRims[0] is activated and currentArrayNumber becomes 0. The remembered
            // index takes currentRimArrayNumber, which is still the index of the wheels just
            // hidden.
            if (selectedRimType != TheManager.currentRimType)
            {
                standardRims[0].SetActive(true);
                currentArrayNumber = 0;
                currentArrayNumberToRemember = currentRimArrayNumber;
            }

            // Shows the four wheels at the chosen index in the new set: the installed rim when the
            // types match, otherwise entry 0.
            showingRimsFL[currentArrayNumber].SetActive(true);
            showingRimsFR[currentArrayNumber].SetActive(true);
            showingRimsRL[currentArrayNumber].SetActive(true);
            showingRimsRR[currentArrayNumber].SetActive(true);
        }
        // Same steps as STREET RIMS with the racing arrays and type "Racing"; here the size slider
        // is set before the size buttons.
        if (partsName == "RACING RIMS")
        {
            TweenCamera(-50, -3.7f, -0.13f, 0, 5);
            rimEditing = true;
            rimSizeSetterParent.SetActive(true);
            currentRimSizeLevel = getRimSizeLevel(TheManager.currentTireSizeID);
            SetRimSizeSlider();
            SetActiveRimSizeButtons();
            // Hides the wheels at currentRimArrayNumber in whichever set was shown before this
            // press.
            showingRimsFL[currentRimArrayNumber].SetActive(false);
            showingRimsFR[currentRimArrayNumber].SetActive(false);
            showingRimsRL[currentRimArrayNumber].SetActive(false);
            showingRimsRR[currentRimArrayNumber].SetActive(false);

            // The showingRims* arrays now point at the racing set for the rest of this call and
            // for later wheel switching.
            showingRimsFL = racingRimsFL;
            showingRimsFR = racingRimsFR;
            showingRimsRL = racingRimsRL;
            showingRimsRR = racingRimsRR;

            selectorDots = new GameObject [racingRims.Length];

            selectedRimType = "Racing";
            currentShowingArray = racingRims;

            SetRimSize(TheManager.currentTireSizeID);
            for (int i = 0; i < racingRims.Length; i++)
            {   
                selectorDots[i] = Instantiate(selectorDot, partSelectorDots.transform);
                selectorDots[i].transform.localPosition = new Vector3(0, i * -dotDistance, 0);
                selectorDots[i].transform.localScale = new Vector3(1, 1, 1);
                // A match requires both the same partNo and an installed rim type of "Racing".
                if (racingRims[i].GetComponent<PartProperties>().partNo == TheManager.currentRimID && selectedRimType == TheManager.currentRimType)
                {
                    currentArrayNumber = i;
                    currentRimArrayNumber = i;
                    currentArrayNumberToRemember = currentRimArrayNumber;
                }
            }
            // With another rim type installed, racingRims[0] is activated and previewed.
            if (selectedRimType != TheManager.currentRimType)
            {
                racingRims[0].SetActive(true);
                currentArrayNumber = 0;
                currentArrayNumberToRemember = currentRimArrayNumber;
            }

            showingRimsFL[currentArrayNumber].SetActive(true);
            showingRimsFR[currentArrayNumber].SetActive(true);
            showingRimsRL[currentArrayNumber].SetActive(true);
            showingRimsRR[currentArrayNumber].SetActive(true);
        }
        // Same steps with the classic arrays and type "Classic"; here the size setter parent is
        // activated after the slider is set.
        if (partsName == "CLASSIC RIMS")
        {
            TweenCamera(-50, -3.7f, -0.13f, 0, 5);
            rimEditing = true;
            currentRimSizeLevel = getRimSizeLevel(TheManager.currentTireSizeID);
            SetRimSizeSlider();
            rimSizeSetterParent.SetActive(true);
            SetActiveRimSizeButtons();
            // The old wheels are hidden before the showingRims* arrays are replaced by the classic
            // set.
            showingRimsFL[currentRimArrayNumber].SetActive(false);
            showingRimsFR[currentRimArrayNumber].SetActive(false);
            showingRimsRL[currentRimArrayNumber].SetActive(false);
            showingRimsRR[currentRimArrayNumber].SetActive(false);
            
            showingRimsFL = classicRimsFL;
            showingRimsFR = classicRimsFR;
            showingRimsRL = classicRimsRL;
            showingRimsRR = classicRimsRR;

            selectorDots = new GameObject [classicRims.Length];

            selectedRimType = "Classic";
            currentShowingArray = classicRims;

            SetRimSize(TheManager.currentTireSizeID);
            for (int i = 0; i < classicRims.Length; i++)
            {   
                selectorDots[i] = Instantiate(selectorDot, partSelectorDots.transform);
                selectorDots[i].transform.localPosition = new Vector3(0, i * -dotDistance, 0);
                selectorDots[i].transform.localScale = new Vector3(1, 1, 1);
                // A match requires both the same partNo and an installed rim type of "Classic".
                if (classicRims[i].GetComponent<PartProperties>().partNo == TheManager.currentRimID && selectedRimType == TheManager.currentRimType)
                {
                    currentArrayNumber = i;
                    currentRimArrayNumber = i;
                    currentArrayNumberToRemember = currentRimArrayNumber;
                }
            }
            // With another rim type installed, classicRims[0] is activated and index 0 is
            // previewed.
            if (selectedRimType != TheManager.currentRimType)
            {
                classicRims[0].SetActive(true);
                currentArrayNumber = 0;
                currentArrayNumberToRemember = currentRimArrayNumber;
            }

            showingRimsFL[currentArrayNumber].SetActive(true);
            showingRimsFR[currentArrayNumber].SetActive(true);
            showingRimsRL[currentArrayNumber].SetActive(true);
            showingRimsRR[currentArrayNumber].SetActive(true);
        }
        // Same steps with the deep-dish arrays and type "Deep".
        if (partsName == "DEEP DISH RIMS")
        {
            TweenCamera(-50, -3.7f, -0.13f, 0, 5);
            rimEditing = true;
            rimSizeSetterParent.SetActive(true);
            currentRimSizeLevel = getRimSizeLevel(TheManager.currentTireSizeID);
            SetRimSizeSlider();
            SetActiveRimSizeButtons();
            // The old wheels are hidden before the showingRims* arrays are replaced by the
            // deep-dish set.
            showingRimsFL[currentRimArrayNumber].SetActive(false);
            showingRimsFR[currentRimArrayNumber].SetActive(false);
            showingRimsRL[currentRimArrayNumber].SetActive(false);
            showingRimsRR[currentRimArrayNumber].SetActive(false);
            showingRimsFL = deepRimsFL;
            showingRimsFR = deepRimsFR;
            showingRimsRL = deepRimsRL;
            showingRimsRR = deepRimsRR;

            selectorDots = new GameObject [deepRims.Length];

            selectedRimType = "Deep";
            currentShowingArray = deepRims;

            SetRimSize(TheManager.currentTireSizeID);
            for (int i = 0; i < deepRims.Length; i++)
            {   
                selectorDots[i] = Instantiate(selectorDot, partSelectorDots.transform);
                selectorDots[i].transform.localPosition = new Vector3(0, i * -dotDistance, 0);
                selectorDots[i].transform.localScale = new Vector3(1, 1, 1);
                // A match requires both the same partNo and an installed rim type of "Deep".
                if (deepRims[i].GetComponent<PartProperties>().partNo == TheManager.currentRimID && selectedRimType == TheManager.currentRimType)
                {
                    currentArrayNumber = i;
                    currentRimArrayNumber = i;
                    currentArrayNumberToRemember = currentRimArrayNumber;
                }
            }
            // With another rim type installed, the preview index falls back to 0.
            if (selectedRimType != TheManager.currentRimType)
            {
                currentArrayNumber = 0;
                currentArrayNumberToRemember = currentRimArrayNumber;
            }

            // Shows the four deep-dish wheels at the chosen index.
            showingRimsFL[currentArrayNumber].SetActive(true);
            showingRimsFR[currentArrayNumber].SetActive(true);
            showingRimsRL[currentArrayNumber].SetActive(true);
            showingRimsRR[currentArrayNumber].SetActive(true);
        }
        // Same steps with the futuristic arrays and type "Futuristic".
        if (partsName == "FUTURISTIC RIMS")
        {
            TweenCamera(-50, -3.5f, -0.13f, 0, 5);
            rimEditing = true;
            rimSizeSetterParent.SetActive(true);
            currentRimSizeLevel = getRimSizeLevel(TheManager.currentTireSizeID);
            SetRimSizeSlider();
            SetActiveRimSizeButtons();
            // The old wheels are hidden before the showingRims* arrays are replaced by the
            // futuristic set.
            showingRimsFL[currentRimArrayNumber].SetActive(false);
            showingRimsFR[currentRimArrayNumber].SetActive(false);
            showingRimsRL[currentRimArrayNumber].SetActive(false);
            showingRimsRR[currentRimArrayNumber].SetActive(false);
            showingRimsFL = futuristicRimsFL;
            showingRimsFR = futuristicRimsFR;
            showingRimsRL = futuristicRimsRL;
            showingRimsRR = futuristicRimsRR;

            selectorDots = new GameObject [futuristicRims.Length];

            selectedRimType = "Futuristic";
            currentShowingArray = futuristicRims;

            SetRimSize(TheManager.currentTireSizeID);
            for (int i = 0; i < futuristicRims.Length; i++)
            {   
                selectorDots[i] = Instantiate(selectorDot, partSelectorDots.transform);
                selectorDots[i].transform.localPosition = new Vector3(0, i * -dotDistance, 0);
                selectorDots[i].transform.localScale = new Vector3(1, 1, 1);
                // A match requires both the same partNo and an installed rim type of "Futuristic".
                if (futuristicRims[i].GetComponent<PartProperties>().partNo == TheManager.currentRimID && selectedRimType == TheManager.currentRimType)
                {
                    currentArrayNumber = i;
                    currentRimArrayNumber = i;
                    currentArrayNumberToRemember = currentRimArrayNumber;
                }
            }
            // With another rim type installed, futuristicRims[0] is activated and previewed.
            if (selectedRimType != TheManager.currentRimType)
            {
                futuristicRims[0].SetActive(true);
                currentArrayNumber = 0;
                currentArrayNumberToRemember = currentRimArrayNumber;
            }

            // Shows the four futuristic wheels at the chosen index.
            showingRimsFL[currentArrayNumber].SetActive(true);
            showingRimsFR[currentArrayNumber].SetActive(true);
            showingRimsRL[currentArrayNumber].SetActive(true);
            showingRimsRR[currentArrayNumber].SetActive(true);
        }
        #endregion
        #endregion

        #region Visual
        #region BaseColor
        // Opens the paint sub-menu and keeps the replaced parent and buttons in the previous*
        // fields; like the other sub-menu entries, it sets no operation type.
        if (partsName == "BASE PAINT")
        {
            TweenCamera(-140, -4.5f, 0.2f, 0, 5);
            currentShowingButtonsParent.SetActive(false);
            bodyPaintingButtonsParent.SetActive(true);
            previousShowingParent = currentShowingButtonsParent;
            previousShowingButtons = currentShowingButtons;
            currentShowingButtonsParent = bodyPaintingButtonsParent;
            currentShowingButtons = bodyPaintingButtons;
        }
        // Paint pattern: set paintingType and the start colour, load the saved softness for this
        // part into both the slider and tuningColorSetter, zero metallic, show the colour setter
        // and slider, refresh the thumbs and label, then set currentPrice. None of the paint
        // branches set an operation type, so the tail depends on the state left by the earlier
        // menu press.
        if (partsName == "FULL-BODY PAINT")
        {
            TweenCamera(-140, -4.5f, 0.2f, 1.1f, 5);
            tuningColorSetter.paintingType = "fullBody";
            // Full-body paint needs no target material; its start colour is read from the
            // wide-body material.
            tuningColorSetter.colorToSet = TheManager.wideBodyMat.color;
            // The slider shows saved softness rescaled as (softness - 0.75) * 4, so softness 0.75
            // gives 0, 0.875 gives 0.5 and 1.0 gives 1.
            softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentWideBodySoftness") - 0.75f) * 4f;
            // The same saved softness goes into tuningColorSetter unscaled; only the slider holds
            // the rescaled value.
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentWideBodySoftness");
            // Ordinary paint always starts with metallic at 0, whatever metallic value is saved
            // for the part.
            tuningColorSetter.metallic = 0;
            
            colorSetterParent.SetActive(true);
            softnessSlider.SetActive(true);
            // Called only after this branch has assigned paintingType, colour, softness and
            // metallic, so all of them are in place when it runs.
            tuningColorSetter.SetThumpPositions();
            softnessPercentage.UpdateLabel();
            // paintPrice gets a base value per part: 1000 for full body, 300 for rims, 50 for
            // calipers, 150 for wide body and 100 for most others. The result appears in the
            // tail's Visual block formatted with "n0".
            currentPrice = TheManager.paintPrice(1000);
        }
        // singlePart painting targets the one material in materialToSet, and colorToSet starts
        // from that material's current colour.
        if (partsName == "RIM PAINT")
        {
            TweenCamera(-120, -4.5f, 0.2f, 0.8f, 5);
            tuningColorSetter.paintingType = "singlePart";
            tuningColorSetter.materialToSet = TheManager.rimMat;
            tuningColorSetter.colorToSet = TheManager.rimMat.color;
            // Rim softness is read from the car-specific "CurrentRimSoftness" key and rescaled for
            // the slider.
            softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentRimSoftness") - 0.75f) * 4f;
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentRimSoftness");
            tuningColorSetter.metallic = 0;
            
            colorSetterParent.SetActive(true);
            softnessSlider.SetActive(true);
            tuningColorSetter.SetThumpPositions();
            softnessPercentage.UpdateLabel();
            currentPrice = TheManager.paintPrice(300);
        }
        // Caliper paint targets caliperMat with the "CurrentCaliperSoftness" key and the lowest
        // base price in this group.
        if (partsName == "CALIPER PAINT")
        {
            TweenCamera(-100, -4.5f, 0.2f, 0.8f, 5);
            tuningColorSetter.paintingType = "singlePart";
            tuningColorSetter.materialToSet = TheManager.caliperMat;
            tuningColorSetter.colorToSet = TheManager.caliperMat.color;
            softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentCaliperSoftness") - 0.75f) * 4f;
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentCaliperSoftness");
            tuningColorSetter.metallic = 0;
            
            colorSetterParent.SetActive(true);
            softnessSlider.SetActive(true);
            tuningColorSetter.SetThumpPositions();
            softnessPercentage.UpdateLabel();
            currentPrice = TheManager.paintPrice(50);
        }
        // Spoiler paint targets spoilerMat with the "CurrentSpoilerSoftness" key.
        if (partsName == "SPOILER PAINT")
        {
            TweenCamera(-20, -4.5f, 0.5f, 0, 5);
            tuningColorSetter.paintingType = "singlePart";
            tuningColorSetter.materialToSet = TheManager.spoilerMat;
            tuningColorSetter.colorToSet = TheManager.spoilerMat.color;
            softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentSpoilerSoftness") - 0.75f) * 4f;
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentSpoilerSoftness");
            tuningColorSetter.metallic = 0;
            
            colorSetterParent.SetActive(true);
            softnessSlider.SetActive(true);
            tuningColorSetter.SetThumpPositions();
            softnessPercentage.UpdateLabel();
            currentPrice = TheManager.paintPrice(100);
        }
        // Roof scoop paint targets roofScoopMat with the "CurrentRoofScoopSoftness" key.
        if (partsName == "ROOF SCOOP PAINT")
        {
            TweenCamera(-140, -2.3f, 0.9f, 0, 5);
            tuningColorSetter.paintingType = "singlePart";
            tuningColorSetter.materialToSet = TheManager.roofScoopMat;
            tuningColorSetter.colorToSet = TheManager.roofScoopMat.color;
            softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentRoofScoopSoftness") - 0.75f) * 4f;
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentRoofScoopSoftness");
            tuningColorSetter.metallic = 0;
            
            colorSetterParent.SetActive(true);
            softnessSlider.SetActive(true);
            tuningColorSetter.SetThumpPositions();
            softnessPercentage.UpdateLabel();
            currentPrice = TheManager.paintPrice(100);
        }
        // Hood paint targets hoodMat with the "CurrentHoodSoftness" key; its camera framing
        // matches HOOD INLET PAINT.
        if (partsName == "HOOD PAINT")
        {
            TweenCamera(-165, -4, 0.45f, 0.5f, 5);
            tuningColorSetter.paintingType = "singlePart";
            tuningColorSetter.materialToSet = TheManager.hoodMat;
            tuningColorSetter.colorToSet = TheManager.hoodMat.color;
            softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentHoodSoftness") - 0.75f) * 4f;
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentHoodSoftness");
            tuningColorSetter.metallic = 0;
            
            colorSetterParent.SetActive(true);
            softnessSlider.SetActive(true);
            tuningColorSetter.SetThumpPositions();
            softnessPercentage.UpdateLabel();
            currentPrice = TheManager.paintPrice(100);
        }
        // Roof paint targets roofMat with the "CurrentRoofSoftness" key.
        if (partsName == "ROOF PAINT")
        {
            TweenCamera(-140, -2.5f, 1, 0, 5);
            tuningColorSetter.paintingType = "singlePart";
            tuningColorSetter.materialToSet = TheManager.roofMat;
            tuningColorSetter.colorToSet = TheManager.roofMat.color;
            softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentRoofSoftness") - 0.75f) * 4f;
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentRoofSoftness");
            tuningColorSetter.metallic = 0;
            
            colorSetterParent.SetActive(true);
            softnessSlider.SetActive(true);
            tuningColorSetter.SetThumpPositions();
            softnessPercentage.UpdateLabel();
            currentPrice = TheManager.paintPrice(100);
        }
        // Trunk lid paint targets TheManager.bagMat while reading the "CurrentTrunkLidSoftness"
        // key.
        if (partsName == "TRUNK LID PAINT")
        {
            TweenCamera(-20, -4.5f, 0.4f, 0, 5);
            tuningColorSetter.paintingType = "singlePart";
            tuningColorSetter.materialToSet = TheManager.bagMat;
            tuningColorSetter.colorToSet = TheManager.bagMat.color;
            softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentTrunkLidSoftness") - 0.75f) * 4f;
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentTrunkLidSoftness");
            tuningColorSetter.metallic = 0;
            
            colorSetterParent.SetActive(true);
            softnessSlider.SetActive(true);
            tuningColorSetter.SetThumpPositions();
            softnessPercentage.UpdateLabel();
            currentPrice = TheManager.paintPrice(100);
        }
        // Wide body paint targets wideBodyMat as a single part, unlike FULL-BODY PAINT, which
        // reads the same softness key but uses the fullBody painting type.
        if (partsName == "WIDE BODY PAINT")
        {
            TweenCamera(-140, -4.5f, 0.2f, 1.1f, 5);
            tuningColorSetter.paintingType = "singlePart";
            tuningColorSetter.materialToSet = TheManager.wideBodyMat;
            tuningColorSetter.colorToSet = TheManager.wideBodyMat.color;
            softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentWideBodySoftness") - 0.75f) * 4f;
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentWideBodySoftness");
            tuningColorSetter.metallic = 0;
            
            colorSetterParent.SetActive(true);
            softnessSlider.SetActive(true);
            tuningColorSetter.SetThumpPositions();
            softnessPercentage.UpdateLabel();
            currentPrice = TheManager.paintPrice(150);
        }
        // Rear bumper paint targets backBumperMat with the "CurrentRearBumperSoftness" key.
        if (partsName == "REAR BUMPER PAINT")
        {
            TweenCamera(-20, -4.5f, 0.1f, 0, 5);
            tuningColorSetter.paintingType = "singlePart";
            tuningColorSetter.materialToSet = TheManager.backBumperMat;
            tuningColorSetter.colorToSet = TheManager.backBumperMat.color;
            softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentRearBumperSoftness") - 0.75f) * 4f;
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentRearBumperSoftness");
            tuningColorSetter.metallic = 0;
            
            colorSetterParent.SetActive(true);
            softnessSlider.SetActive(true);
            tuningColorSetter.SetThumpPositions();
            softnessPercentage.UpdateLabel();
            currentPrice = TheManager.paintPrice(100);
        }
        // Front bumper paint targets frontBumperMat with the "CurrentFrontBumperSoftness" key.
        if (partsName == "FRONT BUMPER PAINT")
        {
            TweenCamera(-160, -4.5f, 0, 1, 5);
            tuningColorSetter.paintingType = "singlePart";
            tuningColorSetter.materialToSet = TheManager.frontBumperMat;
            tuningColorSetter.colorToSet = TheManager.frontBumperMat.color;
            softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentFrontBumperSoftness") - 0.75f) * 4f;
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentFrontBumperSoftness");
            tuningColorSetter.metallic = 0;
            
            colorSetterParent.SetActive(true);
            softnessSlider.SetActive(true);
            tuningColorSetter.SetThumpPositions();
            softnessPercentage.UpdateLabel();
            currentPrice = TheManager.paintPrice(100);
        }
        // Door paint targets doorMat with the "CurrentDoorsSoftness" key.
        if (partsName == "DOORS PAINT")
        {
            TweenCamera(-120, -4.5f, 0.2f, 0, 5);
            tuningColorSetter.paintingType = "singlePart";
            tuningColorSetter.materialToSet = TheManager.doorMat;
            tuningColorSetter.colorToSet = TheManager.doorMat.color;
            softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentDoorsSoftness") - 0.75f) * 4f;
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentDoorsSoftness");
            tuningColorSetter.metallic = 0;
            
            colorSetterParent.SetActive(true);
            softnessSlider.SetActive(true);
            tuningColorSetter.SetThumpPositions();
            softnessPercentage.UpdateLabel();
            currentPrice = TheManager.paintPrice(100);
        }
        // Side skirt paint targets sidePanelMat with the "CurrentSideSkirtsSoftness" key.
        if (partsName == "SIDE SKIRTS PAINT")
        {
            TweenCamera(-110, -4.5f, 0.1f, 0, 5);
            tuningColorSetter.paintingType = "singlePart";
            tuningColorSetter.materialToSet = TheManager.sidePanelMat;
            tuningColorSetter.colorToSet = TheManager.sidePanelMat.color;
            softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentSideSkirtsSoftness") - 0.75f) * 4f;
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentSideSkirtsSoftness");
            tuningColorSetter.metallic = 0;
            
            colorSetterParent.SetActive(true);
            softnessSlider.SetActive(true);
            tuningColorSetter.SetThumpPositions();
            softnessPercentage.UpdateLabel();
            currentPrice = TheManager.paintPrice(100);
        }
        // Hood inlet paint targets hoodInletMat with the "CurrentHoodInletSoftness" key.
        if (partsName == "HOOD INLET PAINT")
        {
            TweenCamera(-165, -4, 0.45f, 0.5f, 5);
            tuningColorSetter.paintingType = "singlePart";
            tuningColorSetter.materialToSet = TheManager.hoodInletMat;
            tuningColorSetter.colorToSet = TheManager.hoodInletMat.color;
            softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentHoodInletSoftness") - 0.75f) * 4f;
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentHoodInletSoftness");
            tuningColorSetter.metallic = 0;
            
            colorSetterParent.SetActive(true);
            softnessSlider.SetActive(true);
            tuningColorSetter.SetThumpPositions();
            softnessPercentage.UpdateLabel();
            currentPrice = TheManager.paintPrice(100);
        }
        #endregion
        #region Vinyls
        // Opens the vinyl sub-menu; unlike RIMS and BASE PAINT, it does not move the camera.
        if (partsName == "VINYLS")
        {
            currentShowingButtonsParent.SetActive(false);
            vinylButtonsParent.SetActive(true);
            previousShowingParent = currentShowingButtonsParent;
            previousShowingButtons = currentShowingButtons;
            currentShowingButtonsParent = vinylButtonsParent;
            currentShowingButtons = vinylButtons;
        }
        // Vinyl pattern: load the texture set once, build one dot per texture, prepare
        // tuningColorSetter for vinyl painting, then find the installed vinyl by texture name.
        // These branches show and position the dot parent themselves, because in the tail only
        // BodyParts does that.
        if (partsName == "LEGENDARY VINYLS")
        {
            TweenCamera(-130, -5, 0.2f, 1.1f, 9);
            // Textures are loaded from Resources on first use and cached in the field, so later
            // presses reuse the same array.
            if (legendaryVinyls == null)
            {
                legendaryVinyls = Resources.LoadAll<Texture2D>("Vinyls/Legendary/");
            }
            currentShowingTextures = legendaryVinyls;
            selectorDots = new GameObject[currentShowingTextures.Length];
            currentTextureSelectingType = "Vinyls";
            // Transparency 1, colour white and the vinyl painting type are set before
            // SetThumpPositions so the thumbs start from those values.
            tuningColorSetter.transparency = 1;
            tuningColorSetter.paintingType = "vinyl";
            tuningColorSetter.colorToSet = Color.white;
            colorSetterParent.SetActive(true);
            tuningColorSetter.SetThumpPositions();
            currentPrice = TheManager.paintPrice(1000);
            // The remembered index is set to -1000 before the loop and changes only when a texture
            // name equals the installed vinyl ID.
            currentArrayNumberToRemember = -1000;
            for (int i = 0; i < currentShowingTextures.Length; i++)
            {
                selectorDots[i] = Instantiate(selectorDot, partSelectorDots.transform);
                selectorDots[i].transform.localPosition = new Vector3(0, i * -dotDistance, 0);
                selectorDots[i].transform.localScale = new Vector3(1, 1, 1);
                // Names are compared only when the installed vinyl type is "LegendaryVinyls"; for
                // a match, both the live and the remembered index take i.
                if (TheManager.currentVinylType == "LegendaryVinyls")
                {
                    if (currentShowingTextures[i].name == TheManager.currentVinylID)
                    {
                        currentArrayNumber = i;
                        currentArrayNumberToRemember = i;
                    }
                }
                else
                {
                    // When another vinyl type is installed, this runs on every iteration: the
                    // index is reset to 0, UpdateShowingTexture is called and the colour setter is
                    // hidden again.
                    currentArrayNumber = 0;
                    UpdateShowingTexture();
                    colorSetterParent.SetActive(false);
                }
            }
            selectorDotsParent.SetActive(true);
            // Moves the dot parent up by currentArrayNumber*dotDistance so the selected texture's
            // dot sits at the parent's origin.
            partSelectorDots.transform.localPosition = new Vector3(0, currentArrayNumber * dotDistance, 0);
        }
        // Plain vinyls follow the same pattern, loaded from "Vinyls/Plain/" with a base price of
        // 800.
        if (partsName == "PLAIN VINYLS")
        {
            TweenCamera(-130, -5, 0.2f, 1.1f, 9);
            if (paintableVinyls == null)
            {
                paintableVinyls = Resources.LoadAll<Texture2D>("Vinyls/Plain/");
            }
            currentShowingTextures = paintableVinyls;
            selectorDots = new GameObject[currentShowingTextures.Length];
            currentTextureSelectingType = "Vinyls";
            tuningColorSetter.transparency = 1;
            tuningColorSetter.paintingType = "vinyl";
            tuningColorSetter.colorToSet = Color.white;
            colorSetterParent.SetActive(true);
            tuningColorSetter.SetThumpPositions();
            currentPrice = TheManager.paintPrice(800);
            currentArrayNumberToRemember = -1000;
            for (int i = 0; i < currentShowingTextures.Length; i++)
            {
                selectorDots[i] = Instantiate(selectorDot, partSelectorDots.transform);
                selectorDots[i].transform.localPosition = new Vector3(0, i * -dotDistance, 0);
                selectorDots[i].transform.localScale = new Vector3(1, 1, 1);
                // Names are compared only when the installed vinyl type is "Plain"; on a match
                // only currentArrayNumber changes, so the remembered index stays -1000.
                if (TheManager.currentVinylType == "Plain")
                {
                    if (currentShowingTextures[i].name == TheManager.currentVinylID)
                    {
                        currentArrayNumber = i;
                    }
                }
                else
                {
                    currentArrayNumber = 0;
                    UpdateShowingTexture();
                    colorSetterParent.SetActive(false);
                }
            }
            selectorDotsParent.SetActive(true);
            partSelectorDots.transform.localPosition = new Vector3(0, currentArrayNumber * dotDistance, 0);
        }
        // Camouflage vinyls follow the same pattern, loaded from "Vinyls/Camouflage/".
        if (partsName == "CAMOUFLAGE VINYLS")
        {
            TweenCamera(-130, -5, 0.2f, 1.1f, 9);
            if (camouflageVinyls == null)
            {
                camouflageVinyls = Resources.LoadAll<Texture2D>("Vinyls/Camouflage/");
            }
            currentShowingTextures = camouflageVinyls;
            selectorDots = new GameObject[currentShowingTextures.Length];
            currentTextureSelectingType = "Vinyls";
            tuningColorSetter.transparency = 1;
            tuningColorSetter.paintingType = "vinyl";
            tuningColorSetter.colorToSet = Color.white;
            colorSetterParent.SetActive(true);
            tuningColorSetter.SetThumpPositions();
            currentPrice = TheManager.paintPrice(1000);
            currentArrayNumberToRemember = -1000;
            for (int i = 0; i < currentShowingTextures.Length; i++)
            {
                selectorDots[i] = Instantiate(selectorDot, partSelectorDots.transform);
                selectorDots[i].transform.localPosition = new Vector3(0, i * -dotDistance, 0);
                selectorDots[i].transform.localScale = new Vector3(1, 1, 1);
                // Names are compared only when the installed vinyl type is "CamouflageVinyls"; on
                // a match both the live and the remembered index take i.
                if (TheManager.currentVinylType == "CamouflageVinyls")
                {
                    if (currentShowingTextures[i].name == TheManager.currentVinylID)
                    {
                        currentArrayNumber = i;
                        currentArrayNumberToRemember = i;
                    }
                }
                else
                {
                    currentArrayNumber = 0;
                    UpdateShowingTexture();
                    colorSetterParent.SetActive(false);
                }
            }
            selectorDotsParent.SetActive(true);
            partSelectorDots.transform.localPosition = new Vector3(0, currentArrayNumber * dotDistance, 0);
        }
        #endregion
        #region WindowsTinting
        // Opens the window tint sub-menu without moving the camera.
        if (partsName == "WINDOW TINT")
        {
            currentShowingButtonsParent.SetActive(false);
            windowsButtonsParent.SetActive(true);
            previousShowingParent = currentShowingButtonsParent;
            previousShowingButtons = currentShowingButtons;
            currentShowingButtonsParent = windowsButtonsParent;
            currentShowingButtons = windowsButtons;
        }
        // Tint pattern: the slider and tuningColorSetter.transparency both start from the saved
        // window colour's alpha times 1.1. For example, alpha 0.5 gives 0.55. Full tint reads the
        // front window key.
        if (partsName == "FULL WINDOW TINT")
        {
            TweenCamera(-130, -4, 0.5f, 0.6f, 9);
            tuningColorSetter.paintingType = "windows";
            // The saved colour is read twice, once for the slider and once for the setter, with
            // the same scaling each time.
            windowTintSlider.GetComponent<UISlider>().value = PlayerPrefsX.GetColor(TheManager.currentCar + "CurrentFrontWindowColor").a * 1.1f;
            tuningColorSetter.transparency = PlayerPrefsX.GetColor(TheManager.currentCar + "CurrentFrontWindowColor").a * 1.1f;


            colorSetterParent.SetActive(true);
            tuningColorSetter.SetThumpPositions();
            windowTintSlider.SetActive(true);
            windowTintPercentage.UpdateLabel();
            currentPrice = TheManager.paintPrice(200);
        }
        if (partsName == "FRONT WINDOW TINT")
        {
            TweenCamera(-140, -4, 0.5f, 0.75f, 9);
            // windowsSingle tints only frontWindowMat and reads the "CurrentFrontWindowColor" key.
            tuningColorSetter.paintingType = "windowsSingle";
            tuningColorSetter.materialToSet = TheManager.frontWindowMat;
            windowTintSlider.GetComponent<UISlider>().value = PlayerPrefsX.GetColor(TheManager.currentCar + "CurrentFrontWindowColor").a * 1.1f;
            tuningColorSetter.transparency = PlayerPrefsX.GetColor(TheManager.currentCar + "CurrentFrontWindowColor").a * 1.1f;


            colorSetterParent.SetActive(true);
            tuningColorSetter.SetThumpPositions();
            windowTintSlider.SetActive(true);
            windowTintPercentage.UpdateLabel();
            currentPrice = TheManager.paintPrice(100);
        }
        if (partsName == "REAR WINDOW TINT")
        {
            // Rear tint targets backWindowMat and reads "CurrentRearWindowColor".
            TweenCamera(-20, -4.5f, 0.5f, -0.15f, 14);
            tuningColorSetter.paintingType = "windowsSingle";
            tuningColorSetter.materialToSet = TheManager.backWindowMat;
            windowTintSlider.GetComponent<UISlider>().value = PlayerPrefsX.GetColor(TheManager.currentCar + "CurrentRearWindowColor").a * 1.1f;
            tuningColorSetter.transparency = PlayerPrefsX.GetColor(TheManager.currentCar + "CurrentRearWindowColor").a * 1.1f;

            colorSetterParent.SetActive(true);
            tuningColorSetter.SetThumpPositions();
            windowTintSlider.SetActive(true);
            windowTintPercentage.UpdateLabel();
            currentPrice = TheManager.paintPrice(100);
        }
        if (partsName == "SIDE WINDOW TINT")
        {
            TweenCamera(-120, -4, 0.5f, 0.2f, 8);
            // windowsSide carries two materials, sideWindowMat in materialToSet and
            // sideBackWindowMat in mattwo, and reads "CurrentSideWindowColor".
            tuningColorSetter.paintingType = "windowsSide";
            tuningColorSetter.materialToSet = TheManager.sideWindowMat;
            tuningColorSetter.mattwo = TheManager.sideBackWindowMat;
            windowTintSlider.GetComponent<UISlider>().value = PlayerPrefsX.GetColor(TheManager.currentCar + "CurrentSideWindowColor").a * 1.1f;
            tuningColorSetter.transparency = PlayerPrefsX.GetColor(TheManager.currentCar + "CurrentSideWindowColor").a * 1.1f;

            colorSetterParent.SetActive(true);
            tuningColorSetter.SetThumpPositions();
            windowTintSlider.SetActive(true);
            windowTintPercentage.UpdateLabel();
            currentPrice = TheManager.paintPrice(100);
        }
        #endregion  
        #region LED Customizing
        // The LED editor starts from carLedMat's colour, shows the LED objects, hides the car
        // shadow and sets carLedsEditing.
        if (partsName == "LEDS")
        {
            TweenCamera(-140, -4.5f, 0.2f, 1.1f, 5);
	        tuningColorSetter.paintingType = "carLed";
	        tuningColorSetter.materialToSet = TheManager.carLedMat;
	        tuningColorSetter.colorToSet = TheManager.carLedMat.color;
	        // Setting selectingAlt here, unlike the paint branches, lets the tail open the alt
	        // view directly from a single press.
	        currentOperationType = "selectingAlt";
            colorSetterParent.SetActive(true);
            tuningColorSetter.SetThumpPositions();
            currentPrice = TheManager.paintPrice(500);
            carLedParent.SetActive(true);
            carShadowParent.SetActive(false);
            carLedsEditing = true;
        }
        #endregion
        #region MetallicPainting
        // Opens the metal plating sub-menu and keeps the replaced parent and buttons in the
        // previous* fields.
        if (partsName == "METAL PLATING")
        {
            currentShowingButtonsParent.SetActive(false);
            metalPlatingButtonsParent.SetActive(true);
            previousShowingParent = currentShowingButtonsParent;
            previousShowingButtons = currentShowingButtons;
            currentShowingButtonsParent = metalPlatingButtonsParent;
            currentShowingButtons = metalPlatingButtons;
        }
        // Metal pattern: load the saved softness (rescaled for the slider) and metallic values for
        // the part, set the painting type, show metallicParent and set currentMetalPrice.
        // Full-body metal uses metallicFull and sets no target material.
        if (partsName == "FULL-BODY METAL")
        {
            TweenCamera(-140, -4.5f, 0.2f, 0.7f, 5);
		    softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentWideBodySoftness") - 0.75f) * 4f;
            tuningColorSetter.paintingType = "metallicFull";
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentWideBodySoftness");
            // Metallic is loaded as saved here, unlike the paint branches, which force it to 0.
            tuningColorSetter.metallic = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentWideBodyMetallic");
			
            metallicParent.SetActive(true);
            // currentMetalPrice is a plain value set here: 50 for full body, 5 for spoiler and
            // roof scoop, and 10 for the other metal parts.
            currentMetalPrice = 50;
        }
        // Rim metal targets rimMat with the "CurrentRimSoftness" and "CurrentRimMetallic" keys.
        if (partsName == "RIMS METAL")
        {
            TweenCamera(-120, -4.5f, 0.2f, 0.6f, 5);
            softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentRimSoftness") - 0.75f) * 4f;
            tuningColorSetter.paintingType = "metallicSingle";
            tuningColorSetter.materialToSet = TheManager.rimMat;
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentRimSoftness");
            tuningColorSetter.metallic = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentRimMetallic");
			
            metallicParent.SetActive(true);
            currentMetalPrice = 10;
        }
        // Spoiler metal targets spoilerMat with its softness and metallic keys.
        if (partsName == "SPOILER METAL")
        {
            TweenCamera(-20, -4.5f, 0.5f, 0, 5);
            softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentSpoilerSoftness") - 0.75f) * 4f;
            tuningColorSetter.paintingType = "metallicSingle";
            tuningColorSetter.materialToSet = TheManager.spoilerMat;
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentSpoilerSoftness");
            tuningColorSetter.metallic = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentSpoilerMetallic");
			
            metallicParent.SetActive(true);
            currentMetalPrice = 5;
        }
        // Roof scoop metal targets roofScoopMat with its softness and metallic keys.
        if (partsName == "ROOF SCOOP METAL")
        {
            TweenCamera(-140, -2.3f, 0.9f, 0, 5);
            softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentRoofScoopSoftness") - 0.75f) * 4f;
            tuningColorSetter.paintingType = "metallicSingle";
            tuningColorSetter.materialToSet = TheManager.roofScoopMat;
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentRoofScoopSoftness");
            tuningColorSetter.metallic = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentRoofScoopMetallic");
			
            metallicParent.SetActive(true);
            currentMetalPrice = 5;
        }
        // Hood metal targets hoodMat with its softness and metallic keys.
        if (partsName == "HOOD METAL")
        {
            TweenCamera(-165, -4, 0.45f, 0.5f, 5);
            softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentHoodSoftness") - 0.75f) * 4f;
            tuningColorSetter.paintingType = "metallicSingle";
            tuningColorSetter.materialToSet = TheManager.hoodMat;
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentHoodSoftness");
            tuningColorSetter.metallic = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentHoodMetallic");
			
            metallicParent.SetActive(true);
            currentMetalPrice = 10;
        }
        // Roof metal targets roofMat with its softness and metallic keys.
        if (partsName == "ROOF METAL")
        {
            TweenCamera(-140, -2.5f, 1, 0, 5);
            softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentRoofSoftness") - 0.75f) * 4f;
            tuningColorSetter.paintingType = "metallicSingle";
            tuningColorSetter.materialToSet = TheManager.roofMat;
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentRoofSoftness");
            tuningColorSetter.metallic = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentRoofMetallic");
			
            metallicParent.SetActive(true);
            currentMetalPrice = 10;
        }
        // Trunk lid metal targets bagMat while reading the "TrunkLid" softness and metallic keys.
        if (partsName == "TRUNK LID METAL")
        {
            TweenCamera(-20, -4.5f, 0.4f, 0, 5);
            softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentTrunkLidSoftness") - 0.75f) * 4f;
            tuningColorSetter.paintingType = "metallicSingle";
            tuningColorSetter.materialToSet = TheManager.bagMat;
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentTrunkLidSoftness");
            tuningColorSetter.metallic = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentTrunkLidMetallic");
			
            metallicParent.SetActive(true);
            currentMetalPrice = 10;
        }
        // Wide body metal targets wideBodyMat with the same keys FULL-BODY METAL reads.
        if (partsName == "WIDE BODY METAL")
        {
            TweenCamera(-140, -4.5f, 0.2f, 1.1f, 5);
            softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentWideBodySoftness") - 0.75f) * 4f;
            tuningColorSetter.paintingType = "metallicSingle";
            tuningColorSetter.materialToSet = TheManager.wideBodyMat;
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentWideBodySoftness");
            tuningColorSetter.metallic = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentWideBodyMetallic");
			
            metallicParent.SetActive(true);
            currentMetalPrice = 10;
        }
        // Rear bumper metal targets backBumperMat with its softness and metallic keys.
        if (partsName == "REAR BUMPER METAL")
        {
            TweenCamera(-20, -4.5f, 0.1f, 0, 5);
            softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentRearBumperSoftness") - 0.75f) * 4f;
            tuningColorSetter.paintingType = "metallicSingle";
            tuningColorSetter.materialToSet = TheManager.backBumperMat;
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentRearBumperSoftness");
            tuningColorSetter.metallic = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentRearBumperMetallic");
			
            metallicParent.SetActive(true);
            currentMetalPrice = 10;
        }
        // Front bumper metal targets frontBumperMat with its softness and metallic keys.
        if (partsName == "FRONT BUMPER METAL")
        {
            TweenCamera(-160, -4.5f, 0, 1, 5);
            softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentFrontBumperSoftness") - 0.75f) * 4f;
            tuningColorSetter.paintingType = "metallicSingle";
            tuningColorSetter.materialToSet = TheManager.frontBumperMat;
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentFrontBumperSoftness");
            tuningColorSetter.metallic = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentFrontBumperMetallic");
			
            metallicParent.SetActive(true);
            currentMetalPrice = 10;
        }
        // Door metal targets doorMat with its softness and metallic keys.
        if (partsName == "DOORS METAL")
        {
            TweenCamera(-120, -4.5f, 0.2f, 0, 5);
            softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentDoorsSoftness") - 0.75f) * 4f;
            tuningColorSetter.paintingType = "metallicSingle";
            tuningColorSetter.materialToSet = TheManager.doorMat;
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentDoorsSoftness");
            tuningColorSetter.metallic = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentDoorsMetallic");
			
            metallicParent.SetActive(true);
            currentMetalPrice = 10;
        }
        // Side skirt metal targets sidePanelMat with its softness and metallic keys.
        if (partsName == "SIDE SKIRTS METAL")
        {
            TweenCamera(-110, -4.5f, 0.1f, 0, 5);
            softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentSideSkirtsSoftness") - 0.75f) * 4f;
            tuningColorSetter.paintingType = "metallicSingle";
            tuningColorSetter.materialToSet = TheManager.sidePanelMat;
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentSideSkirtsSoftness");
            tuningColorSetter.metallic = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentSideSkirtsMetallic");
			
            metallicParent.SetActive(true);
            currentMetalPrice = 10;
        }
        // Hood inlet metal targets hoodInletMat with its softness and metallic keys.
        if (partsName == "HOOD INLET METAL")
        {
            TweenCamera(-165, -4, 0.45f, 0.5f, 5);
            softnessSlider.GetComponent<UISlider>().value = (PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentHoodInletSoftness") - 0.75f) * 4f;
            tuningColorSetter.paintingType = "metallicSingle";
            tuningColorSetter.materialToSet = TheManager.hoodInletMat;
            tuningColorSetter.softness = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentHoodInletSoftness");
            tuningColorSetter.metallic = PlayerPrefs.GetFloat(TheManager.currentCar + "CurrentHoodInletMetallic");
			
            metallicParent.SetActive(true);
            currentMetalPrice = 10;
        }
        #endregion
        #endregion

        #region Performance
        // Performance pattern: one package object for each level from the installed level up to
        // packageCount - 1. Package 0 is the installed level, always marked installed and
        // unlocked, and the selection starts there.
        if (partsName == "ENGINE")
        {
            TweenCamera(-150, -5, 0.2f, 1, 10);
            // Count example: packageCount 5 and engine level 2 give 3 packages, labelled 2, 3 and
            // 4. A level equal to packageCount gives an empty array and no packages.
            packageObjects = new GameObject[packageCount-TheManager.currentEngineLevel];
            currentOperationType = "selectingAlt";
            selectedPerformanceLevel = TheManager.currentEngineLevel;
            // The stock level is kept so that stock minus installed can be passed to the naming
            // calls below.
            selectedStockLevel = TheManager.stockEngineLevel;
            for (int i = 0; i < packageCount-TheManager.currentEngineLevel; i++)
            {
                // The package prefab is loaded from Resources on every iteration and parented
                // under selectorPackagesParent.
                packageObjects[i] = Instantiate(Resources.Load<GameObject>("MenuObjects/PerformancePackage"), selectorPackagesParent.transform);
                // Packages are stacked downward at -i*packageDistance, like the selector dots.
                packageObjects[i].transform.localPosition = new Vector3(0, i * -packageDistance, 0);
                TheManager.ScaleTweener(packageObjects[i]);
                perfPackageProperties = packageObjects[i].GetComponent<PerformancePackageProperties>();

                // Reset on each pass, so after the loop the selection points at package 0, the
                // installed level.
                currentArrayNumber = 0;
                currentArrayNumberToRemember = 0;
                // The label shows the absolute level, installed level + i, not the position in the
                // list.
                perfPackageProperties.packageNumberLabel.text = "" + (selectedPerformanceLevel + i);
                perfPackageProperties.packageNameLabel.text = PackageSelectorName(selectedPerformanceLevel + i, selectedStockLevel-selectedPerformanceLevel);
                // A package is unlocked when the level it requires is at most the current event
                // level, or when the per-player, per-car, per-part, per-level PlayerPrefs flag
                // equals 1. Otherwise its locked overlay keeps the state the prefab gave it.
                if (TheManager.performancePackRequiredLevel(selectedPerformanceLevel + i) <= TheManager.currentEventLevel(TheManager.currentLeague(TheManager.currentCup())) || PlayerPrefs.GetInt(TheManager.currentPlayerName + TheManager.currentCar + currentPartsName + (selectedPerformanceLevel + i) + "Unlocked") == 1)
                {
                    perfPackageProperties.lockedParent.SetActive(false);
                }
                // The first package is the installed level, so it shows the installed marker and
                // is never locked.
                if (i == 0)
                {
                    perfPackageProperties.installedParent.SetActive(true);
                    perfPackageProperties.lockedParent.SetActive(false);
                }
            }
            // Called once after all packages exist, with the installed level and the
            // stock-minus-installed difference.
            SetPerformancePackageNames(selectedPerformanceLevel, selectedStockLevel-selectedPerformanceLevel);
        }
        // Transmission uses currentTransmissionLevel and stockTransmissionLevel.
        if (partsName == "TRANSMISSION")
        {
            TweenCamera(-140, -5.5f, 0.2f, 1, 15);
            packageObjects = new GameObject[packageCount-TheManager.currentTransmissionLevel];
            currentOperationType = "selectingAlt";
            selectedPerformanceLevel = TheManager.currentTransmissionLevel;
            selectedStockLevel = TheManager.stockTransmissionLevel;
            for (int i = 0; i < packageCount-TheManager.currentTransmissionLevel; i++)
            {
                packageObjects[i] = Instantiate(Resources.Load<GameObject>("MenuObjects/PerformancePackage"), selectorPackagesParent.transform);
                packageObjects[i].transform.localPosition = new Vector3(0, i * -packageDistance, 0);
                TheManager.ScaleTweener(packageObjects[i]);
                perfPackageProperties = packageObjects[i].GetComponent<PerformancePackageProperties>();

                currentArrayNumber = 0;
                currentArrayNumberToRemember = 0;
                perfPackageProperties.packageNumberLabel.text = "" + (selectedPerformanceLevel + i);
                perfPackageProperties.packageNameLabel.text = PackageSelectorName(selectedPerformanceLevel + i, selectedStockLevel-selectedPerformanceLevel);
                // Same unlock rule, with "TRANSMISSION" as the part name in the PlayerPrefs key.
                if (TheManager.performancePackRequiredLevel(selectedPerformanceLevel + i) <= TheManager.currentEventLevel(TheManager.currentLeague(TheManager.currentCup())) || PlayerPrefs.GetInt(TheManager.currentPlayerName + TheManager.currentCar + currentPartsName + (selectedPerformanceLevel + i) + "Unlocked") == 1)
                {
                    perfPackageProperties.lockedParent.SetActive(false);
                }
                if (i == 0)
                {
                    perfPackageProperties.installedParent.SetActive(true);
                    perfPackageProperties.lockedParent.SetActive(false);
                }
            }
            SetPerformancePackageNames(selectedPerformanceLevel, selectedStockLevel-selectedPerformanceLevel);
        }
        // Gearbox uses currentGearLevel and stockGearLevel, with the same camera framing as
        // ENGINE.
        if (partsName == "GEARBOX")
        {
            TweenCamera(-150, -5, 0.2f, 1, 10);
            packageObjects = new GameObject[packageCount-TheManager.currentGearLevel];
            currentOperationType = "selectingAlt";
            selectedPerformanceLevel = TheManager.currentGearLevel;
            selectedStockLevel = TheManager.stockGearLevel;
            for (int i = 0; i < packageCount-TheManager.currentGearLevel; i++)
            {
                packageObjects[i] = Instantiate(Resources.Load<GameObject>("MenuObjects/PerformancePackage"), selectorPackagesParent.transform);
                packageObjects[i].transform.localPosition = new Vector3(0, i * -packageDistance, 0);
                TheManager.ScaleTweener(packageObjects[i]);
                perfPackageProperties = packageObjects[i].GetComponent<PerformancePackageProperties>();

                currentArrayNumber = 0;
                currentArrayNumberToRemember = 0;
                perfPackageProperties.packageNumberLabel.text = "" + (selectedPerformanceLevel + i);
                perfPackageProperties.packageNameLabel.text = PackageSelectorName(selectedPerformanceLevel + i, selectedStockLevel-selectedPerformanceLevel);
                if (TheManager.performancePackRequiredLevel(selectedPerformanceLevel + i) <= TheManager.currentEventLevel(TheManager.currentLeague(TheManager.currentCup())) || PlayerPrefs.GetInt(TheManager.currentPlayerName + TheManager.currentCar + currentPartsName + (selectedPerformanceLevel + i) + "Unlocked") == 1)
                {
                    perfPackageProperties.lockedParent.SetActive(false);
                }
                if (i == 0)
                {
                    perfPackageProperties.installedParent.SetActive(true);
                    perfPackageProperties.lockedParent.SetActive(false);
                }
            }
            SetPerformancePackageNames(selectedPerformanceLevel, selectedStockLevel-selectedPerformanceLevel);

        }
        // Nitrous uses currentNOSLevel and stockNOSLevel.
        if (partsName == "NITROUS OXIDE")
        {
            TweenCamera(-160, -5, 0.3f, 1, 10);
            packageObjects = new GameObject[packageCount-TheManager.currentNOSLevel];
            currentOperationType = "selectingAlt";
            selectedPerformanceLevel = TheManager.currentNOSLevel;
            selectedStockLevel = TheManager.stockNOSLevel;
            for (int i = 0; i < packageCount-TheManager.currentNOSLevel; i++)
            {
                packageObjects[i] = Instantiate(Resources.Load<GameObject>("MenuObjects/PerformancePackage"), selectorPackagesParent.transform);
                packageObjects[i].transform.localPosition = new Vector3(0, i * -packageDistance, 0);
                TheManager.ScaleTweener(packageObjects[i]);
                perfPackageProperties = packageObjects[i].GetComponent<PerformancePackageProperties>();

                currentArrayNumber = 0;
                currentArrayNumberToRemember = 0;
                perfPackageProperties.packageNumberLabel.text = "" + (selectedPerformanceLevel + i);
                perfPackageProperties.packageNameLabel.text = PackageSelectorName(selectedPerformanceLevel + i, selectedStockLevel-selectedPerformanceLevel);
                if (TheManager.performancePackRequiredLevel(selectedPerformanceLevel + i) <= TheManager.currentEventLevel(TheManager.currentLeague(TheManager.currentCup())) || PlayerPrefs.GetInt(TheManager.currentPlayerName + TheManager.currentCar + currentPartsName + (selectedPerformanceLevel + i) + "Unlocked") == 1)
                {
                    perfPackageProperties.lockedParent.SetActive(false);
                }
                if (i == 0)
                {
                    perfPackageProperties.installedParent.SetActive(true);
                    perfPackageProperties.lockedParent.SetActive(false);
                }
            }
            SetPerformancePackageNames(selectedPerformanceLevel, selectedStockLevel-selectedPerformanceLevel);

        }
        // Turbocharger uses currentTurboLevel and stockTurboLevel.
        if (partsName == "TURBOCHARGER")
        {
            TweenCamera(-160, -5.5f, 0.3f, 1, 10);
            packageObjects = new GameObject[packageCount-TheManager.currentTurboLevel];
            currentOperationType = "selectingAlt";
            selectedPerformanceLevel = TheManager.currentTurboLevel;
            selectedStockLevel = TheManager.stockTurboLevel;
            for (int i = 0; i < packageCount-TheManager.currentTurboLevel; i++)
            {
                packageObjects[i] = Instantiate(Resources.Load<GameObject>("MenuObjects/PerformancePackage"), selectorPackagesParent.transform);
                packageObjects[i].transform.localPosition = new Vector3(0, i * -packageDistance, 0);
                TheManager.ScaleTweener(packageObjects[i]);
                perfPackageProperties = packageObjects[i].GetComponent<PerformancePackageProperties>();

                currentArrayNumber = 0;
                currentArrayNumberToRemember = 0;
                perfPackageProperties.packageNumberLabel.text = "" + (selectedPerformanceLevel + i);
                perfPackageProperties.packageNameLabel.text = PackageSelectorName(selectedPerformanceLevel + i, selectedStockLevel-selectedPerformanceLevel);
                if (TheManager.performancePackRequiredLevel(selectedPerformanceLevel + i) <= TheManager.currentEventLevel(TheManager.currentLeague(TheManager.currentCup())) || PlayerPrefs.GetInt(TheManager.currentPlayerName + TheManager.currentCar + currentPartsName + (selectedPerformanceLevel + i) + "Unlocked") == 1)
                {
                    perfPackageProperties.lockedParent.SetActive(false);
                }
                if (i == 0)
                {
                    perfPackageProperties.installedParent.SetActive(true);
                    perfPackageProperties.lockedParent.SetActive(false);
                }
            }
            SetPerformancePackageNames(selectedPerformanceLevel, selectedStockLevel-selectedPerformanceLevel);

        }
        // Supercharger uses currentSuperchargerLevel and stockSuperchargerLevel, with the same
        // camera framing as the turbocharger.
        if (partsName == "SUPERCHARGER")
        {
            TweenCamera(-160, -5.5f, 0.3f, 1, 10);
            packageObjects = new GameObject[packageCount-TheManager.currentSuperchargerLevel];
            currentOperationType = "selectingAlt";
            selectedPerformanceLevel = TheManager.currentSuperchargerLevel;
            selectedStockLevel = TheManager.stockSuperchargerLevel;
            for (int i = 0; i < packageCount-TheManager.currentSuperchargerLevel; i++)
            {
                packageObjects[i] = Instantiate(Resources.Load<GameObject>("MenuObjects/PerformancePackage"), selectorPackagesParent.transform);
                packageObjects[i].transform.localPosition = new Vector3(0, i * -packageDistance, 0);
                TheManager.ScaleTweener(packageObjects[i]);
                perfPackageProperties = packageObjects[i].GetComponent<PerformancePackageProperties>();

                currentArrayNumber = 0;
                currentArrayNumberToRemember = 0;
                perfPackageProperties.packageNumberLabel.text = "" + (selectedPerformanceLevel + i);
                perfPackageProperties.packageNameLabel.text = PackageSelectorName(selectedPerformanceLevel + i, selectedStockLevel-selectedPerformanceLevel);
                if (TheManager.performancePackRequiredLevel(selectedPerformanceLevel + i) <= TheManager.currentEventLevel(TheManager.currentLeague(TheManager.currentCup())) || PlayerPrefs.GetInt(TheManager.currentPlayerName + TheManager.currentCar + currentPartsName + (selectedPerformanceLevel + i) + "Unlocked") == 1)
                {
                    perfPackageProperties.lockedParent.SetActive(false);
                }
                if (i == 0)
                {
                    perfPackageProperties.installedParent.SetActive(true);
                    perfPackageProperties.lockedParent.SetActive(false);
                }
            }
            SetPerformancePackageNames(selectedPerformanceLevel, selectedStockLevel-selectedPerformanceLevel);

        }
        // Steering uses currentSteeringLevel and stockSteeringLevel.
        if (partsName == "STEERING SYSTEM")
        {
            TweenCamera(-140, -5.5f, 0.2f, 1, 15);
            packageObjects = new GameObject[packageCount-TheManager.currentSteeringLevel];
            currentOperationType = "selectingAlt";
            selectedPerformanceLevel = TheManager.currentSteeringLevel;
            selectedStockLevel = TheManager.stockSteeringLevel;
            for (int i = 0; i < packageCount-TheManager.currentSteeringLevel; i++)
            {
                packageObjects[i] = Instantiate(Resources.Load<GameObject>("MenuObjects/PerformancePackage"), selectorPackagesParent.transform);
                packageObjects[i].transform.localPosition = new Vector3(0, i * -packageDistance, 0);
                TheManager.ScaleTweener(packageObjects[i]);
                perfPackageProperties = packageObjects[i].GetComponent<PerformancePackageProperties>();

                currentArrayNumber = 0;
                currentArrayNumberToRemember = 0;
                perfPackageProperties.packageNumberLabel.text = "" + (selectedPerformanceLevel + i);
                perfPackageProperties.packageNameLabel.text = PackageSelectorName(selectedPerformanceLevel + i, selectedStockLevel-selectedPerformanceLevel);
                if (TheManager.performancePackRequiredLevel(selectedPerformanceLevel + i) <= TheManager.currentEventLevel(TheManager.currentLeague(TheManager.currentCup())) || PlayerPrefs.GetInt(TheManager.currentPlayerName + TheManager.currentCar + currentPartsName + (selectedPerformanceLevel + i) + "Unlocked") == 1)
                {
                    perfPackageProperties.lockedParent.SetActive(false);
                }
                if (i == 0)
                {
                    perfPackageProperties.installedParent.SetActive(true);
                    perfPackageProperties.lockedParent.SetActive(false);
                }
            }
            SetPerformancePackageNames(selectedPerformanceLevel, selectedStockLevel-selectedPerformanceLevel);

        }
        // Tires use currentTireLevel and stockTireLevel.
        if (partsName == "TIRES")
        {
            TweenCamera(-140, -5.5f, 0.2f, 1, 10);
            packageObjects = new GameObject[packageCount-TheManager.currentTireLevel];
            currentOperationType = "selectingAlt";
            selectedPerformanceLevel = TheManager.currentTireLevel;
            selectedStockLevel = TheManager.stockTireLevel;
            for (int i = 0; i < packageCount-TheManager.currentTireLevel; i++)
            {
                packageObjects[i] = Instantiate(Resources.Load<GameObject>("MenuObjects/PerformancePackage"), selectorPackagesParent.transform);
                packageObjects[i].transform.localPosition = new Vector3(0, i * -packageDistance, 0);
                TheManager.ScaleTweener(packageObjects[i]);
                perfPackageProperties = packageObjects[i].GetComponent<PerformancePackageProperties>();

                currentArrayNumber = 0;
                currentArrayNumberToRemember = 0;
                perfPackageProperties.packageNumberLabel.text = "" + (selectedPerformanceLevel + i);
                perfPackageProperties.packageNameLabel.text = PackageSelectorName(selectedPerformanceLevel + i, selectedStockLevel-selectedPerformanceLevel);
                if (TheManager.performancePackRequiredLevel(selectedPerformanceLevel + i) <= TheManager.currentEventLevel(TheManager.currentLeague(TheManager.currentCup())) || PlayerPrefs.GetInt(TheManager.currentPlayerName + TheManager.currentCar + currentPartsName + (selectedPerformanceLevel + i) + "Unlocked") == 1)
                {
                    perfPackageProperties.lockedParent.SetActive(false);
                }
                if (i == 0)
                {
                    perfPackageProperties.installedParent.SetActive(true);
                    perfPackageProperties.lockedParent.SetActive(false);
                }
            }
            SetPerformancePackageNames(selectedPerformanceLevel, selectedStockLevel-selectedPerformanceLevel);

        }
        // Suspensions use currentSuspensionLevel and stockSuspensionLevel.
        if (partsName == "SUSPENSIONS")
        {
            TweenCamera(-140, -5.5f, 0.2f, 1, 5);
            packageObjects = new GameObject[packageCount-TheManager.currentSuspensionLevel];
            currentOperationType = "selectingAlt";
            selectedPerformanceLevel = TheManager.currentSuspensionLevel;
            selectedStockLevel = TheManager.stockSuspensionLevel;
            for (int i = 0; i < packageCount-TheManager.currentSuspensionLevel; i++)
            {
                packageObjects[i] = Instantiate(Resources.Load<GameObject>("MenuObjects/PerformancePackage"), selectorPackagesParent.transform);
                packageObjects[i].transform.localPosition = new Vector3(0, i * -packageDistance, 0);
                TheManager.ScaleTweener(packageObjects[i]);
                perfPackageProperties = packageObjects[i].GetComponent<PerformancePackageProperties>();

                currentArrayNumber = 0;
                currentArrayNumberToRemember = 0;
                perfPackageProperties.packageNumberLabel.text = "" + (selectedPerformanceLevel + i);
                perfPackageProperties.packageNameLabel.text = PackageSelectorName(selectedPerformanceLevel + i, selectedStockLevel-selectedPerformanceLevel);
                if (TheManager.performancePackRequiredLevel(selectedPerformanceLevel + i) <= TheManager.currentEventLevel(TheManager.currentLeague(TheManager.currentCup())) || PlayerPrefs.GetInt(TheManager.currentPlayerName + TheManager.currentCar + currentPartsName + (selectedPerformanceLevel + i) + "Unlocked") == 1)
                {
                    perfPackageProperties.lockedParent.SetActive(false);
                }
                if (i == 0)
                {
                    perfPackageProperties.installedParent.SetActive(true);
                    perfPackageProperties.lockedParent.SetActive(false);
                }
            }
            SetPerformancePackageNames(selectedPerformanceLevel, selectedStockLevel-selectedPerformanceLevel);

        }
        // Brakes use currentBrakeLevel for both the installed and the stock level.
        if (partsName == "BRAKES")
        {
            TweenCamera(-140, -5.5f, 0.2f, 1, 5);
            packageObjects = new GameObject[packageCount-TheManager.currentBrakeLevel];
            currentOperationType = "selectingAlt";
            selectedPerformanceLevel = TheManager.currentBrakeLevel;
            // With stock equal to installed, the difference passed to PackageSelectorName and
            // SetPerformancePackageNames is 0.
            selectedStockLevel = TheManager.currentBrakeLevel;
            for (int i = 0; i < packageCount-TheManager.currentBrakeLevel; i++)
            {
                packageObjects[i] = Instantiate(Resources.Load<GameObject>("MenuObjects/PerformancePackage"), selectorPackagesParent.transform);
                packageObjects[i].transform.localPosition = new Vector3(0, i * -packageDistance, 0);
                TheManager.ScaleTweener(packageObjects[i]);
                perfPackageProperties = packageObjects[i].GetComponent<PerformancePackageProperties>();

                currentArrayNumber = 0;
                currentArrayNumberToRemember = 0;
                perfPackageProperties.packageNumberLabel.text = "" + (selectedPerformanceLevel + i);
                perfPackageProperties.packageNameLabel.text = PackageSelectorName(selectedPerformanceLevel + i, selectedStockLevel-selectedPerformanceLevel);
                if (TheManager.performancePackRequiredLevel(selectedPerformanceLevel + i) <= TheManager.currentEventLevel(TheManager.currentLeague(TheManager.currentCup())) || PlayerPrefs.GetInt(TheManager.currentPlayerName + TheManager.currentCar + currentPartsName + (selectedPerformanceLevel + i) + "Unlocked") == 1)
                {
                    perfPackageProperties.lockedParent.SetActive(false);
                }
                if (i == 0)
                {
                    perfPackageProperties.installedParent.SetActive(true);
                    perfPackageProperties.lockedParent.SetActive(false);
                }
            }
            SetPerformancePackageNames(selectedPerformanceLevel, selectedStockLevel-selectedPerformanceLevel);


        }
        // ECU also uses currentECULevel for both levels, so the difference passed to the naming
        // calls is 0.
        if (partsName == "ECU")
        {
            TweenCamera(-140, -5.5f, 0.2f, 1, 5);
            packageObjects = new GameObject[packageCount-TheManager.currentECULevel];
            currentOperationType = "selectingAlt";
            selectedPerformanceLevel = TheManager.currentECULevel;
            selectedStockLevel = TheManager.currentECULevel;
            for (int i = 0; i < packageCount - TheManager.currentECULevel; i++)
            {
                packageObjects[i] = Instantiate(Resources.Load<GameObject>("MenuObjects/PerformancePackage"), selectorPackagesParent.transform);
                packageObjects[i].transform.localPosition = new Vector3(0, i * -packageDistance, 0);
                TheManager.ScaleTweener(packageObjects[i]);
                perfPackageProperties = packageObjects[i].GetComponent<PerformancePackageProperties>();

                currentArrayNumber = 0;
                currentArrayNumberToRemember = 0;
                perfPackageProperties.packageNumberLabel.text = "" + (selectedPerformanceLevel + i);
                perfPackageProperties.packageNameLabel.text = PackageSelectorName(selectedPerformanceLevel + i, selectedStockLevel-selectedPerformanceLevel);
                if (TheManager.performancePackRequiredLevel(selectedPerformanceLevel + i) <= TheManager.currentEventLevel(TheManager.currentLeague(TheManager.currentCup())) || PlayerPrefs.GetInt(TheManager.currentPlayerName + TheManager.currentCar + currentPartsName + (selectedPerformanceLevel + i) + "Unlocked") == 1)
                {
                    perfPackageProperties.lockedParent.SetActive(false);
                }
                if (i == 0)
                {
                    perfPackageProperties.installedParent.SetActive(true);
                    perfPackageProperties.lockedParent.SetActive(false);
                }
            }
            SetPerformancePackageNames(selectedPerformanceLevel, selectedStockLevel-selectedPerformanceLevel);


        }
        #endregion

        // Runs when the press came from the top-level list and the branch set no operation type.
        // For example, RIMS while in selectingMain recentres the list here, and the last block
        // moves the state to selectingAlt. A following STREET RIMS press then finds selectingAlt
        // and gets the alt view.
        if (currentOperationType == "selectingMain")
        {
            // The old button index is saved before it is reset to 0 for the newly shown button
            // set.
            previousButtonNumber = currentBodyButtonNumber;
            currentBodyButtonNumber = 0;
            // Started as a coroutine, so the recentring can finish over later frames while this
            // method returns.
            StartCoroutine(CenterOnFirstButton());
            TheManager.AlphaTweener(allButtonsScrollObject);
            SetPartName();
            DisableUpperArrows();
            // The camera pivot rotates back to zero local rotation over one second, and the orbit
            // script's reset flag is set so its own rotation starts over as well.
            iTween.RotateTo(cameraRotatePivot, iTween.Hash("x", 0f, "y", 0f, "z", 0f, "time", 1, "easeType", "easeInOutCubic", "islocal", true));
            cameraRotatePivot.GetComponent<CameraRotateAroundObject>().reset = true;
        }
        // Alt view: hides top-level navigation and the rotate button, resets the camera pivot,
        // shows the install-rotate button and an installed or cost indicator, then lays out the
        // selector for the current tuning type.
        if (currentOperationType == "selectingAlt")
        {
            // The rewarded-video panel, the body part arrows and the select button are hidden
            // while an alternative is being chosen.
            rewardedVideoTuningParent.SetActive(false);
            bodyPartsRightArrow.isEnabled = false;
            bodyPartsLeftArrow.isEnabled = false;
            selectButton.SetActive(false);
            cameraRotateButtonObject.SetActive(false);
            iTween.RotateTo(cameraRotatePivot, iTween.Hash("x", 0f, "y", 0f, "z", 0f, "time", 1, "easeType", "easeInOutCubic", "islocal", true));
            cameraRotatePivot.GetComponent<CameraRotateAroundObject>().reset = true;
            installRotateButton.SetActive(true);
            // Non-rim selections always show the installed marker at this point.
            if (rimEditing == false)
            {
                installedSprite.SetActive(true);
            }
            if (rimEditing == true)
            {
                // For rims, a matching type means the installed rim is showing, so the marker is
                // shown and the cost is hidden. Otherwise the install button and the price of the
                // first rim in the set appear.
                if (TheManager.currentRimType == selectedRimType)
                {
                    installedSprite.SetActive(true);
                    costParent.SetActive(false);
                }
                else 
                {
                    installButton.SetActive(true);
                    costParent.SetActive(true);
                    // Price example: the first rim's PartProperties.price goes through partPrice,
                    // and "n0" formats it with group separators and no decimals, so 12500 shows as
                    // 12,500 in an English culture.
                    currentPrice = TheManager.partPrice(currentShowingArray[0].GetComponent<PartProperties>().price);
                    costLabel.text = "" + currentPrice.ToString("n0");
                }
            }
            // The upper background is dimmed to 40% alpha while the selector is open.
            upperBackground.alpha = 0.4f;
            SetActiveButtons(false);
            PartButtonSprite(true);
            // For body parts, the dot parent is shown and shifted so the selected dot is at its
            // origin. The cost label is then set to the raw price of the part at
            // currentArrayNumber, replacing any text set above.
            if (currentTuningType == "BodyParts")
            {
                selectorDotsParent.SetActive(true);
	            DisableSelectorArrow();
	            partSelectorDots.transform.localPosition = new Vector3(0, currentArrayNumber * dotDistance, 0);
	            costLabel.text = "" + currentShowingArray[currentArrayNumber].GetComponent<PartProperties>().price;
            }
            // Visual selections show the currentPrice set by the branch, formatted with "n0".
            if (currentTuningType == "Visual")
            {
            	DisableSelectorArrow();
	            costLabel.text = "" + currentPrice.ToString("n0");
            }
            // Performance selections fade in the info and selector panels, place the selector
            // boxes at currentArrayNumber*170 (0 for package 0), and refresh the performance bars
            // and their change bars.
            if (currentTuningType == "Performance")
            {
                TheManager.AlphaTweener(performanceInfoParent);
	            performanceInfoParent.SetActive(true);
                performanceUnlockedInfoParent.SetActive(true);
                TheManager.AlphaTweener(performanceSelectorParent);
	            performanceSelectorParent.SetActive(true);
	            performanceSelectorBoxesParent.transform.localPosition = new Vector3(0, currentArrayNumber * 170, 0);
	            DisableSelectorArrow();
                SetPerformanceBars();
                SetDeltaPerformanceBars();
            }
        }
        // This check comes before the selectingMain one so that each call advances at most one
        // step. A state that just became installing is not seen as selectingMain, and a state that
        // becomes selectingAlt below is not advanced again in the same call.
        if (currentOperationType == "selectingAlt")
        {
            currentOperationType = "installing";
        }
        // A top-level press moves the state to selectingAlt, so the next press on a sub-entry gets
        // the alt view in the tail.
        if (currentOperationType == "selectingMain")
        {
            currentOperationType = "selectingAlt";
        }
    }	
    #endregion
    #endregion
}
