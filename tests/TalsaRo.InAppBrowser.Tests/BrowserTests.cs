/*
 * Pins Browser's return codes: 0 when its input is taken, and -1 or an HResult when it is not.
 */
using Xunit;

namespace TalsaRo.InAppBrowser.Tests
{
  public class BrowserTests
  {
    [Fact]
    public void SetOptions_ReportsWhetherTheOptionsWereStored()
    {
      // A string that mixes = and : and ends in a semicolon is still stored.
      Assert.Equal(0, Browser.SetOptions("Width=800;Height:600;"));
      // A blank string and a name with no value are both refused.
      Assert.Equal(-1, Browser.SetOptions(" "));
      Assert.Equal(-1, Browser.SetOptions("Width"));
    }

    [Fact]
    public void SetIeVersionKeyForBrowserControl_WithoutMshtmlOrRegistry()
    {
      Assert.Equal(0, Browser.SetIeVersionKeyForBrowserControl("IE99"));
      // The HResult of the missing mshtml.dll (ERROR_FILE_NOT_FOUND).
      Assert.Equal(unchecked((int)0x80070002), Browser.SetIeVersionKeyForBrowserControl("ReturnLatestInstalled"));
      Assert.Equal(-1, Browser.SetIeVersionKeyForBrowserControl("IE11"));
    }
  }
}
