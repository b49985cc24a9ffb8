// Stand-in for Internet Explorer's mshtml interop: only the members that BrowserView calls.
namespace mshtml
{
  public interface IHTMLDocument4
  {
    void focus();
  }
}
