/*
 * Builds a shop manager's scene by reflection, drives it through clicks and reports what it shows.
 * Open adds the manager to an inactive root and calls Fill, which makes an object for each public
 * GameObject or Component field, adds the components listed for that field's name, hides the names
 * in hidden and nests the pairs in parents; it then activates the root and runs frames. Click sets
 * a field or invokes a method by name and runs frames again. Report reads the same public fields,
 * so Open must come first: it resets EngineLoop and fills what Click and Report touch.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The host's part of a screen: builds the scene a shop's manager expects, as the engine's scene
/// file would, activates it, performs clicks and reports what the screen shows.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Seconds of frames run after opening and after each click, so that effects started by a step
    /// advance before the next step or the report.
    /// </summary>
    public const float ClickSeconds = 2f;

    // Components the scripts look up on the objects in their fields, by field name.
    static readonly Dictionary<string, Type[]> components = new Dictionary<string, Type[]>
    {
        { "turnTable", new[] { typeof(MeshRenderer) } },
        { "turnTable2", new[] { typeof(MeshRenderer) } },
        { "confirmationParent", new[] { typeof(UIPanel) } },
        { "confirmParent", new[] { typeof(UIPanel) } },
        { "notEnoughCashParent", new[] { typeof(UIPanel) } },
        { "unlockCarConfirmationParent", new[] { typeof(UIPanel) } },
        { "unlockedParent", new[] { typeof(UIPanel) } },
        { "unlockPerformanceConfirmation", new[] { typeof(UIPanel) } },
        { "allButtonsScrollObject", new[] { typeof(UIPanel) } },
        { "lockedParent", new[] { typeof(UIWidget) } },
        { "rewardedVideoAskPivot", new[] { typeof(UIWidget) } },
        { "rewardedAdAskPivot", new[] { typeof(UIWidget) } },
        { "unlockedPivot", new[] { typeof(UIWidget) } },
        { "purchasedParent", new[] { typeof(TweenAlpha) } },
        { "mainButtonsParent", new[] { typeof(TweenAlpha) } },
        { "PartButtonSpriteOne", new[] { typeof(TweenAlpha) } },
        { "deliverButton", new[] { typeof(UIButton) } },
        { "installButton", new[] { typeof(UIButton) } },
        { "softnessSlider", new[] { typeof(UISlider) } },
        { "windowTintSlider", new[] { typeof(UISlider) } },
        { "cameraRotatePivot", new[] { typeof(CameraRotateAroundObject) } },
        { "renderedTextureObject", new[] { typeof(UITexture) } },
        { "mainCamera", new[] { typeof(BlurOptimized) } },
    };

    // Objects the scene holds hidden until the scripts show them.
    static readonly HashSet<string> hidden = new HashSet<string>
    {
        "confirmationParent", "purchasedParent", "lockedParent", "startFader", "deliverLockedSprite",
        "notEnoughCashParent", "notEnoughCashPivot", "cameraAroundButton", "lookMenuParent",
        "rewardedAdSuccesParent", "unlockCarConfirmationParent", "unlockedParent", "rewardedVideoAskPivot",
        "secondaryLight",
        "confirmParent", "tuningParent", "colorSetterParent", "costParent", "installButton", "installedSprite",
        "selectorDotsParent", "performanceInfoParent", "performanceLockedInfoParent", "performanceUnlockedInfoParent",
        "performanceSelectorParent", "metallicParent", "windowTintSlider", "softnessSlider", "rimSizeSetterParent",
        "mainAdvisorArrow", "selectAdvisorArrow", "selectedAdvisorArrow", "installAdvisorArrow", "swipeAdvisorParent",
        "rewardedSuccessParent", "rewardedAdAskPivot", "unlockPerformanceConfirmation", "clickedSprite",
        "cameraRotateButtonObject", "installRotateButton", "PartButtonSpriteDark", "bodyPartButtonsParent",
        "rimButtonsParent", "visualMainButtonsParent", "bodyPaintingButtonsParent", "vinylButtonsParent",
        "wheelPaintingButtonsParent", "windowsButtonsParent", "metalPlatingButtonsParent", "performanceButtonsParent",
    };

    // Pivots, effects and selector arrows sit inside the panel that shows them.
    static readonly Dictionary<string, string> parents = new Dictionary<string, string>
    {
        { "confirmationPivot", "confirmationParent" }, { "notEnoughCashPivot", "notEnoughCashParent" },
        { "rewardedVideoAskPivot", "notEnoughCashParent" }, { "purchasedPivot", "purchasedParent" },
        { "vortex", "purchasedParent" }, { "unlockCarConfirmationPivot", "unlockCarConfirmationParent" },
        { "unlockedPivot", "unlockedParent" }, { "unlockedVortex", "unlockedParent" }, { "confirmPivot", "confirmParent" },
        { "bankAskPivot", "notEnoughCashParent" }, { "rewardedAdAskPivot", "notEnoughCashParent" },
        { "unlockPerformanceConfirmationPivot", "unlockPerformanceConfirmation" },
        { "selectorUpArrow", "selectorDotsParent" }, { "selectorDownArrow", "selectorDotsParent" },
        { "partSelectorDots", "selectorDotsParent" },
    };

    // The tuning shop's button lists: the field, the parent it sits in and the button names.
    static readonly string[][] buttonLists =
    {
        new[] { "bodyPartButtons", "bodyPartButtonsParent", "REAR BUMPERS", "FRONT BUMPERS", "SIDE SKIRTS", "WIDE BODIES", "HOODS", "ROOF SCOOPS", "SPOILERS", "RIMS" },
        new[] { "rimButtons", "rimButtonsParent", "STREET RIMS", "RACING RIMS", "CLASSIC RIMS", "DEEP DISH RIMS", "FUTURISTIC RIMS" },
        new[] { "visualMainButtons", "visualMainButtonsParent", "BASE PAINT", "VINYLS", "WINDOW TINT", "LEDS", "METAL PLATING" },
        new[] { "bodyPaintingButtons", "bodyPaintingButtonsParent", "FULL-BODY PAINT", "RIM PAINT", "CALIPER PAINT", "SPOILER PAINT", "ROOF SCOOP PAINT", "HOOD PAINT", "ROOF PAINT", "TRUNK LID PAINT", "WIDE BODY PAINT", "REAR BUMPER PAINT", "FRONT BUMPER PAINT", "DOORS PAINT", "SIDE SKIRTS PAINT", "HOOD INLET PAINT" },
        new[] { "vinylButtons", "vinylButtonsParent", "PLAIN VINYLS", "LEGENDARY VINYLS", "CAMOUFLAGE VINYLS" },
        new[] { "windowsButtons", "windowsButtonsParent", "FULL WINDOW TINT", "FRONT WINDOW TINT", "REAR WINDOW TINT", "SIDE WINDOW TINT" },
        new[] { "metalPlatingButtons", "metalPlatingButtonsParent", "FULL-BODY METAL", "RIMS METAL", "SPOILER METAL", "ROOF SCOOP METAL", "HOOD METAL", "ROOF METAL", "TRUNK LID METAL", "WIDE BODY METAL", "REAR BUMPER METAL", "FRONT BUMPER METAL", "DOORS METAL", "SIDE SKIRTS METAL", "HOOD INLET METAL" },
        new[] { "performanceButtons", "performanceButtonsParent", "ENGINE", "TRANSMISSION", "GEARBOX", "NITROUS OXIDE", "TURBOCHARGER", "SUPERCHARGER", "STEERING SYSTEM", "TIRES", "SUSPENSIONS", "BRAKES", "ECU" },
    };

    /// <summary>
    /// Names of the carousel buttons made for buttonSprites; the first one also becomes
    /// buttonNameLabel's starting text.
    /// </summary>
    static readonly string[] mainButtons = { "BODY PARTS", "VISUAL", "PERFORMANCE" };

    /// <summary>
    /// Builds and starts the screen "CarShop" or "TuningShop", then runs ClickSeconds of frames.
    /// </summary>
    public static MonoBehaviour Open(string screen)
    {
        // The invariant culture makes number text independent of the machine's locale, so "0.5"
        // always means one half.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        EngineLoop.Reset();

        GameObject root = new GameObject(screen);
        // The root stays inactive while Fill runs, so the manager's activation callbacks wait
        // until every field is set; SetActive(true) below starts it.
        root.SetActive(false);
        MonoBehaviour manager;

        if (screen == "CarShop")
        {
            manager = root.AddComponent<CarShopManager>();
        }
        else if (screen == "TuningShop")
        {
            manager = root.AddComponent<TuningManager>();
        }
        else
        {
            // Any other screen name throws before any field is filled.
            throw new ArgumentException("unknown screen " + screen + ": CarShop or TuningShop");
        }

        Fill(manager);
        root.SetActive(true);
        // Gives the opening tweens and coroutines time to run before the first click.
        EngineLoop.Run(ClickSeconds);
        return manager;
    }

    /// <summary>
    /// Gives every public instance field a value by its type. GameObject and Component fields get
    /// new scene objects, AudioClip fields get a clip and null strings or arrays get empty ones. It
    /// then nests children, sets shared values and, for the tuning shop, builds the button lists.
    /// </summary>
    static void Fill(MonoBehaviour manager)
    {
        // Maps each field name to the object made for it, active or hidden; the parenting and
        // button-list steps below look objects up here.
        Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
        FieldInfo[] fields = manager.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);

        foreach (FieldInfo field in fields)
        {
            // Component fields include Transform and the manager's own script types.
            if (field.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(field.FieldType))
            {
                GameObject sceneObject = new GameObject(field.Name);
                objects[field.Name] = sceneObject;
                List<Type> types = new List<Type>();

                // Every GameObject already has a Transform, and a plain GameObject field needs no
                // component, so only other component types are added. GetComponent below then
                // finds them.
                if (field.FieldType != typeof(GameObject) && field.FieldType != typeof(Transform))
                {
                    types.Add(field.FieldType);
                }

                // Adds extra components that scripts fetch from this object; for example,
                // turnTable also gets a MeshRenderer.
                if (components.ContainsKey(field.Name))
                {
                    types.AddRange(components[field.Name]);
                }

                foreach (Type type in types)
                {
                    Add(sceneObject, type);
                }

                // Names in hidden start inactive, for example confirmationParent; all other
                // objects start active.
                sceneObject.SetActive(!hidden.Contains(field.Name));
                // A Component field receives the component of its own type, so a Transform field
                // gets the object's transform.
                field.SetValue(manager, field.FieldType == typeof(GameObject) ? sceneObject : sceneObject.GetComponent(field.FieldType));
            }
            else if (field.FieldType == typeof(AudioClip))
            {
                // 441000 samples at 44100 Hz on one channel make a clip ten seconds long.
                field.SetValue(manager, AudioClip.Create(field.Name, 441000, 1, 44100, false));
            }
            else if (field.GetValue(manager) == null && field.FieldType == typeof(string))
            {
                // Only null strings and arrays are replaced, so values from field initializers
                // stay; fields of other types keep their defaults.
                field.SetValue(manager, "");
            }
            else if (field.GetValue(manager) == null && field.FieldType.IsArray)
            {
                field.SetValue(manager, Array.CreateInstance(field.FieldType.GetElementType(), 0));
            }
        }

        // Parenting waits until every object exists, because a parent's field can come after its
        // child's. Pairs whose child field the manager lacks are skipped. With false, SetParent
        // keeps the child's local position.
        foreach (KeyValuePair<string, string> child in parents)
        {
            if (objects.ContainsKey(child.Key))
            {
                objects[child.Key].transform.SetParent(objects[child.Value].transform, false);
            }
        }

        // Set ignores names the manager does not declare, so these values reach only the shop that
        // has the field.
        Set(manager, "packageCount", 6);
        Set(manager, "packageDistance", 170f);
        Set(manager, "carBodyMaterials", new Material[] { TheManager.backBumperMat, TheManager.frontBumperMat, TheManager.sidePanelMat, TheManager.wideBodyMat, TheManager.doorMat, TheManager.hoodMat, TheManager.roofMat, TheManager.bagMat, TheManager.spoilerMat, TheManager.hoodInletMat, TheManager.roofScoopMat });

        if (manager is CarShopManager)
        {
            // One hidden icon per league from 1 upward: leagues holds 11 names, so Range(1, 10)
            // makes LeagueIcon1 to LeagueIcon10. NO LEAGUE gets no icon.
            Set(manager, "leagueIcons", Enumerable.Range(1, TheManager.leagues.Length - 1).Select(level => Hidden("LeagueIcon" + level)).ToArray());
        }
        else
        {
            foreach (string[] list in buttonLists)
            {
                // Entry 0 is the field and entry 1 its parent's field; Skip(2) leaves the button
                // names. For example, rimButtons gets five buttons under rimButtonsParent.
                Set(manager, list[0], list.Skip(2).Select(name => Button(name, objects[list[1]])).ToArray());
                Add(objects[list[1]], typeof(UICenterOnChild));
            }

            Set(manager, "buttonSprites", mainButtons.Select(name => MainButton(name, objects["buttonSpriteParent"])).ToArray());
            // The label starts on BODY PARTS, the name of buttonSprites[0].
            objects["buttonNameLabel"].GetComponent<UILabel>().text = mainButtons[0];
            // The percentage object already carries a SliderPercentage, because Fill added the
            // field's own type to it.
            Percentage(objects["softnessPercentage"], objects["softnessSlider"]);
            Percentage(objects["windowTintPercentage"], objects["windowTintSlider"]);
        }
    }

    static Component Add(GameObject sceneObject, Type type)
    {
        // The type is known only at run time, so the parameterless generic AddComponent is closed
        // over it and invoked.
        return (Component)typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(type).Invoke(sceneObject, null);
    }

    static void Set(MonoBehaviour manager, string name, object value)
    {
        // Looks up public fields only; a null result means the manager lacks the field.
        FieldInfo field = manager.GetType().GetField(name);

        if (field != null)
        {
            field.SetValue(manager, value);
        }
    }

    static GameObject Hidden(string name)
    {
        GameObject sceneObject = new GameObject(name);
        // Made outside the root and inactive, so Report never lists these objects.
        sceneObject.SetActive(false);
        return sceneObject;
    }

    static GameObject Button(string name, GameObject parent)
    {
        GameObject button = new GameObject(name);
        button.transform.SetParent(parent.transform, false);
        button.AddComponent<UIButton>();
        // partsNameLocal carries the same text as the object's name.
        button.AddComponent<BodyPartsButton>().partsNameLocal = name;
        return button;
    }

    static GameObject MainButton(string name, GameObject parent)
    {
        GameObject button = new GameObject(name);
        button.transform.SetParent(parent.transform, false);
        // buttonName is the text that ClickedCenterButton matches against.
        button.AddComponent<MainGarageButtonProperties>().buttonName = name;
        return button;
    }

    static void Percentage(GameObject percentage, GameObject slider)
    {
        SliderPercentage sliderPercentage = percentage.GetComponent<SliderPercentage>();
        // Links the slider, and below a new label, so that UpdateLabel has both.
        sliderPercentage.slider = slider.GetComponent<UISlider>();
        sliderPercentage.percentageLabel = percentage.AddComponent<UILabel>();
    }

    /// <summary>
    /// Performs a click: "Method", "Method:argument" or "field=value", then runs ClickSeconds of
    /// frames.
    /// </summary>
    public static void Click(MonoBehaviour manager, string click)
    {
        Type type = manager.GetType();
        const BindingFlags members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        // An '=' at position 1 or later marks a field assignment, for example "price=500". With no
        // '=' or one at position 0, the click is a method call.
        int equals = click.IndexOf('=');

        if (equals > 0)
        {
            FieldInfo field = type.GetField(click.Substring(0, equals), members);
            // Non-public fields are reachable too; the text is converted to the field's type, for
            // example "0.5" to a float.
            field.SetValue(manager, Convert.ChangeType(click.Substring(equals + 1), field.FieldType, CultureInfo.InvariantCulture));
        }
        else
        {
            // Splits at the first ':' only, so "Select:3" gives a name and one argument, and the
            // argument may itself contain ':'.
            string[] parts = click.Split(new[] { ':' }, 2);
            // Picks the first method with this name and one parameter per argument. If none
            // matches, First throws InvalidOperationException before the try.
            MethodInfo method = type.GetMethods(members).First(m => m.Name == parts[0] && m.GetParameters().Length == parts.Length - 1);
            // A bare name passes null for a parameterless call; otherwise the text is converted to
            // the single parameter's type.
            object[] arguments = parts.Length == 1 ? null : new[] { Convert.ChangeType(parts[1], method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };

            try
            {
                method.Invoke(manager, arguments);
            }
            catch (TargetInvocationException error)
            {
                // The engine logs a failing click and goes on.
                Console.Error.WriteLine(click + ": " + error.InnerException);
                // Each caught error counts, and Main returns 1 when any were collected.
                EngineLoop.errors.Add(error.InnerException);
            }
        }

        // Frames run after either kind of click.
        EngineLoop.Run(ClickSeconds);
    }

    /// <summary>
    /// Every label field as "name: text", every button field as "name: on|off", then the object
    /// fields that are active.
    /// </summary>
    public static string Report(MonoBehaviour manager)
    {
        StringBuilder report = new StringBuilder();
        // Active object names are collected here and written on one final line, after all labels
        // and buttons.
        List<string> active = new List<string>();

        foreach (FieldInfo field in manager.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object value = field.GetValue(manager);

            // The != null check uses Unity's overloaded null test, so a destroyed component is
            // skipped even when the pattern matched.
            if (value is UILabel label && label != null)
            {
                report.AppendLine(field.Name + ": " + label.text);
            }
            else if (value is UIButton button && button != null)
            {
                report.AppendLine(field.Name + ": " + (button.isEnabled ? "on" : "off"));
            }
            else if (value is GameObject sceneObject && sceneObject != null && sceneObject.activeInHierarchy)
            {
                active.Add(field.Name);
            }
        }

        // With no active object the line reads "active: ".
        report.AppendLine("active: " + string.Join(", ", active));
        return report.ToString();
    }
}
