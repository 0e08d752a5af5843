using UnityEngine;

/// <summary>
/// A button of the tuning shop's main carousel; its name picks the menu that ClickedCenterButton
/// opens.
/// </summary>
public class MainGarageButtonProperties : MonoBehaviour
{
    public string buttonName;
}
