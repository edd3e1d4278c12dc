namespace Syrofen.ModelBuilder.Support
{
  #region References
  using System;
  #endregion

  /// <summary>
  /// IArrayListRow is an Interface used
  /// to associate a value with a label that displayed in a grid.
  /// </summary>
  public interface IArrayListRow : IComparable
  {
    /// <summary>
    /// Value of the raw
    /// </summary>
    object Value { get; set; }

    /// <summary>
    /// Label of the raw
    /// </summary>
    string Label { get; }
  }
}
