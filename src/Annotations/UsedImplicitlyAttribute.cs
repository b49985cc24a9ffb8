using System;

namespace TalsaRo.InAppBrowser.Annotations
{
  /// <summary>
  /// Marks a member that is used without a visible caller, as through a binding.
  /// </summary>
  [AttributeUsage(AttributeTargets.All)]
  internal sealed class UsedImplicitlyAttribute : Attribute
  {
  }
}
