namespace Syrofen.UserDataExtensions.Domain
{
  //  DO NOT CHANGE A VALUE ONCE IT HAS BEEN COMPILED.
  public enum UDXFieldDataType
  {
    Integer = 1,
    Real = 2,
    Text = 3,
    LongText = 4,
    DateTime = 5,
    Boolean = 6,
    Enumerated = 10,
    FormulaReal = 102,
  }

  /// <summary>
  /// Same values as UDXFieldDataType minus FormulaReal, so the two can be cast to each other.
  /// </summary>
  public enum UDXNoFormulaFieldDataType
  {
    Integer = 1,
    Real = 2,
    Text = 3,
    LongText = 4,
    DateTime = 5,
    Boolean = 6,
    Enumerated = 10,
  }
}
