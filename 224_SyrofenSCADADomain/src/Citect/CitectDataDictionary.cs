namespace Syrofen.SCADA.Domain.Citect
{
  /// <summary>
  /// The tag types that the Citect client gives as a tag's "Type" property, numbered as CitectAPI's
  /// DATATYPE_ constants; CitectSupportLibrary.GetColumnDataType reads them.
  /// </summary>
  public enum CitectDataDictionary : byte
  {
    Digital = CitectAPI.DATATYPE_DIGITAL,
    Byte = CitectAPI.DATATYPE_BYTE,
    Short = CitectAPI.DATATYPE_INTEGER16,
    Unsigned = CitectAPI.DATATYPE_UINTEGER16,
    Long = CitectAPI.DATATYPE_LONG,
    Float = CitectAPI.DATATYPE_REAL,
    String = CitectAPI.DATATYPE_STRING,
    /// <summary>
    /// DATATYPE_ULONG, the unsigned long, read as a double like the other numbers.
    /// </summary>
    Double = CitectAPI.DATATYPE_ULONG,
    Unknown = CitectAPI.DATATYPE_UNDEFINED
  }
}
