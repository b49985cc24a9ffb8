using System.ComponentModel;
using System.Security.Principal;
using System.Windows;
using System.Diagnostics;

namespace TalsaRo.InAppBrowser
{
  public class AppElevator
  {
    public AppElevator()
    {
      RestartElevatedIfNeeded();
    }

    /// <summary>
    /// When not elevated, starts this executable again with the "runas" verb, then shuts the
    /// current application down. Does nothing when already administrator, and keeps the current
    /// application running, shown, when the elevation prompt is declined.
    /// </summary>
    public static void RestartElevatedIfNeeded() {
      if (!IsAdministrator)
      {
        string exePath = Process.GetCurrentProcess().MainModule.FileName;

        var startInfo = new ProcessStartInfo
        {
          FileName = exePath,
          Verb = "runas",
          UseShellExecute = true
        };

        // Hidden before the new process starts, so the window does not stay on screen while
        // shutdown runs.
        Application.Current.MainWindow?.Hide();

        try
        {
          Process.Start(startInfo);
        }
        catch (Win32Exception)
        {
          // The new process did not start, as when the elevation prompt is declined, so this
          // instance keeps running and is shown again.
          Application.Current.MainWindow?.Show();
          return;
        }

        Application.Current.Shutdown();
      }
    }

    public static bool IsAdministrator {
      get {
        return new WindowsPrincipal(WindowsIdentity.GetCurrent())
          .IsInRole(WindowsBuiltInRole.Administrator);
      }
    }
  }
}
