namespace TalsaRo.InAppBrowser
{
  /// <summary>
  /// The window's operations that a host's script object is handed through IBrowserConnector.
  /// </summary>
  public interface IBrowserWindow
  {
    void AdjustViewToContent(bool adjustWidth, bool adjustHeight);

    string WindowTitle { get; set; }

    int WindowHeight { get; set; }

    int WindowWidth { get; set; }

    void InvokeScript(string scriptName, params object[] args);

    void Close();

    void Refresh();
  }
}
