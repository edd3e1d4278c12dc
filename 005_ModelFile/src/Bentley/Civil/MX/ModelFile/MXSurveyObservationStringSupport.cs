using Bentley.Geometry;
using System;
using System.ComponentModel;

namespace Bentley.Civil.MX.ModelFile
{
  /// <summary>
  /// A point carrying an integer observation value alongside its coordinates.
  /// </summary>
  public class SurveyObservationStringPoint : StringPoint
  {
    int _observation;

    /// <summary>
    /// Initializes a new instance of the class
    /// from the specified values.
    /// </summary>
    /// <param name="pt">The StringPoint.</param>
    /// <param name="observation">The observation.</param>
    public SurveyObservationStringPoint (StringPoint pt, int observation)
      : base(pt.X, pt.Y, pt.Z)
    {
      // The observation is stored as given; no range check is made.
      _observation = observation;
    }

    /// <summary>
    /// Initializes a new instance of the class
    /// from the specified values.
    /// </summary>
    /// <param name="pt">The DPoint3d.</param>
    /// <param name="observation">The observation.</param>
    public SurveyObservationStringPoint (DPoint3d pt, int observation)
      : base(pt)
    {
      _observation = observation;
    }

    /// <summary>
    /// Initializes a new instance of the class
    /// from the specified values.
    /// </summary>
    /// <param name="x">The x-coordinate.</param>
    /// <param name="y">The y-coordinate.</param>
    /// <param name="z">The z-coordinate.</param>
    /// <param name="observation">The observation.</param>
    public SurveyObservationStringPoint (double x, double y, double z, int observation)
      : base(x, y, z)
    {
      // Constructors without an observation leave it at zero.
      _observation = observation;
    }

    /// <summary>
    /// Initializes a new instance of the class
    /// from the specified values except for observation.
    /// </summary>
    /// <param name="x">The X value.</param>
    /// <param name="y">The Y value.</param>
    /// <param name="z">The Z value.</param>
    public SurveyObservationStringPoint (double x, double y, double z)
      : base(x, y, z)
    {
    }

    /// <summary>
    /// Initializes a new instance of the class.
    /// </summary>
    public SurveyObservationStringPoint ()
      : base()
    {
    }

    /// <summary>
    /// Internal method to  populate a set of user supplied uninitialized values
    /// (the 'out' parameters) with a copy of the data within. This is the reverse of the 
    /// Assign method.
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
    /// </param>
    /// <param name="disco">
    /// Specifies an uninitialized value to contain a copy of the discontinuity flag for this StringPoint.
    /// </param>
    /// <param name="observation">
    /// Specifies an uninitialized value to contain a copy of the observation flag for this StringPoint.
    /// </param>
    internal void GetValues (ref double x, ref double y, ref double z, ref DiscoType disco, ref int observation)
    {
      // Base values are read first, then the observation is appended to the same out set.
      base.GetValues (ref x, ref y, ref z, ref disco);
      observation = _observation;
    }

    #region property handling

    public int Observation
    {
      get { return _observation; }
      set { _observation = value; }
    }

    #endregion
  }


  /// <summary>
  /// Typed wrapper over a native survey-observation string record.
  /// </summary>
  [Serializable]
  public sealed class SurveyObservationString : MXString
  {
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    internal unsafe SurveyObservationString (MXSurveyObservationString* stringTableRecord)
      : base((StringTableRecord*)stringTableRecord)
    {
    }

    #region serialization support

    // serialization support
    private SurveyObservationString (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      // Stays false unless Deserialize returns normally, which decides whether the finally block
      // disposes.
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

    /// <summary>
    /// Sets the specified point into the string at the given index.
    /// </summary>
    /// <param name="index">
    /// Specifies the index of the point to be set in this string.
    /// </param>
    /// <param name="value">
    /// Specifies the point value to be set in this string.
    /// </param>
    public void SetPoint (int index, SurveyObservationStringPoint value)
    {
      base.SetPoint (index, value);
    }

    /// <summary>
    /// Gets the SurveyObservationStringPoint defined at the specified index.
    /// </summary>
    /// <param name="index">
    /// Specifies the index of the point to query it.
    /// </param>
    /// <returns>
    /// The SurveyObservationStringPoint at the specified index or null when none is found.
    /// </returns>
    public SurveyObservationStringPoint GetPoint (int index)
    {
      // The as-cast gives null instead of throwing when the stored point has another type.
      return base.GetPoint (index) as SurveyObservationStringPoint;
    }

    /// <summary>
    /// Property to retrieve a Point in the string specified by the given index.
    /// </summary>
    public SurveyObservationStringPoint this[int index]
    {
      get { return base.GetPoint (index) as SurveyObservationStringPoint; }
    }

    #region Interface override
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed override unsafe StringTableRecord* CreateNew()
    {
      // Native memory must be freed with NativeMethods.Free, not by the garbage collector.
      MXSurveyObservationString* stringTableRecord = (MXSurveyObservationString*)NativeMethods.Malloc(unchecked((uint)sizeof(MXSurveyObservationString)));
      try
      {
        // A null allocation returns null; callers must check before use.
        if (null != stringTableRecord)
          return (StringTableRecord*)NativeMethods.mx_SurveyObservationString_construct_P_MXSurveyObservationString(stringTableRecord);
        else
          return null;
      }
      catch
      {
        // Releases the block only on a construction failure, then rethrows.
        NativeMethods.Free((void*)stringTableRecord);
        throw;
      }
    }

    internal sealed override StringPoint[] getArray (int numPoints)
    {
      // Element type must match the points this string holds.
      return new SurveyObservationStringPoint[numPoints];
    }

    #endregion
  }
 
}
