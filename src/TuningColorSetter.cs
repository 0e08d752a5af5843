using UnityEngine;

/// <summary>
/// The paint picker of the tuning shop. The shop sets paintingType, the material(s) and the start
/// colour; the picker holds the picked colour in color, and ApplyColor puts it, with softness,
/// metallic and transparency, on the materials that paintingType names.
/// </summary>
public class TuningColorSetter : MonoBehaviour
{
    public string paintingType;
    public Color colorToSet;
    public Material materialToSet;
    public Material mattwo;
    public float softness;
    public float metallic;
    public float transparency;
    public HSBColor color;

    /// <summary>
    /// Takes the picker to colorToSet.
    /// </summary>
    public void SetThumpPositions()
    {
        color = HSBColor.FromColor(colorToSet);
    }

    public void ApplyColor()
    {
        Color picked = color.ToColor();
        // The tint slider shows the window alpha times 1.1, so the alpha is that value over 1.1.
        Color tint = new Color(picked.r, picked.g, picked.b, transparency / 1.1f);

        switch (paintingType)
        {
            case "fullBody":
                foreach (Material material in TheManager.BodyPanelMaterials())
                {
                    Paint(material, picked);
                }
                break;
            case "singlePart":
                Paint(materialToSet, picked);
                break;
            case "vinyl":
                foreach (Material material in TheManager.BodyPanelMaterials())
                {
                    material.SetColor("_OverlayColor", new Color(picked.r, picked.g, picked.b, transparency));
                }
                break;
            case "windows":
                TheManager.frontWindowMat.color = tint;
                TheManager.backWindowMat.color = tint;
                TheManager.sideWindowMat.color = tint;
                TheManager.sideBackWindowMat.color = tint;
                break;
            case "windowsSingle":
                materialToSet.color = tint;
                break;
            case "windowsSide":
                materialToSet.color = tint;
                mattwo.color = tint;
                break;
            case "carLed":
                materialToSet.color = picked;
                break;
            case "metallicFull":
                foreach (Material material in TheManager.BodyPanelMaterials())
                {
                    Plate(material);
                }
                break;
            case "metallicSingle":
                Plate(materialToSet);
                break;
        }
    }

    void Paint(Material material, Color picked)
    {
        material.color = picked;
        Plate(material);
    }

    void Plate(Material material)
    {
        material.SetFloat("_Glossiness", softness);
        material.SetFloat("_Metallic", metallic);
    }
}
