/*
 * Checks that a ScriptObject connected to a window hands each of the page's property writes and
 * calls on to that window, in order.
 */
using System.Collections.Generic;
using Xunit;

namespace TalsaRo.InAppBrowser.Tests
{
  public class ScriptObjectTests
  {
    /// <summary>
    /// Logs each call as text, and InvokeScript records only its argument count, so the test checks
    /// how many values arrive but not which.
    /// </summary>
    private class RecordingWindow : IBrowserWindow
    {
      public readonly List<string> Calls = new List<string>();

      public void AdjustViewToContent(bool adjustWidth, bool adjustHeight) => Calls.Add($"Adjust {adjustWidth} {adjustHeight}");
      public string WindowTitle { get; set; }
      public int WindowHeight { get; set; }
      public int WindowWidth { get; set; }
      public void InvokeScript(string scriptName, params object[] args) => Calls.Add($"Invoke {scriptName} {args.Length}");
      public void Close() => Calls.Add("Close");
      public void Refresh() => Calls.Add("Refresh");
    }

    [Fact]
    public void ForwardsThePagesCallsToItsWindow()
    {
      var window = new RecordingWindow();
      var scriptObject = new ScriptObject();
      scriptObject.ConnectToBrowserWindow(window);

      scriptObject.WindowTitle = "Title";
      scriptObject.WindowWidth = 900;
      scriptObject.WindowHeight = 700;
      scriptObject.AdjustViewToContent(true, false);
      scriptObject.InvokeScript("run", 1, 2);
      scriptObject.Refresh();
      scriptObject.Close();

      // Width and height are read back through the script object, so the test covers its getters
      // too.
      Assert.Equal(("Title", 900, 700), (window.WindowTitle, scriptObject.WindowWidth, scriptObject.WindowHeight));
      Assert.Equal(new[] { "Adjust True False", "Invoke run 2", "Refresh", "Close" }, window.Calls);
    }
  }
}
