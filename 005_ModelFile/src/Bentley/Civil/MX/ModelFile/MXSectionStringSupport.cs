using Bentley.Geometry;
using System;
using System.ComponentModel;

namespace Bentley.Civil.MX.ModelFile
{
  /// <summary>
  /// SectionStringPoint
  /// </summary>
  [Serializable]
  public class SectionStringPoint : StringPoint
  {
    /// <summary>
    /// Offset defaults to zero in every constructor that does not take one.
    /// </summary>
    private double _offset;
    private string _stringCut;

    /// <summary>
    /// Reads a null-terminated native char buffer; the pointer must be valid and terminated or the
    /// copy runs past it.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    internal unsafe SectionStringPoint (double x, double y, double z, DiscoType disco, double offset, sbyte* stringCut)
      : base(x, y, z, disco)
    {
      _offset = offset;
      _stringCut = new string (stringCut);
    }

    /// <summary>
    /// Initializes a new instance of the class
    /// from the specified values.
    /// </summary>
    /// <param name="pt">The StringPoint.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="stringCut">The stringCut.</param>
    public SectionStringPoint (StringPoint pt, double offset, string stringCut)
      : base (pt)
    {
      // The cut string is stored as given, including null; no length or content check is done
      // here, unlike the station and text points.
      _offset = offset;
      _stringCut = stringCut;
    }

    /// <summary>
    /// Initializes a new instance of the class
    /// from the specified values.
    /// </summary>
    /// <param name="pt">The DPoint3d.</param>
    /// <param name="disco">The Discontinuity.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="stringCut">The stringCut.</param>
    public SectionStringPoint (DPoint3d pt, DiscoType disco, double offset, string stringCut)
      : base (pt, disco)
    {
      _offset = offset;
      _stringCut = stringCut;
    }

    /// <summary>
    /// Initializes a new instance of the class
    /// from the specified values with discontinuity set to none.
    /// </summary>
    /// <param name="pt">The DPoint3d.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="stringCut">The stringCut.</param>
    public SectionStringPoint (DPoint3d pt, double offset, string stringCut)
      : base(pt)
    {
      _offset = offset;
      _stringCut = stringCut;
    }

    /// <summary>
    /// Initializes a new instance of the class
    /// from the specified values.
    /// </summary>
    /// <param name="x">The x-coordinate.</param>
    /// <param name="y">The y-coordinate.</param>
    /// <param name="z">The z-coordinate.</param>
    /// <param name="disco">The discontinuity.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="stringCut">The stringCut.</param>
    public SectionStringPoint (double x, double y, double z, DiscoType disco, double offset, string stringCut)
      :base(x, y, z, disco)
    {
      _offset = offset;
      _stringCut = stringCut;
    }

    /// <summary>
    /// Initializes a new instance of the class
    /// from the specified values except for offset.
    /// </summary>
    /// <param name="x">The X value.</param>
    /// <param name="y">The Y value.</param>
    /// <param name="z">The Z value.</param>
    /// <param name="disco">The discontinuity value.</param>
    public SectionStringPoint (double x, double y, double z, DiscoType disco)
      : base(x, y, z, disco)
    {
      // Constructors without a cut value fill it with four spaces rather than null, so readers
      // always get a non-null blank field.
      _stringCut = "    ";
    }


    /// <summary>
    /// Initializes a new instance of the class
    /// from the specified values except for discontinuity
    /// and offset.
    /// </summary>
    /// <param name="x">The X value.</param>
    /// <param name="y">The Y value.</param>
    /// <param name="z">The Z value.</param>
    public SectionStringPoint (double x, double y, double z)
      :base(x, y, z)
    {
      _stringCut = "    ";
    }

    /// <summary>
    /// Initializes a new instance of the class.
    /// </summary>
    public SectionStringPoint ()
    {
      _stringCut = "    ";
    }

    #region property handling

    /// <summary>
    /// Gets or sets the offset.
    /// </summary>
    public double Offset
    {
      get { return _offset; }
      set { _offset = value; }
    }

    /// <summary>
    /// Gets or sets the stringCut.
    /// </summary>
    public string StringCut
    {
      get{ return _stringCut; }
      set{ _stringCut = value; }
    }

    #endregion

  }

  /// <summary>
  /// SectionString
  /// </summary>
  [Serializable]
  public sealed class SectionString : MXString
  {
    /// <summary>
    /// Typed wrapper over a native section-string record; the base class takes the pointer as a
    /// generic string-table record.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    internal unsafe SectionString (MXSectionString* stringTableRecord)
      : base((StringTableRecord*)stringTableRecord)
    {
    }

    #region serialization support

    // serialization support
    private SectionString (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      // Same pattern as the other string types: the partial object is disposed only when
      // deserialization fails.
      bool fSuccess = false;
      try
      {
        Deserialize (info, context);

        fSuccess = true;
      }
      finally
      {
        if (!fSuccess)
        {
          // if we haven't constructed it, we want to be sure to call dispose here.
          // in the non-exceptional case, the serialized-to object we create must call dispose.
          Dispose (true);
        }
      }
    }

    #endregion  serialization support

    public void SetPoint (int index, SectionStringPoint value)
    {
      base.SetPoint (index, value);
    }

    public SectionStringPoint GetPoint (int index)
    {
      // Returns null when the base point is another point type.
      return base.GetPoint (index) as SectionStringPoint;
    }

    /// <summary>
    /// Indexer to access StringPoints from the collection.
    /// </summary>
    public SectionStringPoint this[int index]
    {
      get { return base.GetPoint (index) as SectionStringPoint; }
    }

    #region Interface override

    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed override unsafe StringTableRecord* CreateNew()
    {
      // Allocation and construction are split so the block can be freed if construction throws.
      MXSectionString* stringTableRecord = (MXSectionString*)NativeMethods.Malloc(unchecked((uint)sizeof(MXSectionString)));
      try
      {
        // Null from Malloc is passed on as a null record instead of an exception.
        if (null != stringTableRecord)
          return (StringTableRecord*)NativeMethods.mx_SectionString_construct_P_MXSectionString(stringTableRecord);
        else
          return null;
      }
      catch
      {
        NativeMethods.Free((void*)stringTableRecord);
        throw;
      }
    }

    internal sealed override StringPoint[] getArray (int numPoints)
    {
      // Array element type must match the point type this string stores, or reads into it will
      // fail.
      return new SectionStringPoint[numPoints];
    }

    #endregion
  }
}
