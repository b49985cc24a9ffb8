/*
 * A WPF window that hosts the Browser control, which BrowserController preloads off screen and
 * shows later. It records whether it has closed or rendered so that the controller can decide
 * whether to reuse it. Through IBrowserWindow, callers can resize it, run scripts, refresh it and
 * close it.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using mshtml;
using Window = System.Windows.Window;

namespace TalsaRo.InAppBrowser
{
  partial class BrowserView : Window, IBrowserWindow
  {
    public bool IsClosed { get; private set; }

    public bool IsRendered { get; private set; }

    public Matrix Transform { get; }

    public BrowserView()
    {
      InitializeComponent();

      // A temporary HwndSource is created only to read the device transform and is disposed at
      // once. Without a composition target, Transform keeps its default.
      using (var hwndSource = new HwndSource(new HwndSourceParameters(this.Name) { WindowStyle = unchecked((int)0xEFFFFFFF) })) //https://stackoverflow.com/questions/31177337/invalid-window-handle-when-use-hwndsource-compositiontarget
      {
        if (hwndSource.CompositionTarget != null)
        {
          Transform = hwndSource.CompositionTarget.TransformToDevice;
        }
      }
    }

    protected override void OnClosed(EventArgs e)
    {
      base.OnClosed(e);

      Browser.Dispose();

      // BrowserController reads IsClosed to decide whether this view can be reused.
      IsClosed = true;
    }

    protected override void OnContentRendered(EventArgs e)
    {
      base.OnContentRendered(e);

      IsRendered = true;
    }

    void IBrowserWindow.AdjustViewToContent(bool adjustWidth, bool adjustHeight)
    {
      try
      {
        var document = Browser.Document;
        var document2 = (IHTMLDocument2)document;
        var document3 = (IHTMLDocument3)document;
        var body2 = (IHTMLElement2)document2.body;
        var root2 = (IHTMLElement2)document3.documentElement;

        Sugar.guarded(() => { document3.enableDownload = false; });

        // The window only grows, taking the larger of the body and root scroll sizes. With 900 and
        // 950 against a width of 800 it becomes 950, while a wider window stays as it is.
        if (adjustWidth)
        {
          Sugar.guarded(() =>
          {
            var contentWidth = Math.Max(body2.scrollWidth, root2.scrollWidth);
            if (contentWidth > Width)
            {
              Width = contentWidth;
            }
          });
        }

        if (adjustHeight)
        {
          Sugar.guarded(() =>
          {
            var contentHeight = Math.Max(body2.scrollHeight, root2.scrollHeight);
            if (contentHeight > Height)
            {
              Height = contentHeight;
            }
          });
        }
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.TraceError(e.Message);
      }
    }

    string IBrowserWindow.WindowTitle { get => Title; set => Title = value; }
    int IBrowserWindow.WindowHeight { get => (int)Height; set => Height = value; }
    int IBrowserWindow.WindowWidth { get => (int)Width; set => Width = value; }

    void IBrowserWindow.InvokeScript(string scriptName, params object[] args)
    {
      Browser.InvokeScript(scriptName, args);
    }

    void IBrowserWindow.Close()
    {
      Close();
    }

    void IBrowserWindow.Refresh()
    {
      if (DataContext is BrowserViewModel viewModel)
      {
        Browser.Navigate(viewModel.CurrentUrl);
      }
    }

    public void SetFocus()
    {
      // Marshalled to the view's thread, so other threads can call it. Focus moves to the window,
      // then the control, then the HTML document.
      Dispatcher.Invoke(() =>
      {
        Focus();
        Browser.Focus();
        ((IHTMLDocument4)Browser.Document)?.focus();
      });
    }
  }
}
