using UnityEngine;
using Xunit;

public class CarouselTests
{
    [Fact]
    public void CarouselWrapsAtBothEnds()
    {
        Host.Reset();
        var select = new GameObject("Select").AddComponent<TrainSelect>();
        select.selectContainer = new GameObject("Select panel");
        select.gameContainer = new GameObject("Game panel");
        select.endGameContainer = new GameObject("End panel");
        select.selectItems = new[] { new GameObject("A"), new GameObject("B"), new GameObject("C") };
        foreach (var item in select.selectItems) item.SetActive(false);
        Host.Frame();
        select.SwitchLeft();
        Assert.True(select.selectItems[2].activeSelf);
        Assert.False(select.selectItems[0].activeSelf);
        select.SwitchRight();
        Assert.True(select.selectItems[0].activeSelf);
        Assert.False(select.selectItems[2].activeSelf);
    }
}
