using System.IO;

namespace TalsaRo.InAppBrowser.Html
{
  internal class HtmlReader
  {
    /// <summary>
    /// The error page, embedded from Html/Error.html, with an {{Error}} placeholder.
    /// </summary>
    public string Content
    {
      get
      {
        using (var stream = typeof(HtmlReader).Assembly.GetManifestResourceStream("TalsaRo.InAppBrowser.Html.Error.html"))
        using (var reader = new StreamReader(stream))
        {
          return reader.ReadToEnd();
        }
      }
    }
  }
}
