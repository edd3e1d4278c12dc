/*
 * Base for drawing creators that lay out scaled profile charts, offering helpers for splitting
 * labels, building evenly spaced axis values, rescaling Y values against the default drawing
 * scales and converting units. Whether those defaults are the SI or the other set is fixed at
 * construction by IsSI.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Steema.TeeChart;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;

namespace Syrofen.Drawing.Control.Support
{
  public abstract class ScaledProfileDrawingCreatorBase
  {
    #region Fields (1)

    private bool m_isSI;

    #endregion Fields 

    #region Constructors (1)

    public ScaledProfileDrawingCreatorBase(bool isSI)
    {
      m_isSI = isSI;
    }

    #endregion Constructors 

    #region Properties (1)

    public bool IsSI
    {
      get { return m_isSI; }
    }

    #endregion Properties 

    #region Protected Methods (8) 

    /// <summary>
    /// Splits on '\n' only, so a '\r' before it stays at the end of the line; an empty string gives
    /// one empty line.
    /// </summary>
    protected string[] BreakStringIntoLines(string textString)
    {
      return textString.Split(new char[]{'\n'});
    }

    /// <summary>
    /// Snaps the start down to a multiple of increment and steps until maxValue is reached or
    /// passed, keeping that last step. Example: min 3, max 10, increment 4 gives start
    /// 4*floor(0.75)=0 and values 0, 4, 8, 12, with actualMinValue 0 and actualMaxValue 12. An
    /// increment of zero returns an empty array and leaves the out values equal to the inputs.
    /// </summary>
    protected double[] CalculateIncrementalValuesInclusive(double minValue, double maxValue, double increment,
      out double actualMinValue, out double actualMaxValue)
    {
      actualMinValue = minValue;
      actualMaxValue = maxValue;
      if (increment == 0) return new double[0];
      DoubleCollection doubles = new DoubleCollection();
      double initial = increment * Math.Floor(minValue / increment);
      actualMinValue = initial;
      while (initial < maxValue)
      {
        doubles.Add(initial);
        initial += increment;
      }
      doubles.Add(initial);
      actualMaxValue = initial;
      
      return doubles.ToArray();
    }

    /// <summary>
    /// Scales Y about scaleOrigin.Y by the same factor as ScaleValueY and returns the point with X
    /// untouched. When drawingScale.Y equals the default vertical scale and drawingScale.X the
    /// default horizontal one, the factor is 1 and the point is unchanged.
    /// </summary>
    protected GeometryPoint ScalePoint(GeometryPoint point, GeometryPoint scaleOrigin, GeometryPoint drawingScale)
    {
      point.Y -= scaleOrigin.Y;
      
      point.Y *= ScaledProfileDrawingData.GetDefaultVerticalDrawingScale(IsSI) /
        drawingScale.Y;
      
      point.Y *= drawingScale.X /
        ScaledProfileDrawingData.GetDefaultHorizontalDrawingScale(IsSI);
      
      point.Y += scaleOrigin.Y;
      return point;
    }

    /// <summary>
    /// Returns val as given, so ScaleValueXArray yields a new array holding the same values.
    /// </summary>
    protected double ScaleValueX(double val, GeometryPoint drawingScale)
    {
      return val;
    }

    protected double[] ScaleValueXArray(double[] vals, GeometryPoint drawingScale)
    {
      if (vals == null) return null;
      double[] valsArray;
      valsArray = new double[vals.Length];
      for (int i = 0; i < vals.Length; i++) 
        valsArray[i] = ScaleValueX(vals[i], drawingScale);
      return valsArray;
    }

    /// <summary>
    /// Multiplies by (default vertical / drawingScale.Y) times (drawingScale.X / default
    /// horizontal); for example, a drawingScale.Y of half the default doubles the value when X
    /// matches its default.
    /// </summary>
    protected double ScaleValueY(double val, GeometryPoint drawingScale)
    { 
      return val 
        * ScaledProfileDrawingData.GetDefaultVerticalDrawingScale(IsSI) / drawingScale.Y
        * drawingScale.X / ScaledProfileDrawingData.GetDefaultHorizontalDrawingScale(IsSI); 
    }

    protected double[] ScaleValueYArray(double[] vals, GeometryPoint drawingScale)
    {
      if (vals == null) return null;
      double[] valsArray;
      valsArray = new double[vals.Length];
      for (int i = 0; i < vals.Length; i++)
        valsArray[i] = ScaleValueY(vals[i], drawingScale);
      return valsArray;
    }

    /// <summary>
    /// The destination unit performs the conversion from the source unit.
    /// </summary>
    protected double ConvertToUnit(double val, Unit sourceUnit, Unit destUnit)
    {
      return destUnit.ConvertFrom(val, sourceUnit); 
    }

    #endregion Protected Methods 
  }
}
