// Stand-in for Internet Explorer's mshtml interop: only the members that BrowserView calls.
namespace mshtml
{
  public interface IHTMLDocument3
  {
    object documentElement { get; }

    bool enableDownload { get; set; }
  }
}
