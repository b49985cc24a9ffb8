namespace TalsaRo.InAppBrowser
{
  /// <summary>
  /// A script object that implements this is handed the window it is shown in.
  /// </summary>
  public interface IBrowserConnector
  {
    void ConnectToBrowserWindow(IBrowserWindow browserWindow);
  }
}
