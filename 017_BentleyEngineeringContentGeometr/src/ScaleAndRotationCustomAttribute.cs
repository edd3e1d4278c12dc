using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.Utility;

namespace Bentley.EngineeringContent.Geometry
    {
    /// <summary>
    /// Scale and rotation custom attribute class.
    /// </summary>
    /// <remarks>
    /// This custom attribute is built-in into ECObjects in the Geometry schema. It is used for
    /// creating a scale or rotation symbol used in a symbol library.
    /// </remarks>
    public class ScaleAndRotationCustomAttribute : ECExpressionCustomAttribute
      {
      #region constants

      private const  string CLASS_NAME = "ScaleAndRotation";

      private const  string X_SCALE_VALUE  = "XScaleValue";
      private const  string X_SCALE_EXPR   = "XScaleExpression";
      private const  string Y_SCALE_VALUE  = "YScaleValue";
      private const  string Y_SCALE_EXPR   = "YScaleExpression";
      private const  string Z_SCALE_VALUE  = "ZScaleValue";
      private const  string Z_SCALE_EXPR   = "ZScaleExpression";
      private const  string ROTATION_VALUE = "RotationValue";
      private const  string ROTATION_EXPR  = "RotationExpression";

      #endregion constants

      #region constructors

      /// <summary>
      /// Creates a new instance with an empty ECInstance.
      /// </summary>
      public ScaleAndRotationCustomAttribute ()
        : base ()
        {
        }

      /// <summary>
      /// Constructs the custom attribute to wrap the given instance.
      /// </summary>
      /// <param name="instance"></param>
      public ScaleAndRotationCustomAttribute (IECInstance instance)
        : base(instance)
        {
        }

      /// <summary>
      /// Constructs the custom attribute from the custom attribute container.
      /// </summary>
      /// <param name="container"></param>
      public ScaleAndRotationCustomAttribute (IECCustomAttributeContainer container)
        : base(container)
        {
        }

      #endregion constructors

      #region static methods

      /// <summary>
      /// Gets the custom attribute data for the passed in ECCustomAttributeContainer.
      /// Here is a sample scheme ECCustomAttribute element:
      /// <code>
      ///   <ECCustomAttributes>
      ///       <ScaleAndRotation xmlns=Geometry.01.00>
      ///           <XScaleValue>2.5</XScaleValue>
      ///           <XScaleExpression>X * 3.5</XScaleExpression>
      ///           <YScaleValue>2.5</YScaleValue>
      ///           <YScaleExpression>Y * 2.5</YScaleExpression>
      ///           <ZScaleValue>2.5</ZScaleValue>
      ///           <ZScaleExpression>Z * 2.5</ZScaleExpression>
      ///           <RotationValue>90</RotationValue>
      ///           <RotationExpression>ROTATION + 90</RotationExpression>
      ///       </ScaleAndRotation>
      ///   </ECCustomAttributes>
      /// </code>
      /// </summary>
      /// <param name="container">Any ECCustomAttributeContainer, This can be one of: IECClass, IECProperty or IECRelationshipClass</param>
      /// <returns>The custom attribute instance stored on the passed in ECCustomAttributeContainer or null if not found.</returns>
      public static IECInstance GetCustomAttributes (IECCustomAttributeContainer container)
          {
          return container.GetCustomAttributes (CLASS_NAME);
          }

      /// <summary>
      /// Sets the custom attribute instance on the given container.
      /// </summary>
      /// <param name="container">The container to set this object on</param>
      public void SetCustomAttribute (IECCustomAttributeContainer container)
          {
          container.SetCustomAttribute (m_instance);
          }

      /// <summary>
      /// Removes this custom attribute from the passed in ECCustomAttributeContainer if it
      /// exists. If it has already been removed, it will return false.
      /// </summary>
      /// <param name="container">Any ECCustomAttributeContainer, This can be one of: IECClass, IECProperty or IECRelationshipClass</param>
      /// <returns>True, unless the custom attribute held by the container is already removed.</returns>
      public static bool RemoveCustomAttribute (IECCustomAttributeContainer container)
          {
          return container.RemoveCustomAttribute (CLASS_NAME);
          }


      /// <summary>
      /// Indicates if the custom attribute container has been defined.
      /// </summary>
      /// <param name="container">The container to set this object on</param>
      /// <returns>True, if custom attribute container exists..</returns>
      public static bool IsDefined (IECCustomAttributeContainer container)
        {
        return container.IsDefined (CLASS_NAME);
        }

      /// <summary>
      /// Creates the scale and rotation custom attribute from the given container.
      /// </summary>
      /// <param name="container">An ECCustomAttributeContainer of the desired custom attribute to
      /// extract. Any ECCustomAttributeContainer, This can be one of: IECClass, IECProperty or IECRelationshipClass.</param>
      /// <returns>The scale and rotation custom attribute class. If the container does
      /// not contain the desired custom attribute instance, then null is returned.</returns>
      public static ScaleAndRotationCustomAttribute FromCustomAttributes (IECCustomAttributeContainer container)
      {
      IECInstance instance;
      instance = GetCustomAttributes(container);
      if (instance != null)
          {
          return new ScaleAndRotationCustomAttribute(instance);
          }
      return null;
      }

      #endregion static methods

      #region overrides

      /// <summary>
      /// Gets the name of the custom attribute class.
      /// </summary>
      /// <returns>The name of the class that defines the custom attribute.</returns>
      protected override string ClassName
          {
          get { return CLASS_NAME; }
          }

      /// <summary>
      /// Gets the class definition that contains the schema for the custom attribute.
      /// </summary>
      /// <returns>The ECClass that contains the schema for the custom attribute.</returns>
      protected override IECClass ClassDefinition
      {
      get
          {
          if (null == m_class)
              {
              // The class definition is built on first use and cached in m_class. Each property
              // pairs a string expression with a double value.
              m_class = new ECClass(CLASS_NAME);
              m_class.IsDomainClass = false;
              m_class.IsCustomAttribute = true;
              m_class.IsStruct = false;

              m_class.Add (new ECProperty (X_SCALE_EXPR  , ECObjects.ECObjects.StringType));
              m_class.Add (new ECProperty (X_SCALE_VALUE , ECObjects.ECObjects.DoubleType));
              m_class.Add (new ECProperty (Y_SCALE_EXPR  , ECObjects.ECObjects.StringType));
              m_class.Add (new ECProperty (Y_SCALE_VALUE , ECObjects.ECObjects.DoubleType));
              m_class.Add (new ECProperty (Z_SCALE_EXPR  , ECObjects.ECObjects.StringType));
              m_class.Add (new ECProperty (Z_SCALE_VALUE , ECObjects.ECObjects.DoubleType));
              m_class.Add (new ECProperty (ROTATION_EXPR , ECObjects.ECObjects.StringType));
              m_class.Add (new ECProperty (ROTATION_VALUE, ECObjects.ECObjects.DoubleType));
              }
      return m_class;
      }
      }

      #endregion overrides

      #region private helpers for scale and rotation properties
      private double XScaleValue
      {
      get 
          {
          double val;
          // The success flag is ignored here, so an unset value comes back as whatever
          // GetDoublePropertyValue writes to the out parameter.
          GetDoublePropertyValue (out val, X_SCALE_VALUE);
          return val;
          }
      set 
          { 
          SetDoublePropertyValue (X_SCALE_VALUE, value); 
          // Each value and its expression exclude each other. Setting the value clears the
          // expression so that the getters below never see both set.
          SetPropertyToNull (X_SCALE_EXPR);
          }
      }

      private string XScaleExpression
      {
      get 
          { 
          return GetStringPropertyValue (X_SCALE_EXPR);
          }
      set 
          { 
          SetStringPropertyValue (X_SCALE_EXPR, value);
          // Setting the expression clears the numeric value, which keeps the same rule of never
          // having both set.
          SetPropertyToNull (X_SCALE_VALUE);
          }
      }

      private double YScaleValue
      {
      get 
          {
          double val;
          GetDoublePropertyValue (out val, Y_SCALE_VALUE);
          return val;
          }
      set 
          { 
          SetDoublePropertyValue (Y_SCALE_VALUE, value); 
          SetPropertyToNull (Y_SCALE_EXPR);
          }
      }

      private string YScaleExpression
      {
      get 
          { 
          return GetStringPropertyValue (Y_SCALE_EXPR);
          }
      set 
          { 
          SetStringPropertyValue (Y_SCALE_EXPR, value);
          SetPropertyToNull (Y_SCALE_VALUE);
          }
      }

      private double ZScaleValue
      {
      get 
          {
          double val;
          GetDoublePropertyValue (out val, Z_SCALE_VALUE);
          return val;
          }
      set 
          { 
          SetDoublePropertyValue (Z_SCALE_VALUE, value); 
          SetPropertyToNull (Z_SCALE_EXPR);
          }
      }

      private string ZScaleExpression
      {
      get 
          { 
          return GetStringPropertyValue (Z_SCALE_EXPR);
          }
      set 
          { 
          SetStringPropertyValue (Z_SCALE_EXPR, value);
          SetPropertyToNull (Z_SCALE_VALUE);
          }
      }

      private double RotationValue
      {
      get 
          {
          double val;
          GetDoublePropertyValue (out val, ROTATION_VALUE);
          return val;
          }

      set 
          { 
          SetDoublePropertyValue (ROTATION_VALUE, value); 
          SetPropertyToNull (ROTATION_EXPR);
          }
      }

      private string RotationExpression
      {
      get 
          { 
          return GetStringPropertyValue (ROTATION_EXPR);
          }
      set 
          {
          // Here the value is cleared before the expression is stored, the opposite order from the
          // scale setters. The end state is the same.
          SetPropertyToNull (ROTATION_VALUE);
          SetStringPropertyValue (ROTATION_EXPR, value);
          }
      }
      #endregion private helpers for scale and rotation properties

      #region public methods for scale and rotation properties
      /// <summary>
      /// Gets the X scale value or expression as a string.
      /// </summary>
      /// <returns>The X scale expression and falls back to the X scale value if the expression is empty.</returns>
      public string GetXScale()
          {
          string expr = XScaleExpression;
          // A non-empty expression takes precedence over the numeric value. When neither is set,
          // the result is an empty string.
          if (!string.IsNullOrEmpty (expr))
              return expr;
          double val;
          // The number is formatted with the current culture, so 2.5 may come back as "2,5", which
          // SetRotation's invariant fallback does not read as 2.5.
          if (GetDoublePropertyValue (out val, X_SCALE_VALUE))
              return val.ToString();
          return string.Empty;
          }


      /// <summary>
      /// Sets the X scale expression and scale value fields. The given string will
      /// be checked to determine if it is a double, and will set
      /// the XScaleValue, otherwise it will set the
      /// XScaleExpression.
      /// </summary>
      /// <param name="xScaleValueOrExpression">The scale value or expression to set.</param>
      public void SetXScale (string xScaleValueOrExpression)
          {
          double val;
          // If ParseDouble fails, the whole input is stored as an expression, including text such
          // as "abc".
          if (ParseDouble (xScaleValueOrExpression, out val))
              XScaleValue = val;
          else
              XScaleExpression = xScaleValueOrExpression;
          }

      /// <summary>
      /// Sets the X scale and expression to the given value.
      /// </summary>
      /// <param name="xScale">Scale value to set.</param>
      public void SetXScale (double xScale)
          {
          XScaleValue = xScale;
          }

      /// <summary>
      /// Gets the calculated X scale using given instance as an evaluation context.  
      /// </summary>
      /// <param name="xScale">The resulting value.</param>
      /// <param name="instance">The ECInstance that is used in the evaluation context.</param>
      /// <returns></returns>
      public bool GetEvaluatedXScale (out double xScale, IECInstance instance)
          {
          // An evaluated expression takes precedence. When there is no expression or it fails to
          // evaluate, the stored numeric value is used.
          if (GetEvaluatedValue (out xScale, instance, XScaleExpression))
              return true;

          return GetDoublePropertyValue (out xScale, X_SCALE_VALUE);
          }

      /// <summary>
      /// Gets the Y scale value or expression as a string.
      /// </summary>
      /// <returns>The Y scale expression and falls back to the Y scale value if the expression is empty.</returns>
      public string GetYScale ()
          {
          string expr = YScaleExpression;
          if (!string.IsNullOrEmpty (expr))
              return expr;
          double val;
          if (GetDoublePropertyValue (out val, Y_SCALE_VALUE))
              return val.ToString();
          return string.Empty;
          }

      /// <summary>
      /// Sets the Y scale expression and scale value fields. The given string will
      /// be checked to determine if it is a double, and will set
      /// the YScaleValue, otherwise it will set the
      /// YScaleExpression.
      /// </summary>
      /// <param name="yScaleValueOrExpression">The scale value or expression to set.</param>
      public void SetYScale (string yScaleValueOrExpression)
          {
          double val;
          if (ParseDouble (yScaleValueOrExpression, out val))
              YScaleValue = val;
          else
              YScaleExpression = yScaleValueOrExpression;
          }

      /// <summary>
      /// Sets the Y scale and expression to the given value.
      /// </summary>
      /// <param name="yScale">Scale value to set.</param>
      public void SetYScale (double yScale)
          {
          YScaleValue = yScale;
          }

      /// <summary>
      /// Gets the calculated Y scale using given instance as an evaluation context.  
      /// </summary>
      /// <param name="yScale">The resulting value.</param>
      /// <param name="instance">The ECInstance that is used in the evaluation context.</param>
      /// <returns></returns>
      public bool GetEvaluatedYScale (out double yScale, IECInstance instance)
          {
          if (GetEvaluatedValue (out yScale, instance, YScaleExpression))
              return true;

          return GetDoublePropertyValue (out yScale, Y_SCALE_VALUE);
          }

      /// <summary>
      /// Gets the Z scale value or expression as a string.
      /// </summary>
      /// <returns>The Z scale expression and scale value.</returns>
      public string GetZScale ()
        {
        string expr = ZScaleExpression;
        if (!string.IsNullOrEmpty (expr))
            return expr;
        double val;
        if (GetDoublePropertyValue (out val, Z_SCALE_VALUE))
            return val.ToString();
        return string.Empty;
        }

      /// <summary>
      /// Sets the Z scale expression and scale value fields. The given string will
      /// be checked to determine if it is a double, and will set
      /// the ZScaleValue, otherwise it will set the
      /// ZScaleExpression.
      /// </summary>
      /// <param name="zScaleValueOrExpression">The scale value or expression to set.</param>
      public void SetZScale(string zScaleValueOrExpression)
          {
          double val;
          if (ParseDouble (zScaleValueOrExpression, out val))
              ZScaleValue = val;
          else
              ZScaleExpression = zScaleValueOrExpression;
          }

      /// <summary>
      /// Sets the Z scale and expression to the given value.
      /// </summary>
      /// <param name="zScale">Scale value to set.</param>
      public void SetZScale(double zScale)
          {
          ZScaleValue = zScale;
          }

      /// <summary>
      /// Gets the calculated Z scale using given instance as an evaluation context.  
      /// </summary>
      /// <param name="zScale">The resulting value.</param>
      /// <param name="instance">The ECInstance that is used in the evaluation context.</param>
      /// <returns></returns>
      public bool GetEvaluatedZScale (out double zScale, IECInstance instance)
          {
          if (GetEvaluatedValue (out zScale, instance, ZScaleExpression))
              return true;

          return GetDoublePropertyValue (out zScale, Z_SCALE_VALUE);
          }

      /// <summary>
      /// Gets the rotation value or expression as a string.
      /// </summary>
      /// <returns>The rotation expression and falls back to the rotation value if the expression is empty.</returns>
      public string GetRotation()
          {
          string expr = RotationExpression;
          if (!string.IsNullOrEmpty (expr))
              return expr;
          double val;
          if (GetDoublePropertyValue (out val, ROTATION_VALUE))
              return val.ToString();
          return string.Empty;
          }

      /// <summary>
      /// Sets the rotation expression and rotation value fields. The given string will
      /// be checked to determine if it is a double, and will set
      /// the RotationValue, otherwise it will set the
      /// RotationExpression.
      /// </summary>
      /// <param name="rotationValueOrExpression">The rotation value or expression to set.</param>
      public void SetRotation (string rotationValueOrExpression)
          {
          double val;
          // The current culture is tried first and the invariant culture second. For example,
          // "1.5" parses in either culture, and "1,000" is read with a thousands separator under
          // the invariant culture.
          if (double.TryParse (rotationValueOrExpression, System.Globalization.NumberStyles.Float,
              System.Globalization.CultureInfo.CurrentCulture, out val))
              RotationValue = val;
          else if (double.TryParse (rotationValueOrExpression,
              System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite |
              System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint |
              System.Globalization.NumberStyles.AllowThousands | System.Globalization.NumberStyles.AllowExponent,
              System.Globalization.CultureInfo.InvariantCulture, out val))
              RotationValue = val;
          else
              RotationExpression = rotationValueOrExpression;
          }


      /// <summary>
      /// Sets the rotation and expression to the given value.
      /// </summary>
      /// <param name="rotation">Rotation value to set.</param>
      public void SetRotation (double rotation)
          {
          RotationValue = rotation;
          }

      /// <summary>
      /// Gets the calculated rotation using given instance as an evaluation context.  The result is in radians.
      /// </summary>
      /// <param name="rotation">The resulting value.</param>
      /// <param name="instance">The ECInstance that is used in the evaluation context.</param>
      /// <returns>False, if a rotation value could not be defined. True, if rotation was calculated successfully or defined in an RotationValue custom attribute custom attribute propery.</returns>
      public bool GetEvaluatedRotation (out double rotation, IECInstance instance)
          {
          // Both sources are stored in degrees.
          bool success = GetEvaluatedValue (out rotation, instance, RotationExpression);

          // When neither source yields a value, rotation is left as the base method set it and
          // false is returned, with no conversion applied.
          if ( ! success )
              success = GetDoublePropertyValue (out rotation, ROTATION_VALUE);

          // Rotations are stored in degrees in EC which is more human readable.
          // Image manipulation API requires the value to be in radians, so convert
          //  the degrees to radians before returning.
          if (success)
              rotation = (rotation / 180.0) * System.Math.PI;

          return success;
          }

      /// <summary>
      /// Initializes a EC point value with scale information from the custom attribute.
      /// </summary>
      /// <param name="pointValue">The target point value structure to initialize.</param>
      /// <param name="instanceContext">The context for an expression evaluation.</param>
      public void ApplyToPoint (ECPointValue pointValue, IECInstance instanceContext)
        {
        double scaleFactor;

        // A missing or unevaluable scale defaults to 1.0, so the point keeps its natural size. The
        // value is written in every case, including the failure case.
        if (GetEvaluatedXScale (out scaleFactor, instanceContext))
            pointValue.XScale = scaleFactor;
        else
            pointValue.XScale = 1.0;    // CAUTION: This MUST always have some value!

        if (GetEvaluatedYScale (out scaleFactor, instanceContext))
            pointValue.YScale = scaleFactor;
        else
            pointValue.YScale = 1.0;    // CAUTION: This MUST always have some value!

        if (GetEvaluatedZScale (out scaleFactor, instanceContext))
            pointValue.ZScale = scaleFactor;
        else
            pointValue.ZScale = 1.0;    // CAUTION: This MUST always have some value!
        }

      /// <summary>
      /// Initializes an ECPointValue with scale information from a ScaleAndRotation custom attribute.
      /// </summary>
      /// <param name="customAttrContainer">The custom attribute container holding the ECCustomAttributes with a custom attribute instance.</param>
      /// <param name="instanceContext">The context for an instance expression evaluation.</param>
      /// <param name="pointValue">The ECPointValue to initialize.</param>
      public static void ApplyToPoint (IECCustomAttributeContainer customAttrContainer, IECInstance instanceContext, ECPointValue pointValue)
        {
        IECInstance scaleRotationCAInstance = GetCustomAttributes (customAttrContainer);
        // When the container has no ScaleAndRotation attribute, pointValue is left unchanged; the
        // 1.0 defaults are not applied.
        if (null != scaleRotationCAInstance)
          {
          ScaleAndRotationCustomAttribute scaleRotationCA = new ScaleAndRotationCustomAttribute (scaleRotationCAInstance);
          scaleRotationCA.ApplyToPoint (pointValue, instanceContext);
          }
        }

      /// <summary>
      /// Initializes a EC point value with scale and rotation information from the custom attribute.
      /// </summary>
      /// <param name="rotatedPt">The target point value structure to initialize.</param>
      /// <param name="instanceContext">The context for an instance expression evaluation.</param>
      public void ApplyToRotatedPoint (ECRotatedPointValue rotatedPt, IECInstance instanceContext)
        {
        double rotation;

        // The evaluated rotation is already in radians. Example: a stored 90 degrees becomes about
        // 1.5708. On failure the rotation is set to 0.
        if (GetEvaluatedRotation (out rotation, instanceContext))
            rotatedPt.Rotation = rotation;
        else
            rotatedPt.Rotation = 0.0;   // CAUTION: This MUST always have some value!
      
        // A rotated point is passed where a point value is expected, so it receives the same scale
        // defaults of 1.0.
        this.ApplyToPoint (rotatedPt, instanceContext);
        }


      /// <summary>
      /// Initializes an ECPointValue with scale and rotation information from a ScaleAndRotation custom attribute.
      /// </summary>
      /// <param name="customAttrContainer">The custom attribute container holding the ECCustomAttributes with a custom attribute instance.</param>
      /// <param name="instanceContext">The context for an instance expression evaluation.</param>
      /// <param name="rotatedPt">The ECRotatedPointValue to initialize.</param>
      public static void ApplyToRotatedPoint (IECCustomAttributeContainer customAttrContainer, IECInstance instanceContext, ECRotatedPointValue rotatedPt)
        {
        IECInstance scaleRotationCAInstance = GetCustomAttributes (customAttrContainer);
        // When the container has no attribute, both rotation and scale on rotatedPt are left
        // unchanged.
        if (null != scaleRotationCAInstance)
          {
          ScaleAndRotationCustomAttribute scaleRotationCA = new ScaleAndRotationCustomAttribute (scaleRotationCAInstance);
          scaleRotationCA.ApplyToRotatedPoint (rotatedPt, instanceContext);
          }
        }
      #endregion public methods for scale and rotation properties
      }
  }
