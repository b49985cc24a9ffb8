using System;
using System.Runtime.InteropServices;

namespace TalsaRo.InAppBrowser.StyleableWindow
{
  internal static class Native
  {
    public const int URLMON_OPTION_USERAGENT = 0x10000001;

    [DllImport("user32.dll")]
    public static extern uint GetWindowLong(IntPtr hWnd, int nIndex);

    [DllImport("user32.dll")]
    public static extern int SetWindowLong(IntPtr hWnd, int nIndex, uint dwNewLong);

    /// <summary>
    /// Sets an option of the process's url session, such as the user agent sent with requests.
    /// </summary>
    [DllImport("urlmon.dll", CharSet = CharSet.Ansi)]
    public static extern int UrlMkSetSessionOption(int dwOption, string pBuffer, int dwBufferLength, int dwReserved);
  }
}
