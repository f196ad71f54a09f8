/*
 * Checks the Title scene's startup popups: the legal popup shows first and alone, closing it
 * reveals the download popup and elf, and reloading skips it.
 */
using Xunit;

public class TitleTests : SceneTest
{
    public TitleTests() : base("Title")
    {
    }

    [Fact]
    public void PopupsQueueOneAtATimeWithElfTermsAndPrivacyLinkOnce()
    {
        Run("wait 2.1");
        Assert.True(Shown("PopupLegal"));
        Assert.False(Shown("PopupDownloadStream") || Shown("ElfFigure"));
        Run("tap PopupLegal ShowTermsOfUse", "tap PopupLegal ShowPrivacyPractices");
        Assert.True(Shown("PopupTermsOfUse"));
        Assert.Contains("OpenURL: https://example.com/privacy", Log.ToString());

        Run("tap PopupLegal Hide", "wait 0.1");
        Assert.True(Shown("PopupDownloadStream") && Shown("ElfFigure"));

        // Reloading keeps this test's data folder, so the legal popup is expected not to return.
        Run("load Title", "wait 2.1");
        Assert.False(Shown("PopupLegal"));
        Assert.True(Shown("PopupDownloadStream"));
    }
}
