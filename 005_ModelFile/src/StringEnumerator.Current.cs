using Bentley.Civil.MX.ModelFile;

internal partial class StringEnumerator
{
  /// <summary>
  /// The string at the iterator, wrapped as a triangulation string when it holds triangles.
  /// </summary>
  public virtual unsafe MXString Current
  {
    get
    {
      StringTableRecord* record = NativeMethods.MXStringTableIterator_record_C_MXStringTableIterator (_iterator);
      if (record->IsTriangleString ())
        return new TriangulationString ((MXTriangleString*)record);
      return new MXString (record);
    }
  }
}
