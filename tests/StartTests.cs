/*
 * Checks the loader's choice of scene: Level 1 with nothing saved, otherwise the saved scene with
 * its level number.
 */
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void LoaderOpensLevel1WhenNothingIsSavedAndTheSavedLevelOtherwise()
    {
        Start();
        Assert.Equal("Level 1", Scene);

        Start("Level 3", 2);
        Assert.Equal("Level 3", Scene);
        Assert.Equal(3, Manager.currentLevel);
    }
}
