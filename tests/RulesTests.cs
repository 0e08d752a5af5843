/*
 * Checks TheManager's static rules without opening a screen: how cups map to leagues and event
 * levels, the level required by each performance package, per-car prices of parts and paint, rim
 * scale by size ID, normalized performance bars and the recharge of the rewarded video timer. The
 * tests set static fields or PlayerPrefs directly and read the result, so they depend on runs not
 * overlapping.
 */
using UnityEngine;
using Xunit;

public class RulesTests
{
    [Fact]
    public void CupsGiveLeaguesAndLevelsThatCarsAndPackagesAreCheckedAgainst()
    {
        // Cups map to a league and the league to an event level: 0 and 29 cups give 1, 30 gives 2,
        // and a very large count stops at 10.
        Assert.Equal(1, TheManager.currentEventLevel(TheManager.currentLeague(0)));
        Assert.Equal(1, TheManager.currentEventLevel(TheManager.currentLeague(29)));
        Assert.Equal(2, TheManager.currentEventLevel(TheManager.currentLeague(30)));
        Assert.Equal(10, TheManager.currentEventLevel(TheManager.currentLeague(100000)));
        // Packages 0 and 1 need at most level 1, package 2 needs 3 and package 5 needs 9.
        Assert.True(TheManager.performancePackRequiredLevel(0) <= 1 && TheManager.performancePackRequiredLevel(1) <= 1);
        Assert.Equal(3, TheManager.performancePackRequiredLevel(2));
        Assert.Equal(9, TheManager.performancePackRequiredLevel(5));
        Assert.Equal(TheManager.leagues.Length, TheManager.leagueLabelColors.Length);
        Assert.True(TheManager.leagues.Length > 10);
    }

    [Fact]
    public void PartsAndPaintCostMoreOnCarsOfHigherLevels()
    {
        // PlayerPrefs is not reset here, so CurrentCarID is set and reloaded before each check.
        // Car 010 keeps base prices, while car 030 multiplies them by four: 2,500 becomes 10,000
        // and 100 becomes 400.
        PlayerPrefs.SetString("CurrentCarID", "010");
        TheManager.GetCurrentCarValues(true);
        Assert.Equal(2500, TheManager.partPrice(2500));
        Assert.Equal(100, TheManager.paintPrice(100));

        PlayerPrefs.SetString("CurrentCarID", "030");
        TheManager.GetCurrentCarValues(true);
        Assert.Equal(10000, TheManager.partPrice(2500));
        Assert.Equal(400, TheManager.paintPrice(100));
    }

    [Fact]
    public void RimsGrowWithTheRimSizeAndSize040IsOne()
    {
        string[] sizes = { "070", "060", "050", "040", "030", "020", "010" };

        // Size 040 scales by exactly 1, and an unknown ID such as 999 also gives 1.
        Assert.Equal(1f, TheManager.CurrentRimSize("040"));
        Assert.Equal(1f, TheManager.CurrentRimSize("999"));

        // sizes runs from 070 down to 010, so each lower ID must give a strictly larger scale.
        for (int i = 1; i < sizes.Length; i++)
        {
            Assert.True(TheManager.CurrentRimSize(sizes[i]) > TheManager.CurrentRimSize(sizes[i - 1]));
        }
    }

    [Fact]
    public void UpgradeLevelsRaiseTheBarsWhichStayWithinZeroAndOne()
    {
        TheManager.engineTorqueToSet = 200;
        TheManager.maxSpeedToSet = 200;
        TheManager.steerHelperToSet = 0.5f;
        TheManager.gearDelayToSet = 0.3f;
        // With every upgrade level at 0 the nitro bar is 0; at level 5 it is 1, and acceleration
        // and handling both grow.
        TheManager.currentEngineLevel = TheManager.currentNOSLevel = TheManager.currentSteeringLevel = 0;
        TheManager.GetNormalizedPerformanceValues(false);
        float acceleration = TheManager.normalizedAcceleration, handling = TheManager.normalizedHandling;
        Assert.Equal(0f, TheManager.normalizedNitro);

        TheManager.currentEngineLevel = TheManager.currentNOSLevel = TheManager.currentSteeringLevel = 5;
        TheManager.GetNormalizedPerformanceValues(false);
        Assert.True(TheManager.normalizedAcceleration > acceleration && TheManager.normalizedHandling > handling);
        Assert.Equal(1f, TheManager.normalizedNitro);

        // A torque far beyond the range still yields exactly 1 for acceleration.
        TheManager.engineTorqueToSet = 5000;
        TheManager.GetNormalizedPerformanceValues(false);
        Assert.Equal(1f, TheManager.normalizedAcceleration);
    }

    [Fact]
    public void TheRewardedVideoOfferRechargesOverTime()
    {
        // The timer starts empty, is about half charged after Run(150) and is exactly 1 after a
        // further Run(151).
        EngineLoop.Reset();
        RewardedAdTimer.value = 0;

        EngineLoop.Run(150);
        Assert.InRange(RewardedAdTimer.value, 0.4f, 0.6f);
        EngineLoop.Run(151);
        Assert.Equal(1f, RewardedAdTimer.value);
    }
}
