using System;
using Bentley.Geometry;
using Bentley.Civil.MX.StyleSetReader;
using System.ComponentModel;

namespace Bentley.Civil.MX.ModelFile
{
  #region TextStringPoint

  /// <summary>
  /// A point carrying text, height and rotation angle for a text string.
  /// </summary>
  public class TextStringPoint : StringPoint
  {
    #region attribute
    private string _text;
    private double _height;
    private double _angle;
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the Text class from the specified StringPoint and text.
    /// </summary>
    /// <param name="pt">
    /// Specifies the StringPoint (a combination of DiscoType, x,y and z) used for initialization.
    /// </param>
    /// <param name="text">
    /// Specifies the string value used for Text of the new Text.
    /// </param>
    /// <param name="height">
    /// Specifies the text height (Default unit meter) of the new Text.
    /// </param>
    /// <param name="angle">
    /// Specifies the rotation angle (Default radians) of the new Text.
    /// </param>
    public TextStringPoint (StringPoint pt, double height, double angle, string text)
      : base(pt)
    {
      // Text is checked by the native side before any field is set.
      NativeMethods.CheckText (text);
      _text = text;
      _height = height;
      _angle = angle;
    }

    /// <summary>
    /// Initializes a new instance of the Text class from the specified Point and text.
    /// </summary>
    /// <param name="pt">
    /// Specifies the DPoint3d (a combination of x,y and z) used for initialization.
    /// </param>
    /// <param name="text">
    /// Specifies the string value used for Text of the new Text.
    /// </param>
    /// <param name="height">
    /// Specifies the text height (Default unit meter) of the new Text.
    /// </param>
    /// <param name="angle">
    /// Specifies the rotation angle (Default radians) of the new Text.
    /// </param>
    public TextStringPoint (DPoint3d pt, double height, double angle, string text)
      : base(pt)
    {
      // Same check as the other constructors; height and angle are stored unchecked.
      NativeMethods.CheckText (text);
      _text = text;
      _height = height;
      _angle = angle;
    }

    /// <summary>
    /// Initializes a new instance of the Text class from the specified values and string
    /// with discontinuity set to none.
    /// </summary>
    /// <param name="x">
    /// Specifies the X value (Default unit meter) of the new Text.
    /// </param>
    /// <param name="y">
    /// Specifies the Y value (Default unit meter) of the new Text.
    /// </param>
    /// <param name="height">
    /// Specifies the text height (Default unit meter) of the new Text.
    /// </param>
    /// <param name="angle">
    /// Specifies the rotation angle (Default radians) of the new Text.
    /// </param>
    /// <param name="text">
    /// Specifies the string value used for Text of the new Text.
    /// </param>
    public TextStringPoint (double x, double y, double height, double angle, string text) :
      base (x, y, -999.0)
    {
      // Z is fixed at -999.0 because this overload takes no Z value; GetValues does not return Z
      // at all.
      NativeMethods.CheckText (text);
      _text = text;
      _height = height;
      _angle = angle;
    }

    /// <summary>
    /// TextStringPoint Constructor. Creates a TextStringPoint with default values.
    /// User supplied values can added latter.
    /// Default unit of height is meter, unit of angle is radians.
    /// </summary>
    public TextStringPoint ()
    {
    }
    #endregion

    /// <summary>
    /// Internal method to  populate a set of user supplied uninitialized values
    /// (the 'out' parameters) with a copy of the data within. This is the reverse of Assign.
    /// </summary>
    /// <param name="x">
    /// Specifies an uninitialized value to contain a copy of the X value of this DPoint3d and that
    /// is the converted value using the default units that were used in the constructor.
    /// </param>
    /// <param name="y">
    /// Specifies an uninitialized value to contain a copy of the Y value of this DPoint3d and that
    /// is the converted value using the default units that were used in the constructor.
    /// </param>
    /// <param name="height">
    /// Specifies an uninitialized value to contain a copy of the height value of this Text and that
    /// is the converted value using the default units that were used in the constructor.
    /// </param>
    /// <param name="angle">
    /// Specifies an uninitialized value to contain a copy of the angle of the rotation value of this Text.
    /// by default is in units of radians.
    /// </param>
    /// <param name="disco">
    /// Specifies an uninitialized value to contain a copy of the discontinuity flag for this StringPoint.
    /// </param>
    /// <param name="text">
    /// Specifies an uninitialized value to contain a copy of the Text of this TextStringPoint.
    /// </param>
    internal void GetValues (ref double x, ref double y, ref double height, ref double angle, ref DiscoType disco, ref string text)
    {
      // Z is read into a local and dropped, because text points are returned without it.
      double z = 0.0;
      base.GetValues (ref x, ref y, ref z, ref disco);
      text = _text;
      height = _height;
      angle = _angle;
      // This repeats the text assignment made above.
      text = _text;
    }

    /// <summary>
    /// Gets or sets the Text.
    /// </summary>
    public string Text
    {
      get { return _text; }
      // The setter skips the CheckText validation the constructors apply.
      set { _text = value; }
    }

    /// <summary>
    /// Gets or sets the Height of the text.
    /// </summary>
    public double Height
    {
      get { return _height; }
      set { _height = value; }
    }

    /// <summary>
    /// Gets or sets the Angle of the text rotation.
    /// </summary>
    public double Angle
    {
      get { return _angle; }
      set { _angle = value; }
    }
  }
  #endregion

  #region TextString
  /// <summary>
  /// Typed wrapper over a native text-string record.
  /// </summary>
  [Serializable]
  public sealed class TextString : MXString
  {
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    internal unsafe TextString (MXTextString* stringTableRecord)
      : base((StringTableRecord*)stringTableRecord)
    {
    }

    #region serialization support

    // serialization support
    private TextString (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      // Ensures a partly deserialized object is disposed when an exception escapes.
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

    public void SetPoint (int index, TextStringPoint value)
    {
      base.SetPoint (index, value);
    }

    public TextStringPoint GetPoint (int index)
    {
      // Null is returned when the stored point is not a text point.
      return base.GetPoint (index) as TextStringPoint;
    }

    public TextStringPoint this[int index]
    {
      get { return base.GetPoint (index) as TextStringPoint; }
    }

    #region Interface override
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed override unsafe StringTableRecord* CreateNew()
    {
      // Allocation size follows the native text-string struct.
      MXTextString* stringTableRecord = (MXTextString*)NativeMethods.Malloc(unchecked((uint)sizeof(MXTextString)));
      try
      {
        // Malloc failure gives a null record rather than an exception.
        if (null != stringTableRecord)
          return (StringTableRecord*)NativeMethods.mx_TextString_construct_P_MXTextString(stringTableRecord);
        else
          return null;
      }
      catch
      {
        // Frees the block if the native constructor throws, then rethrows.
        NativeMethods.Free((void*)stringTableRecord);
        throw;
      }
    }

    internal sealed override StringPoint[] getArray (int numPoints)
    {
      // Supplies a text-point array for the base class to fill.
      return new TextStringPoint[numPoints];
    }

    #endregion
  }
  #endregion
}
