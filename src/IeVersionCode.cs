namespace TalsaRo.InAppBrowser
{
  /// <summary>
  /// The values of the IE versions are the FEATURE_BROWSER_EMULATION codes. DetectLatestInstalled
  /// and ReturnLatestInstalled are no emulation code: they ask for the installed version instead.
  /// </summary>
  public enum IeVersionCode
  {
    DetectLatestInstalled = 0,
    ReturnLatestInstalled = 1,
    IE7 = 7000,
    IE8 = 8000,
    IE9 = 9000,
    IE10 = 10000,
    IE11 = 11000
  }
}
