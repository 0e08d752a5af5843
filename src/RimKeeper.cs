using UnityEngine;

/// <summary>
/// The rim holder of a car, shared through TuningManager.currentRimKeeper.
/// </summary>
public class RimKeeper : MonoBehaviour
{
}
