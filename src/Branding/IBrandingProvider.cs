namespace TalsaRo.InAppBrowser.Branding
{
  public interface IBrandingProvider
  {
    /// <summary>
    /// The user agent a page gets when the host set none.
    /// </summary>
    string DefaultUserAgent { get; }
  }
}
