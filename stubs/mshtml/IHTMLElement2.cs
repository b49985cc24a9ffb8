// Stand-in for Internet Explorer's mshtml interop: only the members that BrowserView calls.
namespace mshtml
{
  public interface IHTMLElement2
  {
    int scrollWidth { get; }

    int scrollHeight { get; }
  }
}
