/*
 * Exposes the in-app browser as static calls that each return an int, forwarding to one
 * BrowserController that the static constructor creates and every call shares. Each call runs
 * through CatchAll, so exceptions never leave this class: they are traced and turned into an error
 * code.
 */
using System;
using System.Diagnostics;

namespace TalsaRo.InAppBrowser
{
  public static class Browser
  {
    private static readonly BrowserController BrowserController;

    static Browser()
    {
      BrowserController = new BrowserController();
    }

    public static int OpenWindow(string url)
    {
      return CatchAll(() => OpenWindow(url, null, false));
    }

    public static int OpenWindowModal(string url)
    {
      return CatchAll(() => OpenWindow(url, null, true));
    }

    public static int OpenWindow(string url, object scriptObject, bool isModal)
    {
      return CatchAll(() => BrowserController.OpenWindow(url, scriptObject, isModal));
    }

    public static int PreloadPage(string url)
    {
      return CatchAll(() => BrowserController.PreloadPage(url, false));
    }

    public static int PreloadPageCompletely(string url)
    {
      return CatchAll(() => BrowserController.PreloadPage(url, true));
    }

    public static int SetIeVersionKeyForBrowserControl(string version)
    {
      // Failures here return -1 instead of the exception's HResult.
      return CatchAll(() => _SetIeVersionKeyForBrowserControl(version), -1);
    }

    private static int _SetIeVersionKeyForBrowserControl(string version)
    {
      IeVersionCode versionCode;
      // A name or number that does not parse as an IeVersionCode yields 0, and the registry is not
      // touched.
      if (!Enum.TryParse(version, out versionCode))
      {
        return 0;
      }
      return BrowserController.SetIeVersionKeyForBrowserControl(versionCode);
    }
    
    public static int SetUserAgent(string userAgent)
    {
      return CatchAll(() => BrowserController.SetUserAgent(userAgent));
    }

    public static int SetOptions(string options)
    {
      return CatchAll(() => BrowserController.SetOptions(options), -1);
    }

    private static int CatchAll(Func<int> func, int? defaultErrorCode = null)
    {
      try
      {
        return func();
      }
      catch (Exception e)
      {
        Trace.TraceError(e.Message);

        // Without a default code, the exception's HResult is returned.
        return defaultErrorCode ?? e.HResult;
      }
    }
  }
}
