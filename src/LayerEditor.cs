using UnityEngine;

/// <summary>
/// Moves its object and every child, inactive ones too, to layer layerNo: by itself on start,
/// or when EditLayers is called if callManually is set.
/// </summary>
public class LayerEditor : MonoBehaviour
{
    public bool callManually;
    public int layerNo;

    void Start()
    {
        if (!callManually)
        {
            EditLayers();
        }
    }

    public void EditLayers()
    {
        foreach (Transform child in GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.layer = layerNo;
        }
    }
}
