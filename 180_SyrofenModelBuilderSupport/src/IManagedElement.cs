namespace Syrofen.ModelBuilder.Support
{
  /// <summary>
  /// This interface is implemented by any class that can be labeled
  /// with a name. 
  /// </summary>
  public interface IManagedElement
  {
    /// <summary>
    /// Get or set the label 
    /// </summary>
    string Label { get; set; }
  }
}
