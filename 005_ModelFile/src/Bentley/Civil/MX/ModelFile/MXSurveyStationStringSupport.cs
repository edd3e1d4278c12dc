using Bentley.Geometry;
using System;
using System.ComponentModel;

namespace Bentley.Civil.MX.ModelFile
{
  /// <summary>
  /// A point carrying a station name; the name is checked by the native side when given through a
  /// constructor.
  /// </summary>
  public class SurveyStationStringPoint : StringPoint
  {
    string _name;

    /// <summary>
    /// Initializes a new instance of the SurveyStationStringPoint class from the specified StringPoint and name.
    /// </summary>
    /// <param name="pt">
    /// Specifies the StringPoint (a combination of DiscoType, x,y and z) used for initialization.
    /// </param>
    /// <param name="name">
    /// Specifies the STAanme of the new SurveyStationStringPoint.
    /// </param>
    public SurveyStationStringPoint (StringPoint pt, string name)
      : base(pt)
    {
      // The name is validated before it is stored, so a rejected name leaves no partly set point.
      NativeMethods.CheckName (name);
      _name = name;
    }

    /// <summary>
    /// Initializes a new instance of the SurveyStationStringPoint class from the specified Point and name.
    /// </summary>
    /// <param name="pt">
    /// Specifies the Point (a combination of x,y and z but no discontinuity) used for initialization.
    /// </param>
    /// <param name="name">
    /// Specifies the STAanme of the new SurveyStationStringPoint.
    /// </param>
    public SurveyStationStringPoint (DPoint3d pt, string name)
      : base(pt)
    {
      NativeMethods.CheckName (name);
      _name = name;
    }

    /// <summary>
    /// Initializes a new instance of the SurveyStationStringPoint class from the specified x-y-z values.
    /// </summary>
    /// <param name="x">
    /// Specifies the X value (Default unit meter) of the new SurveyStationStringPoint.
    /// </param>
    /// <param name="y">
    /// Specifies the Y value (Default unit meter) of the new SurveyStationStringPoint.
    /// </param>
    /// <param name="z">
    /// Specifies the Z value (Default unit meter) of the new SurveyStationStringPoint.
    /// </param>
    /// <param name="name">
    /// Specifies the STAname of the new SurveyStationStringPoint.
    /// </param>
    public SurveyStationStringPoint (double x, double y, double z, string name)
      : base(x, y, z)
    {
      NativeMethods.CheckName (name);
      _name = name;
    }

    /// <summary>
    /// Constructors without a name leave it null.
    /// </summary>
    public SurveyStationStringPoint (double x, double y, double z)
      : base(x, y, z)
    {
    }

    public SurveyStationStringPoint ()
    {
    }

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
    /// <param name="z">
    /// Specifies an uninitialized value to contain a copy of the Z value of this DPoint3d and that
    /// is the converted value using the default units that were used in the constructor.
    /// </param>/// 
    /// <param name="disco">
    /// Specifies an uninitialized value to contain a copy of the discontinuity flag for this StringPoint.
    /// </param>
    /// <param name="name">
    /// Specifies an uninitialized value to contain a copy of the Station Name of this SurveyStationStringPoint.
    /// </param>
    internal void GetValues (ref double x, ref double y, ref double z, ref DiscoType disco, ref string name)
    {
      base.GetValues (ref x, ref y, ref z, ref disco);
      // The name is returned by reference, not copied.
      name = _name;
    }

    #region property handling

    /// <summary>
    /// The setter skips the CheckName validation the constructors apply, so any value, including
    /// null, can be set here.
    /// </summary>
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }

    #endregion
  }

  /// <summary>
  /// Typed wrapper over a native survey-station string record.
  /// </summary>
  [Serializable]
  public sealed class SurveyStationString : MXString
  {
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    internal unsafe SurveyStationString (MXSurveyStationString* stringTableRecord)
      : base((StringTableRecord*)stringTableRecord)
    {
    }

    #region serialization support

    // serialization support
    private SurveyStationString (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      // The flag marks success; only a throwing Deserialize leads to Dispose(true) here.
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

    public void SetPoint (int index, SurveyStationStringPoint value)
    {
      base.SetPoint (index, value);
    }

    public SurveyStationStringPoint GetPoint (int index)
    {
      // Returns null when the stored point is not a station point.
      return base.GetPoint (index) as SurveyStationStringPoint;
    }

    public SurveyStationStringPoint this[int index]
    {
      get { return base.GetPoint (index) as SurveyStationStringPoint; }
    }

    #region Interface override
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed override unsafe StringTableRecord* CreateNew()
    {
      // The block size comes from the native struct; the unchecked cast suppresses overflow
      // checking on the size.
      MXSurveyStationString* stringTableRecord = (MXSurveyStationString*)NativeMethods.Malloc(unchecked((uint)sizeof(MXSurveyStationString)));
      try
      {
        // Allocation failure yields a null record instead of an exception.
        if (null != stringTableRecord)
          return (StringTableRecord*)NativeMethods.mx_SurveyStationString_construct_P_MXSurveyStationString(stringTableRecord);
        else
          return null;
      }
      catch
      {
        // Frees the raw allocation when construction throws, then rethrows the same exception.
        NativeMethods.Free((void*)stringTableRecord);
        throw;
      }
    }

    /// <summary>
    /// Gives the base class a station-point array of the requested length.
    /// </summary>
    internal sealed override StringPoint[] getArray (int numPoints)
    {
      return new SurveyStationStringPoint[numPoints];
    }

    #endregion
  }
}
