using UnityEngine;

/// <summary>
/// The anchors of a car prefab: where its body parts, wheels (front left, front right, rear left,
/// rear right) and roof scoop are placed.
/// </summary>
public class PartKeeperSimple : MonoBehaviour
{
    public GameObject partsParentPosition;
    public GameObject[] wheelPositions;
    public Transform roofScoopPosition;
}
