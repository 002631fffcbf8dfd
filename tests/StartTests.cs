/*
 * Checks the first screen after launch: title 0, the first exam label, main music at full volume
 * and a bottom banner.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsTheFirstExamWithMusicAndBanner()
    {
        string screen = Game.Start();
        Assert.Contains("m_Title <title0>", screen);
        Assert.Contains("m_ExamText0 \"Exam 1\"", screen);
        Assert.Contains("[sound bgm_main, volume 1", screen);
        Assert.Contains("[banner Bottom]", screen);
    }
}
