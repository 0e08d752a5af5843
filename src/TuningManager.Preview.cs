/*
 * Builds and switches the 3D preview on the tuning screen. InstantiateRims loads the rim prefabs
 * of every category from Resources and places one copy of each at each of the four wheel positions
 * of currentPartKeeper. Only the car's current rim is left active, and the showingRims arrays are
 * pointed at that category's arrays. UpdateShowingRim, SetRimSize and UpdateShowingPart then
 * toggle or scale objects by index through those shared arrays. Each toggle expects
 * currentArrayNumber to have already been moved by currentDirection. SetRimSize and
 * UpdateTireSizeButton read the tires, tireIDs and per-wheel tire arrays that InstantiateTires
 * fills, so InstantiateTires has to run before them.
 */
using UnityEngine;

public partial class TuningManager : MonoBehaviour
{

	/// <summary>
	/// Creates every rim in every category up front, so browsing later only flips active flags and
	/// never instantiates. Calling this again adds a second full set of objects under the same
	/// wheel positions.
	/// </summary>
	public void InstantiateRims()
	{
		selectedRimType = TheManager.currentRimType;
		// Resources.LoadAll returns every GameObject under the folder, and the order of that array
		// is what every later rim index refers to.
		standardRims= Resources.LoadAll<GameObject>("Wheels/Rims/Street/");
		racingRims= Resources.LoadAll<GameObject>("Wheels/Rims/Racing/");
		classicRims= Resources.LoadAll<GameObject>("Wheels/Rims/Classic/");
		deepRims= Resources.LoadAll<GameObject>("Wheels/Rims/Deep/");
		futuristicRims= Resources.LoadAll<GameObject>("Wheels/Rims/Futuristic/");

		// A stock rim is a single prefab loaded by ID, and its slot is index 0. The stockRim
		// arrays are written at [0] and never allocated here, so each must already hold at least
		// one element.
		if(TheManager.currentRimType == "Stock")
		{
			stockRim = Resources.Load<GameObject>("Wheels/Rims/Stock/"+TheManager.currentRimID);
			currentArrayNumber = 0;
			currentRimArrayNumber = 0;
			currentArrayNumberToRemember = currentRimArrayNumber;
			// Wheel positions 0 and 2 take identity rotation. Positions 1 and 3 are turned 180
			// degrees about Y, mirroring the rim for the other side. The same pattern repeats for
			// every rim and tire below.
			stockRimFL[0]=Instantiate(stockRim,currentPartKeeper.wheelPositions[0].transform.position, Quaternion.Euler (0f, 0f, 0f), currentPartKeeper.wheelPositions[0].transform);
			stockRimFR[0]=Instantiate(stockRim, currentPartKeeper.wheelPositions[1].transform.position, Quaternion.Euler (0f, 180f, 0f), currentPartKeeper.wheelPositions[1].transform);
			stockRimRL[0]=Instantiate(stockRim,currentPartKeeper.wheelPositions[2].transform.position, Quaternion.Euler (0f, 0f, 0f), currentPartKeeper.wheelPositions[2].transform);
			stockRimRR[0]=Instantiate(stockRim, currentPartKeeper.wheelPositions[3].transform.position, Quaternion.Euler (0f, 180f, 0f), currentPartKeeper.wheelPositions[3].transform);
			showingRimsFL = stockRimFL;
			showingRimsFR = stockRimFR;
			showingRimsRL = stockRimRL;
			showingRimsRR = stockRimRR;
		}		
		
		// rimsFL and its siblings are scratch arrays. Each category block allocates new ones
		// before filling them, so the category fields assigned after each loop keep separate
		// arrays. Reusing the old arrays would make every category alias the last one filled.
		rimsFL = new GameObject[standardRims.Length];
		rimsFR = new GameObject[standardRims.Length];
		rimsRL = new GameObject[standardRims.Length];
		rimsRR = new GameObject[standardRims.Length];
		// Each prefab becomes four scene objects, so six street rims give 24 instances, and all of
		// them are kept.
		for (i=0;i<standardRims.Length;i++)
		{
			rimsFL[i]= Instantiate(standardRims[i],currentPartKeeper.wheelPositions[0].transform.position, Quaternion.Euler (0f, 0f, 0f), currentPartKeeper.wheelPositions[0].transform);
			rimsFR[i] = Instantiate(standardRims[i], currentPartKeeper.wheelPositions[1].transform.position, Quaternion.Euler (0f, 180f, 0f), currentPartKeeper.wheelPositions[1].transform);
			rimsRL[i] = Instantiate(standardRims[i],currentPartKeeper.wheelPositions[2].transform.position, Quaternion.Euler (0f, 0f, 0f), currentPartKeeper.wheelPositions[2].transform);
			rimsRR[i] = Instantiate(standardRims[i], currentPartKeeper.wheelPositions[3].transform.position, Quaternion.Euler (0f, 180f, 0f), currentPartKeeper.wheelPositions[3].transform);
			if(TheManager.currentRimType == "Street")
			{
				// The prefab's partNo is compared with currentRimID. If no prefab matches, the
				// three index fields keep whatever values they held before. If two match, both
				// stay active and the index ends on the later one.
				if(standardRims[i].GetComponent<PartProperties>().partNo == TheManager.currentRimID)
				{
					rimsFL[i].SetActive(true);
					rimsFR[i].SetActive(true);
					rimsRL[i].SetActive(true);
					rimsRR[i].SetActive(true);
					// The browsing index and the remembered index start equal. A later step can
					// then move currentArrayNumber while currentArrayNumberToRemember still names
					// the fitted rim.
					currentArrayNumber = i;
					currentRimArrayNumber = i;
					currentArrayNumberToRemember = currentRimArrayNumber;
				}
				else
				{
					rimsFL[i].SetActive(false);
					rimsFR[i].SetActive(false);
					rimsRL[i].SetActive(false);
					rimsRR[i].SetActive(false);
				}
			}
			else
			{
				// Categories other than the current type are created hidden, so only one rim per
				// wheel is visible after the method ends.
				rimsFL[i].SetActive(false);
				rimsFR[i].SetActive(false);
				rimsRL[i].SetActive(false);
				rimsRR[i].SetActive(false);
			}
		}
		standardRimsFL = rimsFL;
		standardRimsFR = rimsFR;
		standardRimsRL = rimsRL;
		standardRimsRR = rimsRR;


		rimsFL = new GameObject[racingRims.Length];
		rimsFR = new GameObject[racingRims.Length];
		rimsRL = new GameObject[racingRims.Length];
		rimsRR = new GameObject[racingRims.Length];
		for (i=0;i<racingRims.Length;i++)
		{
			rimsFL[i]= Instantiate(racingRims[i],currentPartKeeper.wheelPositions[0].transform.position, Quaternion.Euler (0f, 0f, 0f), currentPartKeeper.wheelPositions[0].transform);
			rimsFR[i] = Instantiate(racingRims[i], currentPartKeeper.wheelPositions[1].transform.position, Quaternion.Euler (0f, 180f, 0f), currentPartKeeper.wheelPositions[1].transform);
			rimsRL[i] = Instantiate(racingRims[i],currentPartKeeper.wheelPositions[2].transform.position, Quaternion.Euler (0f, 0f, 0f), currentPartKeeper.wheelPositions[2].transform);
			rimsRR[i] = Instantiate(racingRims[i], currentPartKeeper.wheelPositions[3].transform.position, Quaternion.Euler (0f, 180f, 0f), currentPartKeeper.wheelPositions[3].transform);
			if(TheManager.currentRimType == "Racing")
			{
				if(racingRims[i].GetComponent<PartProperties>().partNo == TheManager.currentRimID)
				{
					rimsFL[i].SetActive(true);
					rimsFR[i].SetActive(true);
					rimsRL[i].SetActive(true);
					rimsRR[i].SetActive(true);
					currentArrayNumber = i;
					currentRimArrayNumber = i;
					currentArrayNumberToRemember = currentRimArrayNumber;
				}
				else
				{
					rimsFL[i].SetActive(false);
					rimsFR[i].SetActive(false);
					rimsRL[i].SetActive(false);
					rimsRR[i].SetActive(false);
				}
			}
			else
			{
				rimsFL[i].SetActive(false);
				rimsFR[i].SetActive(false);
				rimsRL[i].SetActive(false);
				rimsRR[i].SetActive(false);
			}
		}
		racingRimsFL = rimsFL;
		racingRimsFR = rimsFR;
		racingRimsRL = rimsRL;
		racingRimsRR = rimsRR;

		rimsFL = new GameObject[classicRims.Length];
		rimsFR = new GameObject[classicRims.Length];
		rimsRL = new GameObject[classicRims.Length];
		rimsRR = new GameObject[classicRims.Length];
		for (i=0;i<classicRims.Length;i++)
		{
			rimsFL[i]= Instantiate(classicRims[i],currentPartKeeper.wheelPositions[0].transform.position, Quaternion.Euler (0f, 0f, 0f), currentPartKeeper.wheelPositions[0].transform);
			rimsFR[i] = Instantiate(classicRims[i], currentPartKeeper.wheelPositions[1].transform.position, Quaternion.Euler (0f, 180f, 0f), currentPartKeeper.wheelPositions[1].transform);
			rimsRL[i] = Instantiate(classicRims[i],currentPartKeeper.wheelPositions[2].transform.position, Quaternion.Euler (0f, 0f, 0f), currentPartKeeper.wheelPositions[2].transform);
			rimsRR[i] = Instantiate(classicRims[i], currentPartKeeper.wheelPositions[3].transform.position, Quaternion.Euler (0f, 180f, 0f), currentPartKeeper.wheelPositions[3].transform);
			if(TheManager.currentRimType == "Classic")
			{
				if(classicRims[i].GetComponent<PartProperties>().partNo == TheManager.currentRimID)
				{
					rimsFL[i].SetActive(true);
					rimsFR[i].SetActive(true);
					rimsRL[i].SetActive(true);
					rimsRR[i].SetActive(true);
					currentArrayNumber = i;
					currentRimArrayNumber = i;
					currentArrayNumberToRemember = currentRimArrayNumber;
				}
				else
				{
					rimsFL[i].SetActive(false);
					rimsFR[i].SetActive(false);
					rimsRL[i].SetActive(false);
					rimsRR[i].SetActive(false);
				}
			}
			else
			{
				rimsFL[i].SetActive(false);
				rimsFR[i].SetActive(false);
				rimsRL[i].SetActive(false);
				rimsRR[i].SetActive(false);
			}
		}
		classicRimsFL = rimsFL;
		classicRimsFR = rimsFR;
		classicRimsRL = rimsRL;
		classicRimsRR = rimsRR;
		// The Deep category follows the same allocate, instantiate, match and store pattern as the
		// blocks above.
		rimsFL = new GameObject[deepRims.Length];

		rimsFR = new GameObject[deepRims.Length];
		rimsRL = new GameObject[deepRims.Length];
		rimsRR = new GameObject[deepRims.Length];
		for (i=0;i<deepRims.Length;i++)
		{
			rimsFL[i]= Instantiate(deepRims[i],currentPartKeeper.wheelPositions[0].transform.position, Quaternion.Euler (0f, 0f, 0f), currentPartKeeper.wheelPositions[0].transform);
			rimsFR[i] = Instantiate(deepRims[i], currentPartKeeper.wheelPositions[1].transform.position, Quaternion.Euler (0f, 180f, 0f), currentPartKeeper.wheelPositions[1].transform);
			rimsRL[i] = Instantiate(deepRims[i],currentPartKeeper.wheelPositions[2].transform.position, Quaternion.Euler (0f, 0f, 0f), currentPartKeeper.wheelPositions[2].transform);
			rimsRR[i] = Instantiate(deepRims[i], currentPartKeeper.wheelPositions[3].transform.position, Quaternion.Euler (0f, 180f, 0f), currentPartKeeper.wheelPositions[3].transform);
			if(TheManager.currentRimType == "Deep")
			{
				if(deepRims[i].GetComponent<PartProperties>().partNo == TheManager.currentRimID)
				{
					rimsFL[i].SetActive(true);
					rimsFR[i].SetActive(true);
					rimsRL[i].SetActive(true);
					rimsRR[i].SetActive(true);
					currentArrayNumber = i;
					currentRimArrayNumber = i;
					currentArrayNumberToRemember = currentRimArrayNumber;
				}
				else
				{
					rimsFL[i].SetActive(false);
					rimsFR[i].SetActive(false);
					rimsRL[i].SetActive(false);
					rimsRR[i].SetActive(false);
				}
			}
			else
			{
				rimsFL[i].SetActive(false);
				rimsFR[i].SetActive(false);
				rimsRL[i].SetActive(false);
				rimsRR[i].SetActive(false);
			}
		}
		deepRimsFL = rimsFL;
		deepRimsFR = rimsFR;
		deepRimsRL = rimsRL;
		deepRimsRR = rimsRR;

		rimsFL = new GameObject[futuristicRims.Length];
		rimsFR = new GameObject[futuristicRims.Length];
		rimsRL = new GameObject[futuristicRims.Length];
		rimsRR = new GameObject[futuristicRims.Length];
		for (i=0;i<futuristicRims.Length;i++)
		{
			rimsFL[i]= Instantiate(futuristicRims[i],currentPartKeeper.wheelPositions[0].transform.position, Quaternion.Euler (0f, 0f, 0f), currentPartKeeper.wheelPositions[0].transform);
			rimsFR[i] = Instantiate(futuristicRims[i], currentPartKeeper.wheelPositions[1].transform.position, Quaternion.Euler (0f, 180f, 0f), currentPartKeeper.wheelPositions[1].transform);
			rimsRL[i] = Instantiate(futuristicRims[i],currentPartKeeper.wheelPositions[2].transform.position, Quaternion.Euler (0f, 0f, 0f), currentPartKeeper.wheelPositions[2].transform);
			rimsRR[i] = Instantiate(futuristicRims[i], currentPartKeeper.wheelPositions[3].transform.position, Quaternion.Euler (0f, 180f, 0f), currentPartKeeper.wheelPositions[3].transform);
			if(TheManager.currentRimType == "Futuristic")
			{
				if(futuristicRims[i].GetComponent<PartProperties>().partNo == TheManager.currentRimID)
				{
					rimsFL[i].SetActive(true);
					rimsFR[i].SetActive(true);
					rimsRL[i].SetActive(true);
					rimsRR[i].SetActive(true);
					currentArrayNumber = i;
					currentRimArrayNumber = i;
					currentArrayNumberToRemember = currentRimArrayNumber;
				}
				else
				{
					rimsFL[i].SetActive(false);
					rimsFR[i].SetActive(false);
					rimsRL[i].SetActive(false);
					rimsRR[i].SetActive(false);
				}
			}
			else
			{
				rimsFL[i].SetActive(false);
				rimsFR[i].SetActive(false);
				rimsRL[i].SetActive(false);
				rimsRR[i].SetActive(false);
			}
		}
		futuristicRimsFL = rimsFL;
		futuristicRimsFR = rimsFR;
		futuristicRimsRL = rimsRL;
		futuristicRimsRR = rimsRR;




		// The showing arrays become aliases of one category's arrays, so toggling through them
		// changes that category's objects. A type matching none of these strings and not "Stock"
		// leaves the showing arrays as they were.
		if (TheManager.currentRimType == "Street")
		{
			showingRimsFL = standardRimsFL;
			showingRimsFR = standardRimsFR;
			showingRimsRL = standardRimsRL;
			showingRimsRR = standardRimsRR;
		}
		if (TheManager.currentRimType == "Racing")
		{
			showingRimsFL = racingRimsFL;
			showingRimsFR = racingRimsFR;
			showingRimsRL = racingRimsRL;
			showingRimsRR = racingRimsRR;
		}
		if (TheManager.currentRimType == "Classic")
		{
			showingRimsFL = classicRimsFL;
			showingRimsFR = classicRimsFR;
			showingRimsRL = classicRimsRL;
			showingRimsRR = classicRimsRR;
		}
		if (TheManager.currentRimType == "Deep")
		{
			showingRimsFL = deepRimsFL;
			showingRimsFR = deepRimsFR;
			showingRimsRL = deepRimsRL;
			showingRimsRR = deepRimsRR;
		}
		if (TheManager.currentRimType == "Futuristic")
		{
			showingRimsFL = futuristicRimsFL;
			showingRimsFR = futuristicRimsFR;
			showingRimsRL = futuristicRimsRL;
			showingRimsRR = futuristicRimsRR;
		}

	}

	/// <summary>
	/// Expects currentArrayNumber to have already moved by currentDirection. With direction +1 and
	/// a new index of 3, rim 2 is hidden and rim 3 shown. With direction 0 both indices are the
	/// same rim, and it ends active because activation comes second. Both indices must lie inside
	/// the showing arrays.
	/// </summary>
	public void UpdateShowingRim()
	{
		showingRimsFL[currentArrayNumber - currentDirection].SetActive(false);
		showingRimsFR[currentArrayNumber - currentDirection].SetActive(false);
		showingRimsRL[currentArrayNumber - currentDirection].SetActive(false);
		showingRimsRR[currentArrayNumber - currentDirection].SetActive(false);
		showingRimsFL[currentArrayNumber].SetActive(true);
		showingRimsFR[currentArrayNumber].SetActive(true);
		showingRimsRL[currentArrayNumber].SetActive(true);
		showingRimsRR[currentArrayNumber].SetActive(true);
	}

	//this one instantiates all tires
	public void InstantiateTires()
	{
		// The tire folder is picked by currentTireType. Every tire is instantiated on all four
		// wheels and none is hidden here, so all of them stay visible until SetRimSize runs.
		tires = Resources.LoadAll<GameObject>("Wheels/Tires/"+TheManager.currentTireType+"/");
		tiresFL = new GameObject[tires.Length];
		tiresFR = new GameObject[tires.Length];
		tiresRL = new GameObject[tires.Length];
		tiresRR = new GameObject[tires.Length];
		// tireIDs is parallel to tires by index and lets SetRimSize find the copies for a size ID
		// without calling GetComponent again.
		tireIDs = new string[tires.Length];

		for (i=0;i<tires.Length;i++)
		{
			tiresFL[i]= Instantiate(tires[i],currentPartKeeper.wheelPositions[0].transform.position, Quaternion.Euler (0f, 0f, 0f), currentPartKeeper.wheelPositions[0].transform);
			tiresFR[i] = Instantiate(tires[i], currentPartKeeper.wheelPositions[1].transform.position, Quaternion.Euler (0f, 180f, 0f), currentPartKeeper.wheelPositions[1].transform);
			tiresRL[i] = Instantiate(tires[i],currentPartKeeper.wheelPositions[2].transform.position, Quaternion.Euler (0f, 0f, 0f), currentPartKeeper.wheelPositions[2].transform);
			tiresRR[i] = Instantiate(tires[i], currentPartKeeper.wheelPositions[3].transform.position, Quaternion.Euler (0f, 180f, 0f), currentPartKeeper.wheelPositions[3].transform);
			tireIDs[i] = tires[i].GetComponent<PartProperties>().partNo;
		}
	}

	/// <summary>
	/// Shows only the tires whose ID equals tireSizeID and scales the current category's rims by
	/// the factor TheManager gives for that ID.
	/// </summary>
	private void SetRimSize(string tireSizeID)
	{
		float rimSize = TheManager.CurrentRimSize(tireSizeID);
		selectedTireSizeID = tireSizeID;
		for (i=0;i<tires.Length;i++)
		{
			if(tireIDs[i] == tireSizeID)
			{
				
				tiresFL[i].SetActive(true);
				tiresFR[i].SetActive(true);
				tiresRL[i].SetActive(true);
				tiresRR[i].SetActive(true);
			}
			// This condition is the exact opposite of the one above, so every tire ends either
			// shown or hidden. An ID matching no entry hides all tires.
			if(tireIDs[i] != tireSizeID)
			{
				tiresFL[i].SetActive(false);
				tiresFR[i].SetActive(false);
				tiresRL[i].SetActive(false);
				tiresRR[i].SetActive(false);
			}
		}

		// Every rim in the showing category is scaled, not just the active one, so browsing within
		// that category keeps the size. Rims in other categories keep their earlier scale. X stays
		// 1 while Y and Z take the factor, so a factor of 1.1 gives (1, 1.1, 1.1).
		for (i=0;i<showingRimsFL.Length;i++)
		{
			showingRimsFL[i].transform.localScale = new Vector3(1, rimSize, rimSize);
			showingRimsFR[i].transform.localScale = new Vector3(1, rimSize, rimSize);
			showingRimsRL[i].transform.localScale = new Vector3(1, rimSize, rimSize);
			showingRimsRR[i].transform.localScale = new Vector3(1, rimSize, rimSize);
		}
	}


	public void UpdateTireSizeButton()
	{
		
		// currentTireSizeArrayNumber indexes tireIDs and must lie between 0 and tires.Length - 1.
		SetRimSize(tireIDs[currentTireSizeArrayNumber]);
	}

	/// <summary>
	/// Uses the same hide-previous, show-current step as UpdateShowingRim, applied to whichever
	/// part array is being browsed.
	/// </summary>
	public void UpdateShowingPart()
	{
		currentShowingArray[currentArrayNumber - currentDirection].SetActive(false);
		currentShowingArray[currentArrayNumber].SetActive(true);

		//specific function for wide bodies
		if(currentPartsName == "WIDE BODIES")
		{
			// Wheel positions shift by the change in width, not the new width, so repeated
			// switching does not pile up offsets. From width 2 to 3 with a factor of 0.05,
			// posFactors is (0.05, 0, 0), positions 0 and 2 move -0.05 in local X, and positions 1
			// and 3 move +0.05. Both objects need a WideBodyProperties component.
			currentWideBodyWidth = currentShowingArray[currentArrayNumber].GetComponent<WideBodyProperties>().width;
			float previousWidebodyWidth = currentShowingArray[currentArrayNumber - currentDirection].GetComponent<WideBodyProperties>().width;
			Vector3 posFactors = new Vector3(currentWideBodyWidth * TheManager.widthFactorForWideBodies, 0, 0);
			posFactors = posFactors-new Vector3(previousWidebodyWidth * TheManager.widthFactorForWideBodies, 0, 0);
			currentPartKeeper.wheelPositions[0].transform.localPosition = currentPartKeeper.wheelPositions[0].transform.localPosition - posFactors;
			currentPartKeeper.wheelPositions[1].transform.localPosition = currentPartKeeper.wheelPositions[1].transform.localPosition + posFactors;
			currentPartKeeper.wheelPositions[2].transform.localPosition = currentPartKeeper.wheelPositions[2].transform.localPosition - posFactors;
			currentPartKeeper.wheelPositions[3].transform.localPosition = currentPartKeeper.wheelPositions[3].transform.localPosition + posFactors;
		}
	}

	public void UpdateShowingTexture()
	{
		// Only the "Vinyls" texture type changes anything here; any other value leaves the
		// materials untouched.
		if(currentTextureSelectingType == "Vinyls")
		{
			// Index 0 hides the colour setter and any other index shows it. The activeInHierarchy
			// checks call SetActive only when the state actually changes.
			if(!colorSetterParent.activeInHierarchy && (currentArrayNumber != 0))
			{
				colorSetterParent.SetActive(true);
			}
			if(colorSetterParent.activeInHierarchy && (currentArrayNumber == 0))
			{
				colorSetterParent.SetActive(false);
			}
			// The same overlay texture goes into the "_OverlayMainTex" slot of eight body
			// materials, so every panel shows the selected vinyl together.
			TheManager.backBumperMat.SetTexture ("_OverlayMainTex", currentShowingTextures[currentArrayNumber]);
			TheManager.frontBumperMat.SetTexture ("_OverlayMainTex", currentShowingTextures[currentArrayNumber]);
			TheManager.sidePanelMat.SetTexture ("_OverlayMainTex", currentShowingTextures[currentArrayNumber]);
			TheManager.wideBodyMat.SetTexture ("_OverlayMainTex", currentShowingTextures[currentArrayNumber]);
			TheManager.doorMat.SetTexture ("_OverlayMainTex", currentShowingTextures[currentArrayNumber]);
			TheManager.hoodMat.SetTexture ("_OverlayMainTex", currentShowingTextures[currentArrayNumber]);
			TheManager.roofMat.SetTexture ("_OverlayMainTex", currentShowingTextures[currentArrayNumber]);
			TheManager.bagMat.SetTexture ("_OverlayMainTex", currentShowingTextures[currentArrayNumber]);
			// Each vinyl change resets the colour to white. The thumb positions are then synced to
			// that colour before ApplyColor pushes it out.
			tuningColorSetter.color = HSBColor.FromColor(Color.white);
			tuningColorSetter.SetThumpPositions();
			tuningColorSetter.ApplyColor();
		}
	}
		
	/// <summary>
	/// Both arrows are re-enabled first, then the one at a boundary is switched off. With a single
	/// button, index 0 is both the first and the last, so both arrows end disabled.
	/// </summary>
	public void DisableUpperArrows()
	{
		bodyPartsLeftArrow.isEnabled = true;
		bodyPartsRightArrow.isEnabled = true;

		if(currentBodyButtonNumber == currentShowingButtons.Length-1)
		{
			bodyPartsRightArrow.isEnabled = false;
		}
		if(currentBodyButtonNumber == 0)
		{
			bodyPartsLeftArrow.isEnabled = false;
		}
	}
}
