using UnityEngine;

/// <summary>
/// One row of the performance package selector (MenuObjects/PerformancePackage).
/// </summary>
public class PerformancePackageProperties : MonoBehaviour
{
    public UILabel packageNumberLabel;
    public UILabel packageNameLabel;
    public GameObject lockedParent;
    public GameObject installedParent;
}
