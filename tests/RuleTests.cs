/*
 * Probes exact bounds and resets that the job tests rely on, through the same Play helpers.
 */
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The rules that the jobs rest on, beyond what the job tests reach.
/// </summary>
public class RuleTests
{
    [Fact]
    public void GearLabelAndNeedleFollowTheirBounds()
    {
        Game(GameType.LimitedFuel, SpaceType.space3D);
        Run("tap load", "wait 4");
        // Each pair sits by a bound: -0.6 shows R but -0.5 shows 4, and 0.4 shows P but 0.5 shows
        // 1.
        foreach (var (drive, gear) in new[] { ("-0.6 0 3", "R"), ("-0.5 0 3", "4"), ("0.4 0 3", "P"), ("0.5 0 0", "1") })
        {
            Run("drive " + drive, "wait 0.02");
            Assert.Equal(gear, Text("Gear"));
        }
        // Speeds -10 and 100 pin the needle at its ends, 132 and -132 (read as 228).
        Run("drive -10 0 0", "wait 0.02");
        Assert.Equal(132, GameUIController.Instance.speedometerSprite.localEulerAngles.z, 1);
        Run("drive 100 0 0", "wait 0.02");
        Assert.Equal(360 - 132, GameUIController.Instance.speedometerSprite.localEulerAngles.z, 1);
    }

    [Fact]
    public void LoadingScreenResetsItsDotsWhenHidden()
    {
        Menu(GameType.CollectedItem, SpaceType.space3D);
        // With a 2.5 s load, two dots show at 2.2 s, yet the next load shows none at 2 s.
        Host.loadTime = 2.5f;
        Run("tap play", "wait 2.2");
        Assert.Equal("Loading..", Text("Loading"));
        Run("wait 0.4");
        Assert.False(Shown("Loading"));
        Run("tap load", "wait 2");
        Assert.Equal("Loading", LoadingScreen.Instance.loadingLabel.text);
    }
}
