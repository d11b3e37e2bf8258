using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MainMenuShowsRubiesAndKeepsOneMenuMusic()
    {
        Saved(42);
        Assert.Contains("Canvas/Ruby: : 0", Run("look"));
        Run("click shop", "click menu");
        Assert.Contains("Canvas/Ruby: : 42", Run("look"));
        Assert.Equal(1, Count("MenuMusic"));
        Assert.True(Get<AudioSource>("MenuMusic").isPlaying);
    }
}
