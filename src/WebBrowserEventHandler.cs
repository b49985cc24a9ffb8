using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Media;
using TalsaRo.InAppBrowser.StyleableWindow;

namespace TalsaRo.InAppBrowser
{
  /// <summary>
  /// Follows the browser control behind a WebBrowser: its loads, its navigation errors, which WPF
  /// does not pass on, and the user agent of its requests. COM-visible, as the control's
  /// DWebBrowserEvents2 connection point calls it.
  /// </summary>
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  public class WebBrowserEventHandler : WebBrowserEventHandler.DWebBrowserEvents2
  {
    private const int OLECMDID_OPTICAL_ZOOM = 63;
    private const int OLECMDEXECOPT_DONTPROMPTUSER = 2;

    private readonly object _axBrowser;
    private string _userAgent;

    public WebBrowserEventHandler(WebBrowser browser, Matrix transform)
    {
      // Reading the ActiveX instance creates it when the browser has not navigated yet.
      _axBrowser = typeof(WebBrowser)
        .GetProperty("AxIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic)
        .GetValue(browser, null);
      var eventsId = typeof(DWebBrowserEvents2).GUID;
      ((IConnectionPointContainer)_axBrowser).FindConnectionPoint(ref eventsId, out var connectionPoint);
      connectionPoint.Advise(this, out _);

      // The page is zoomed to the screen's scale, so it keeps its size on high-DPI screens.
      browser.LoadCompleted += (o, args) =>
      {
        Sugar.guarded(() => _axBrowser.GetType().InvokeMember(
          "ExecWB",
          BindingFlags.InvokeMethod,
          null,
          _axBrowser,
          new object[] { OLECMDID_OPTICAL_ZOOM, OLECMDEXECOPT_DONTPROMPTUSER, (int)(transform.M11 * 100), IntPtr.Zero }));
        PageFullyLoaded.Set();
      };
    }

    /// <summary>
    /// Raised with the failure's status code when the page itself fails to load, not a frame in it.
    /// </summary>
    public event Action<string> NavigationError;

    public ManualResetEventSlim PageFullyLoaded { get; } = new ManualResetEventSlim(false);

    /// <summary>
    /// Set before each navigation, so PageFullyLoaded waits for the page it names.
    /// </summary>
    public string TargetUrl
    {
      set { PageFullyLoaded.Reset(); }
    }

    /// <summary>
    /// The process's requests send it from the moment it is set, from any thread.
    /// </summary>
    public string UserAgent
    {
      get { return _userAgent; }
      set
      {
        _userAgent = value;
        Native.UrlMkSetSessionOption(Native.URLMON_OPTION_USERAGENT, value, value.Length, 0);
      }
    }

    void DWebBrowserEvents2.NavigateError(object pDisp, ref object url, ref object frame, ref object statusCode, ref bool cancel)
    {
      if (pDisp == _axBrowser)
      {
        NavigationError?.Invoke("Status code " + statusCode);
      }
    }

    [ComImport]
    [Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface DWebBrowserEvents2
    {
      [DispId(271)]
      void NavigateError(
        [In, MarshalAs(UnmanagedType.IDispatch)] object pDisp,
        [In] ref object url,
        [In] ref object frame,
        [In] ref object statusCode,
        [In, Out] ref bool cancel);
    }
  }
}
