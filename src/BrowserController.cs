/*
 * Keeps one hidden browser window loading on its own thread and turns it into the visible window
 * on request. PreloadPage builds a BrowserView and its view model on a new STA thread, records the
 * URL and starts navigating. OpenWindow reuses that view when the URL matches and the view is
 * still usable, otherwise it preloads again, then sizes, places and shows it. Options, the user
 * agent and the preloaded view, model and URL are fields shared by the caller's thread and the
 * view's thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Microsoft.Win32;
using TalsaRo.InAppBrowser.Branding;

namespace TalsaRo.InAppBrowser
{
  public class BrowserController
  {
    private readonly Dictionary<string, string> _options = new Dictionary<string, string>
    {
      ["MaxWaitTime"] = "10000"
    };

    private string _preloadedUrl, _userAgent;
    private BrowserView _preloadedView;
    private BrowserViewModel _preloadedViewModel;

    public int OpenWindow(string url, object scriptObject = null, bool isModal = false, Point? position = null, bool doReload = false)
    {
      return _OpenWindow(url, scriptObject, isModal, position, doReload);
    }

    public int PreloadPage(string url, bool waitForLoaded = false, bool shouldRender = true)
    {
      return _PreloadPage(url, waitForLoaded, shouldRender);
    }

    public int SetIeVersionKeyForBrowserControl(IeVersionCode version)
    {
      return _SetIeVersionKeyForBrowserControl(version);
    }

    public int SetUserAgent(string userAgent)
    {
      return _SetUserAgent(userAgent);
    }

    public int SetOptions(string options)
    {
      if (string.IsNullOrWhiteSpace(options))
        return -1;

      // Entries are split by ';' or newline, and each key from its value by ':' or '='. For
      // example, "Width=800;Height:600" sets two options. Blank entries, as after a trailing ';', are
      // skipped. An entry without a separator throws on a[1]. Because Select is lazy, entries before
      // it are already stored. A later key replaces an earlier one.
      var splitOptions = options
        .Split(';', '\n')
        .Where(e => !string.IsNullOrWhiteSpace(e))
        .Select(e => e.Split(':', '='))
        .Select(a => Tuple.Create(a[0].Trim(), a[1].Trim()));

      foreach (var keyValue in splitOptions)
      {
        _options[keyValue.Item1] = keyValue.Item2;
      }

      return 0;
    }

    private int _PreloadPage(string url, bool waitForLoaded, bool shouldRender)
    {
      var viewInitialized = new ManualResetEvent(false);
      var thread = new Thread(() =>
      {
        // The old view is closed on its own thread, whether or not it has rendered.
        if (_preloadedView != null && !_preloadedView.Dispatcher.HasShutdownStarted)
        {
          _preloadedView
            ?.Dispatcher
            .Invoke(() =>
                {
                  if (!_preloadedView.IsClosed)
                  {
                    _preloadedView.Close();
                  }
                }
              );
        }

        // Setting Top to twice the virtual screen height keeps the window out of view while it
        // loads.
        _preloadedView = new BrowserView
        {
          Top = SystemParameters.VirtualScreenHeight * 2,
          Left = SystemParameters.VirtualScreenLeft * 2,
          ShowActivated = false,
          ShowInTaskbar = false
        };

        // Closing the window ends Dispatcher.Run at the end of this thread, so the thread exits.
        _preloadedView.Closed += (_, __) =>
        {
          _preloadedView.Dispatcher.InvokeShutdown();
        };

        // Branding is chosen from case-insensitive substrings of the URL, checked in order. The
        // first match wins, and any other URL gets the default provider.
        IBrandingProvider branding;
        if (url.IndexOf("driverupdate", StringComparison.InvariantCultureIgnoreCase) > 0)
        {
          branding = new DriverUpdateBrandingProvider(_preloadedView.Resources);
        }
        else if (url.IndexOf("slimcleaner", StringComparison.InvariantCultureIgnoreCase) > 0)
        {
          branding = new SlimCleanerBrandingProvider(_preloadedView.Resources);
        }
        else if (
          url.IndexOf("talsaro", StringComparison.InvariantCultureIgnoreCase) > 0
          && url.IndexOf("chat", StringComparison.InvariantCultureIgnoreCase) > 0)
        {
          branding = new ChatBrandingProvider(_preloadedView.Resources);
        }
        else
        {
          branding = new DefaultBrandingProvider(_preloadedView.Resources);
        }

        _preloadedViewModel = new BrowserViewModel(_preloadedView, branding)
        {
          UserAgent = _userAgent ?? branding.DefaultUserAgent
        };
        _preloadedUrl = url;

        // This is signalled once the fields are assigned and before navigation starts, so the
        // caller can read the fields without waiting for the page.
        viewInitialized.Set();

        _preloadedViewModel.Navigate(url);

        if (shouldRender)
        {
          _preloadedView.Show();
        }

        // Pumps messages for the view until its Closed handler shuts the dispatcher down.
        Dispatcher.Run();
      });

      // WPF windows need an STA thread, and as a background thread it does not keep the process
      // alive.
      thread.SetApartmentState(ApartmentState.STA);
      thread.IsBackground = true;
      thread.Start();

      viewInitialized.WaitOne();
      viewInitialized.Dispose();

      if (waitForLoaded)
      {
        // An unparsable MaxWaitTime leaves time at 0, so the wait returns at once.
        int.TryParse(_options["MaxWaitTime"], out var time);
        _preloadedViewModel.PageFullyLoaded.Wait(time);
      }

      return GetPreloadedViewHandle();
    }

    private int GetPreloadedViewHandle()
    {
      var handle = 0;
      // The handle is fetched on the view's own thread because the window belongs to it.
      // EnsureHandle creates the handle even when the window was never shown.
      _preloadedView.Dispatcher.Invoke(
        () => handle = new WindowInteropHelper(_preloadedView).EnsureHandle().ToInt32()
      );
      return handle;
    }

    private int _OpenWindow(string url, object scriptObject, bool isModal, Point? position, bool doReload)
    {
      // A modal window needs a view that is not yet visible, because ShowDialog cannot be called
      // on a visible window. So a rendered view, a closed view or a different URL leads to a fresh
      // preload, and that preload is not shown when the call is modal.
      if (url != _preloadedUrl || _preloadedView.IsClosed || (isModal && _preloadedView.IsRendered))
      {
        _PreloadPage(url, false, !isModal);
      }
      else
      {
        _preloadedView.SetFocus();
      }

      // Runs synchronously on the view's thread, so for a modal window this call blocks until the
      // dialog closes.
      _preloadedView.Dispatcher.Invoke(() =>
      {
        if (_options.ContainsKey("Width") && int.TryParse(_options["Width"], out var width))
        {
          _preloadedView.Width = width;
        }

        if (_options.ContainsKey("Height") && int.TryParse(_options["Height"], out var height))
        {
          _preloadedView.Height = height;
        }

        _preloadedViewModel.ScriptObject = scriptObject ?? new ScriptObject();

        _preloadedView.ShowActivated = true;
        // Without a position the window is centred in the work area. For example, a work area 1920
        // wide and a window 800 wide give Left 560.
        _preloadedView.Left = position?.X ?? (SystemParameters.WorkArea.Width - _preloadedView.Width) / 2;
        _preloadedView.Top = position?.Y ?? (SystemParameters.WorkArea.Height - _preloadedView.Height) / 2;

        // With doReload the stored URL is cleared, so the next OpenWindow always preloads afresh.
        _preloadedUrl = doReload ? null : url;

        _preloadedView.ShowInTaskbar = !isModal;

        if (isModal)
        {
          _preloadedView.ShowDialog();
        }
        else
        {
          _preloadedView.Show();
          _preloadedView.Activate();
        }
      });

      return isModal ? 0 : GetPreloadedViewHandle();
    }

    private int _SetIeVersionKeyForBrowserControl(IeVersionCode version)
    {
      var appName = Process.GetCurrentProcess().ProcessName + ".exe";

      var versionNumeric = (int)version;
      // Both detect values read the major file version of mshtml.dll in the system folder. A major
      // version of 11 is returned as is for ReturnLatestInstalled, or becomes 11000 for
      // DetectLatestInstalled.
      if (version == IeVersionCode.DetectLatestInstalled || version == IeVersionCode.ReturnLatestInstalled)
      {
        try
        {
          versionNumeric = FileVersionInfo.GetVersionInfo(
            Path.Combine(
              Environment.GetFolderPath(Environment.SpecialFolder.System),
              "mshtml.dll")
          ).FileMajorPart;
          if (version == IeVersionCode.ReturnLatestInstalled)
          {
            return versionNumeric;
          }

          versionNumeric *= 1000;
        }
        catch (Exception e)
        {
          // On failure, ReturnLatestInstalled reports the exception's HResult, while
          // DetectLatestInstalled falls back to the IE8 value.
          if (version == IeVersionCode.ReturnLatestInstalled)
          {
            return e.HResult;
          }

          versionNumeric = (int)IeVersionCode.IE8;
        }
      }

      // The document mode value is ten times the emulation value, so 11000 is written as 110000.
      var settings =
        new[] {
          Tuple.Create("FEATURE_NINPUT_LEGACYMODE", (object)0),
          Tuple.Create("FEATURE_DOCUMENT_COMPATIBLE_MODE", (object)(versionNumeric * 10)),
          Tuple.Create("FEATURE_BROWSER_EMULATION", (object)versionNumeric)
        };

      var registryPaths =
        new[] {
          @"SOFTWARE\Wow6432Node\Microsoft\Internet Explorer\MAIN\FeatureControl\",
          @"SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl\"
        };

      // Each setting is written under both the Wow6432Node key and the native key, as a value
      // named after this executable.
      foreach (var pair in settings)
      {
        foreach (var registryPath in registryPaths)
        {
          SetInRegistry(registryPath + pair.Item1, pair.Item2, appName);
        }
      }

      return versionNumeric;
    }

    private static void SetInRegistry(string subkey, object value, string appName)
    {
      RegistryKey rk = null;

      try
      {
        // Keys that do not exist are skipped rather than created, and an opened key is closed in
        // every case.
        rk = Registry.LocalMachine.OpenSubKey(subkey, true);

        if (rk == null)
        {
          return;
        }

        rk.SetValue(appName, value, RegistryValueKind.DWord);
      }
      finally
      {
        rk?.Close();
      }
    }

    private int _SetUserAgent(string userAgent)
    {
      _userAgent = userAgent;
      if (_preloadedViewModel != null)
      {
        _preloadedViewModel.UserAgent = _userAgent;
      }

      return 0;
    }
  }
}
