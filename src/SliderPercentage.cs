using UnityEngine;

/// <summary>
/// Shows a slider's value as a percentage, e.g. 0.55 as "55%".
/// </summary>
public class SliderPercentage : MonoBehaviour
{
    public UISlider slider;
    public UILabel percentageLabel;

    public void UpdateLabel()
    {
        percentageLabel.text = Mathf.RoundToInt(slider.value * 100) + "%";
    }
}
