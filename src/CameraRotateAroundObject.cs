using UnityEngine;

/// <summary>
/// The orbit script on the camera pivot; the shops set reset when they turn the pivot back to
/// its start.
/// </summary>
public class CameraRotateAroundObject : MonoBehaviour
{
    public bool reset;
}
