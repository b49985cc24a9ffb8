/*
 * Puts a forest green accent brush into the view's resources and keeps the default user agent.
 */
using System.Windows;
using System.Windows.Media;

namespace TalsaRo.InAppBrowser.Branding
{
  public class DriverUpdateBrandingProvider : DefaultBrandingProvider
  {
    public DriverUpdateBrandingProvider(ResourceDictionary resources)
      : base(resources, Colors.ForestGreen)
    {
    }
  }
}
