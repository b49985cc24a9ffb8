/*
 * Reads the embedded error page and checks both its text and its {{Error}} placeholder.
 */
using TalsaRo.InAppBrowser.Html;
using Xunit;

namespace TalsaRo.InAppBrowser.Tests
{
  public class HtmlReaderTests
  {
    [Fact]
    public void Content_IsTheShippedErrorPage()
    {
      var content = new HtmlReader().Content;

      Assert.Contains("could not be loaded", content);
      Assert.Contains("{{Error}}", content);
    }
  }
}
