using UnityEngine;

/// <summary>
/// Sits on every part prefab (body parts, rims, tires, roof scoops): the saved ID of the part and
/// its listed price.
/// </summary>
public class PartProperties : MonoBehaviour
{
    public string partNo;
    public int price;
}
