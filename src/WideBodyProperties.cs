using UnityEngine;

/// <summary>
/// How far a wide body pushes the wheels out; TheManager.widthFactorForWideBodies turns it into
/// a wheel offset.
/// </summary>
public class WideBodyProperties : MonoBehaviour
{
    public float width;
}
