using UnityEngine;

/// <summary>
/// The upper bar of the menus, referenced by the car shop.
/// </summary>
public class UpBarKeeper : MonoBehaviour
{
}
