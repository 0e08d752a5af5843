using UnityEngine;

/// <summary>
/// A button of the tuning shop's part lists; partsNameLocal is the name shown for it.
/// </summary>
public class BodyPartsButton : MonoBehaviour
{
    public string partsNameLocal;
}
