using UnityEngine;

/// <summary>
/// The race scene's manager; the car shop tells it that the player has just bought a first car.
/// </summary>
public class GamePlayManager : MonoBehaviour
{
    public static bool firstTimeCar;
}
