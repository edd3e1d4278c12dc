namespace Syrofen.ModelBuilder.Support
{
  #region Using Directives

  using System;
  using System.Collections.Generic;
  using System.Collections;
  using System.Globalization;
  using Syrofen.Support.Support;

  #endregion

  /// <summary>
  /// Factory class for building comparing objects used to sort datatables based on FieldDataType.
  /// </summary>
  public static class ComparerBuilder
  {
    #region Fields

    /// <summary>
    /// The cache is an unsynchronised Dictionary, so concurrent first calls for the same type may
    /// each build a comparer; the later write simply replaces the earlier one.
    /// </summary>
    static IDictionary<FieldDataType, IComparer> ComparerCache = new Dictionary<FieldDataType, IComparer>();

    #endregion

    #region Public and Internal Methods

    /// <summary>
    /// Return a comparer of the matching FieldDataType.
    /// </summary>
    /// <param name="fieldDataType"></param>
    /// <returns>IComparer that was created matching the fieldDataType.</returns>
    public static IComparer GetComparer(FieldDataType fieldDataType)
    {
      IComparer comparer;
      // Each FieldDataType builds its comparer once and then reuses the same instance, so every
      // comparer here must be stateless.
      if (true == ComparerCache.ContainsKey(fieldDataType))
      {
        comparer = ComparerCache[fieldDataType];
      }
      else
      {
        comparer = NewComparer(fieldDataType);
        ComparerCache[fieldDataType] = comparer;
      }
      return comparer;
    }

    #endregion

    #region Private Methods

    private static IComparer NewComparer(FieldDataType fieldDataType)
    {
      switch (fieldDataType)
      {
        case FieldDataType.Real:
          return new RealFieldDataTypeComparer();
        case FieldDataType.Boolean:
          return new BoolFieldDataTypeComparer();
        case FieldDataType.Text:
        case FieldDataType.LongText:
          return new TextFieldDataTypeComparer();
        case FieldDataType.Integer:
          return new IntFieldDataTypeComparer();
      }
      // Any other field type falls back to culture-aware general comparison using the culture
      // current when the comparer is first cached.
      return new System.Collections.Comparer(CultureInfo.CurrentCulture);
    }
    
    #endregion

    #region Comparer Classes

    #region TextFieldDataTypeComparer

    internal sealed class TextFieldDataTypeComparer : IComparer
    {
      internal TextFieldDataTypeComparer()
      {
      }

      public int Compare(object x, object y)
      {
        if (null == x && null == y)
        {
          return 0;
        }

        string txtX = x as string;
        string txtY = y as string;
        // When exactly one side is null, the null side sorts first.
        if (null == x)
        {
          return -1;
        }
        if (null == y)
        {
          return 1;
        }
        // A non-string value becomes null through "as", and txtX.CompareTo then throws if x was
        // not a string.
        return txtX.CompareTo(txtY);
      }
    }

    #endregion

    #region RealFieldDataTypeComparer
    internal sealed class RealFieldDataTypeComparer : IComparer
    {
      public const double FuzzyValue = 0.00001;

      internal RealFieldDataTypeComparer()
      {
      }

      public int Compare(object x, object y)
      {
        // Unboxing requires an actual double; a boxed int or float throws InvalidCastException.
        double xValue = (double)x;
        double yValue = (double)y;
        double diff = Math.Abs(xValue - yValue);

        // Values closer than 0.00001 count as equal, so 1.000001 and 1.000009 sort together.
        // Because of this tolerance, equality is not transitive across a chain of close values.
        if (diff < FuzzyValue)
        {
          return 0;
        }

        if (xValue < yValue)
        {
          return -1;
        }
        return 1;
      }
    }
    #endregion

    #region BoolFieldDataTypeComparer

    internal sealed class BoolFieldDataTypeComparer : IComparer
    {
      internal BoolFieldDataTypeComparer()
      {
      }

      public int Compare(object x, object y)
      {
        bool isBoolean = false;
        // Values that are not bool, int or double sort before booleans instead of throwing.
        bool xBool = GetBoolValue(x, out isBoolean);
        bool yIsBoolean = false;
        bool yBool = GetBoolValue(y, out yIsBoolean);
        if (false == isBoolean)
        {
          return (false == yIsBoolean) ? 0 : -1;
        }

        if (false == yIsBoolean)
        {
          return 1;
        }

        // Unequal booleans are ordered with false before true.
        if (xBool != yBool)
        {
          return xBool ? 1 : -1;
        }
        return 0;
      }

      private bool GetBoolValue(object val, out bool isBoolean)
      {
        isBoolean = true;
        if (val is bool)
        {
          return (bool)val;
        }

        if (val is int)
        {
          if ((int)val != 0)
	        {
		        return true;
	        }
	        return false;
        }

        if (val is double)
        {
          // Any double whose magnitude is at least double.Epsilon counts as true, so 0.5 becomes
          // true and only zero becomes false.
          if (!(Math.Abs((double)val) < double.Epsilon))
	        {
		        return true;
	        }
	        return false;
        }
        isBoolean = false;
        return false;
      }
    }

    #endregion

    #region GeometryPointFieldDataTypeComparer
    /// <summary>
    /// GeometryPointFieldDataTypeComparer
    /// </summary>
    public sealed class GeometryPointFieldDataTypeComparer : System.Collections.IComparer
    {
      private const double FuzzyDistance = 1E-07;

      /// <summary>
      /// GeometryPointFieldDataTypeComparer
      /// </summary>
      public GeometryPointFieldDataTypeComparer()
      {
      }

      #region IComparer Members

      /// <summary>
      /// Compares two geometry points, x, y. Returns 0 if there is a equivalent match.
      /// </summary>
      /// <param name="x">GeometryPoint</param>
      /// <param name="y">GeometryPoint</param>
      /// <returns>0 if there is a equivalent match, otherwise -1.</returns>
      public int Compare(object x, object y)
      {
        GeometryPoint pntX = (GeometryPoint)x;
        GeometryPoint pntY = (GeometryPoint)y;

        return StaticCompare(pntX, pntY);
      }

      /// <summary>
      /// Compares two geometry points, x, y. Returns 0 if there is a equivalent match.
      /// </summary>
      /// <param name="pnt1"></param>
      /// <param name="pnt2"></param>
      /// <returns>0 if there is a equivalent match, otherwise -1.</returns>
      public static int StaticCompare(GeometryPoint pnt1, GeometryPoint pnt2)
      {
        // Both coordinates must lie within 1E-07 of each other. There is no ordering, so the
        // result is 0 for a match and -1 otherwise.
        if (Math.Abs(pnt1.X - pnt2.X) < GeometryPointFieldDataTypeComparer.FuzzyDistance && Math.Abs(pnt1.Y - pnt2.Y) < GeometryPointFieldDataTypeComparer.FuzzyDistance)
        {
          return 0;
        }
        return -1;
      }

      #endregion
    }
    #endregion
    #region IntFieldDataTypeComparer

    internal sealed class IntFieldDataTypeComparer : IComparer
    {
      internal IntFieldDataTypeComparer()
      {
      }

      public int Compare(object x, object y)
      {
        bool isInteger = false;

        int xInt = GetInt32Value(x, out isInteger);
        bool yIsInteger = false;
        int yInt = GetInt32Value(y, out yIsInteger);
        if (false == isInteger)
        {
          return (false == yIsInteger) ? 0 : -1;
        }

        if (false == yIsInteger)
        {
          return 1;
        }

        // Non-numeric values sort before numbers and are resolved before this comparison is reached.
        return xInt.CompareTo(yInt);
      }

      private int GetInt32Value(object val, out bool isInteger)
      {
        isInteger = true;
        if (val is int)
        {
          return (int) val;
        }

        if (val is double)
        {
          // The casts truncate toward zero, so 2.9 compares as 2, and 2.9 and 2.1 compare as
          // equal.
          return (int)(double)val;
        }

        if (val is float)
        {
          return (int)(float)val;
        }

        isInteger = false;
        return 0;
      }
    }

    #endregion
    #endregion
  }
}
