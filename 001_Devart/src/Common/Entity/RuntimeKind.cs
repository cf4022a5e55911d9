namespace Devart.Common.Entity
{
  /// <summary>
  /// The kind of host process the provider runs in (HostDetector).
  /// </summary>
  internal enum RuntimeKind
  {
    NotDetected = 0, Unknown = 1, Runtime = 2, DesignTime = 3, EdmGen = 4, CodeFirst = 5, Migrations = 6
  }
}
