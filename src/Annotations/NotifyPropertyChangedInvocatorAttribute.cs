using System;

namespace TalsaRo.InAppBrowser.Annotations
{
  /// <summary>
  /// Marks the method that raises PropertyChanged.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method)]
  internal sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
  {
  }
}
