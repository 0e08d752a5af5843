using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Opens the screens through the start's own scene code on fresh saved values, clicks, and reads
/// what they show.
/// </summary>
static class Shop
{
    public static MonoBehaviour Open(string screen, int cash = 50000, int diamond = 100, int cup = 0, int careerStatus = 1)
    {
        Fresh(cash, diamond, cup, careerStatus);
        return Started(screen);
    }

    /// <summary>
    /// Saved values of a player as a person sets them, with no internet.
    /// </summary>
    public static void Fresh(int cash = 50000, int diamond = 100, int cup = 0, int careerStatus = 1)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("CareerStatus", careerStatus);
        PlayerPrefs.SetInt("Cash", cash);
        PlayerPrefs.SetInt("Diamond", diamond);
        PlayerPrefs.SetInt("Cup", cup);
        Application.SetInternetReachability(NetworkReachability.NotReachable);
    }

    /// <summary>
    /// A new player buys the starting car in the car shop, then opens the tuning shop with cash.
    /// </summary>
    public static MonoBehaviour Tuning(int cash = 50000, int diamond = 100, int cup = 0)
    {
        Click(Open("CarShop", 50000, diamond, cup), "AskConfirmation", "PurchaseCar");
        PlayerPrefs.SetInt("Cash", cash);
        return Started("TuningShop");
    }

    /// <summary>
    /// Opens the screen on the saved values; the scene's clock starts anew, so the ad timer is
    /// charged on it.
    /// </summary>
    static MonoBehaviour Started(string screen)
    {
        MonoBehaviour shop = Scene.Open(screen);
        RewardedAdTimer.value = 1;
        Assert.Empty(EngineLoop.errors);
        return shop;
    }

    public static void Click(MonoBehaviour shop, params string[] clicks)
    {
        foreach (string click in clicks)
        {
            Scene.Click(shop, click);
        }

        Assert.Empty(EngineLoop.errors);
    }

    public static T Field<T>(MonoBehaviour shop, string name)
    {
        return (T)shop.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shop);
    }

    public static string Text(MonoBehaviour shop, string label)
    {
        return Field<UILabel>(shop, label).text;
    }

    public static bool On(MonoBehaviour shop, string button)
    {
        return Field<UIButton>(shop, button).isEnabled;
    }

    public static bool Shown(MonoBehaviour shop, string sceneObject)
    {
        return Field<GameObject>(shop, sceneObject).activeInHierarchy;
    }

    public static float Bar(MonoBehaviour shop, string bar)
    {
        return Field<GameObject>(shop, bar).transform.localScale.x;
    }
}
