using System;
using System.Diagnostics;

namespace TalsaRo.InAppBrowser
{
  internal static class Sugar
  {
    /// <summary>
    /// Runs the action and traces an exception's message instead of throwing it.
    /// </summary>
    public static void guarded(Action action)
    {
      try
      {
        action();
      }
      catch (Exception e)
      {
        Trace.TraceError(e.Message);
      }
    }
  }
}
