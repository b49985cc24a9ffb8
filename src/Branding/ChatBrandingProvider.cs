/*
 * Gives the view a medium purple accent brush and keeps the default user agent.
 */
using System.Windows;
using System.Windows.Media;

namespace TalsaRo.InAppBrowser.Branding
{
  public class ChatBrandingProvider : DefaultBrandingProvider
  {
    public ChatBrandingProvider(ResourceDictionary resources)
      : base(resources, Colors.MediumPurple)
    {
    }
  }
}
