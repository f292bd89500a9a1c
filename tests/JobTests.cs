using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests
{
    [Fact]
    public void Training()
    {
        Play.Start("IntroScenePlayerPrefs=10");
        string screen = Play.Fight(60.0f, () => Play.Saved("CurrentTraining") == 4) + Play.Run("wait 1");
        Assert.Contains("Lesson 1 (Punch) Swipe right", screen);
        Assert.Contains("Lesson 4 Swipe right/Down", screen);
        Assert.Contains("Well done!", screen);
        Assert.Equal(0, GameManager.instance.scoreCount);
    }
}
