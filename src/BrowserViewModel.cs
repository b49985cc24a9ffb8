/*
 * Backs a WPF browser window whose view binds to it through its DataContext. It wires the view's
 * WebBrowser events to switch between the browser and a loading indicator, and it exposes the URL,
 * user agent and back/forward commands. Navigation bookkeeping, the user agent and the page-loaded
 * signal belong to a WebBrowserEventHandler. When that handler reports an error, an HTML template
 * with its {{Error}} placeholder filled in is shown in the browser instead. The constructor also
 * creates the window handle early so it can remove the minimize and maximize boxes.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using TalsaRo.InAppBrowser.Annotations;
using TalsaRo.InAppBrowser.Branding;
using TalsaRo.InAppBrowser.Html;
using TalsaRo.InAppBrowser.StyleableWindow;

namespace TalsaRo.InAppBrowser
{
    internal class BrowserViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Win32 values used with GetWindowLong/SetWindowLong and with the browser's message hook.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const uint WS_MAXIMIZEBOX = 0x00010000;
        private const uint WS_MINIMIZEBOX = 0x00020000;
        private const uint WS_SYSMENU = 0x00080000;
        private const int WM_CLOSE = 0x0010;

        private readonly BrowserView _view;
        private readonly WebBrowserEventHandler _wbEventHandler;
        private string _currentUrl;

        internal BrowserViewModel(BrowserView view, IBrandingProvider brandingProvider)
        {
            var htmlReader = new HtmlReader();
            _view = view;
            // From the start of a navigation until it has navigated, the browser is hidden and
            // only the indicator shows.
            _view.Browser.Navigating += (o, args) =>
            {
                _view.Browser.Visibility = Visibility.Hidden;
                _view.Indicator.Visibility = Visibility.Visible;
            };
            _view.Browser.Navigated += (o, args) =>
            {
                _view.Browser.Visibility = Visibility.Visible;
                _view.Indicator.Visibility = Visibility.Hidden;
            };
            _view.Browser.LoadCompleted += (o, args) => { _view.SetFocus(); };
            BrandingProvider = brandingProvider;
            _view.DataContext = this;
            _wbEventHandler = new WebBrowserEventHandler(_view.Browser, _view.Transform);
            _wbEventHandler.NavigationError +=
                error =>
                {
                    // The template is read when the error arrives, and the replacement is queued
                    // at background priority so NavigateToString runs on the view's dispatcher
                    // thread.
                    var content = htmlReader.Content;
                    _view.Dispatcher.InvokeAsync(
                        () => _view.Browser.NavigateToString(content.Replace("{{Error}}", error)),
                        System.Windows.Threading.DispatcherPriority.Background);
                };

            _view.Browser.AllowDrop = false;
            _view.Browser.MessageHook += BrowserOnMessageHook;
            // Any change of window state is set back to Normal, so the window cannot stay
            // minimized or maximized.
            _view.StateChanged += (s, a) => { _view.WindowState = WindowState.Normal; };

            // Each command takes the WebBrowser as its parameter and is enabled only while that
            // browser reports it can move in that direction.
            GoBackCommand = new DelegateCommand<WebBrowser>(browser => browser.GoBack(), browser => browser.CanGoBack);
            GoForwardCommand = new DelegateCommand<WebBrowser>(browser => browser.GoForward(), browser => browser.CanGoForward);

            // EnsureHandle creates the window's handle, which the view has not had before it is shown.
            var windowHandle = new WindowInteropHelper(_view).EnsureHandle();
            var windowStyle = Native.GetWindowLong(windowHandle, GWL_STYLE);
            // Clears the minimize and maximize boxes from the window style and keeps the system menu.
            windowStyle &= ~WS_MINIMIZEBOX;
            windowStyle &= ~WS_MAXIMIZEBOX;
            windowStyle |= WS_SYSMENU;
            Native.SetWindowLong(windowHandle, GWL_STYLE, windowStyle);
        }

        /// <summary>
        /// Write-only property: the value is exposed to page script, and if it implements
        /// IBrowserConnector it also receives the view.
        /// </summary>
        public object ScriptObject
        {
            set
            {
                _view.Browser.ObjectForScripting = value;

                (value as IBrowserConnector)?.ConnectToBrowserWindow(_view);
            }
        }

        [UsedImplicitly]
        public string CurrentUrl
        {
            get { return _currentUrl; }
            set
            {
                _currentUrl = value;
                OnPropertyChanged();
            }
        }

        public string UserAgent
        {
            get { return _wbEventHandler.UserAgent; }
            set { _wbEventHandler.UserAgent = value; }
        }

        public IBrandingProvider BrandingProvider { get; }
        public ICommand GoBackCommand { get; }
        public ICommand GoForwardCommand { get; }

        /// <summary>
        /// Owned and signalled by the event handler; this class only passes it on.
        /// </summary>
        public ManualResetEventSlim PageFullyLoaded
        {
            get { return _wbEventHandler.PageFullyLoaded; }
        }

        public void Navigate(string url)
        {
            // CurrentUrl is set first so bindings update, and TargetUrl is set before Navigate so
            // the handler knows the target when navigation events fire.
            CurrentUrl = url;
            _wbEventHandler.TargetUrl = url;
            _view.Browser.Navigate(url);
        }

        private IntPtr BrowserOnMessageHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // On WM_CLOSE the view is closed through Sugar.guarded, and handled stays false so the
            // message still reaches default processing. Every message returns IntPtr.Zero.
            if (msg == WM_CLOSE)
            {
                Sugar.guarded(() => { _view.Close(); });
                handled = false;
            }

            return IntPtr.Zero;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName supplies the property name, so the CurrentUrl setter raises
            // "CurrentUrl". Without subscribers, nothing is raised.
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
