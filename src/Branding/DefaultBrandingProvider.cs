using System.Windows;
using System.Windows.Media;

namespace TalsaRo.InAppBrowser.Branding
{
  /// <summary>
  /// Puts its accent brush into the view's resources under AccentBrushKey, where BrowserView.xaml
  /// reads it. Derived providers differ only in that colour.
  /// </summary>
  public class DefaultBrandingProvider : IBrandingProvider
  {
    public const string AccentBrushKey = "AccentBrush";

    public DefaultBrandingProvider(ResourceDictionary resources)
      : this(resources, Colors.SteelBlue)
    {
    }

    protected DefaultBrandingProvider(ResourceDictionary resources, Color accent)
    {
      resources[AccentBrushKey] = new SolidColorBrush(accent);
    }

    public string DefaultUserAgent
    {
      get { return "Mozilla/5.0 (Windows NT 10.0; WOW64; Trident/7.0; rv:11.0) like Gecko"; }
    }
  }
}
