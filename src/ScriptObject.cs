/*
 * Forwards each call that page script makes through window.external to the IBrowserWindow it was
 * connected to, so ConnectToBrowserWindow must run before any other member is used.
 */
using System.Runtime.InteropServices;

namespace TalsaRo.InAppBrowser
{
  /// <summary>
  /// The page's window.external when the host passes no script object. It offers page script the
  /// operations of the window it is handed.
  /// </summary>
  [ComVisible(true)]
  public class ScriptObject : IBrowserConnector
  {
    /// <summary>
    /// Null until ConnectToBrowserWindow sets it; every other member dereferences it without a
    /// check.
    /// </summary>
    private IBrowserWindow _browserWindow;

    /// <summary>
    /// A later call replaces the window, so forwarded calls from then on go to the new one.
    /// </summary>
    public void ConnectToBrowserWindow(IBrowserWindow browserWindow)
    {
      _browserWindow = browserWindow;
    }

    public void AdjustViewToContent(bool adjustWidth, bool adjustHeight)
    {
      _browserWindow.AdjustViewToContent(adjustWidth, adjustHeight);
    }

    public string WindowTitle
    {
      get { return _browserWindow.WindowTitle; }
      set { _browserWindow.WindowTitle = value; }
    }

    public int WindowHeight
    {
      get { return _browserWindow.WindowHeight; }
      set { _browserWindow.WindowHeight = value; }
    }

    public int WindowWidth
    {
      get { return _browserWindow.WindowWidth; }
      set { _browserWindow.WindowWidth = value; }
    }

    /// <summary>
    /// The args array is handed on as the same array, not wrapped again, so the window gets exactly
    /// the arguments the script passed.
    /// </summary>
    public void InvokeScript(string scriptName, params object[] args)
    {
      _browserWindow.InvokeScript(scriptName, args);
    }

    public void Close()
    {
      _browserWindow.Close();
    }

    public void Refresh()
    {
      _browserWindow.Refresh();
    }
  }
}
