/*
 * Gives the view a dark orange accent brush and keeps the default user agent.
 */
using System.Windows;
using System.Windows.Media;

namespace TalsaRo.InAppBrowser.Branding
{
  public class SlimCleanerBrandingProvider : DefaultBrandingProvider
  {
    public SlimCleanerBrandingProvider(ResourceDictionary resources)
      : base(resources, Colors.DarkOrange)
    {
    }
  }
}
