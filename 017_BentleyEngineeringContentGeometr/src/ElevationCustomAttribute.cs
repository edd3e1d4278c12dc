/*
 * Wraps an "Elevation" custom attribute instance that holds the elevation either as a literal
 * double (ElevationValue) or as an expression string (ElevationExpression). Each private setter
 * clears the other property. Static helpers find, test, remove or wrap the attribute on a
 * custom-attribute container. GetEvaluatedElevation reads the elevation by first evaluating the
 * expression against a given instance and falling back to the literal value. ApplyToPoint writes
 * that result into a point's Z.
 */
using System;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Ogc.Geometry;
using Bentley.EngineeringContent.Utility;

namespace Bentley.EngineeringContent.Geometry
{
    public class ElevationCustomAttribute : ECExpressionCustomAttribute
    {
        #region Constructors
        public ElevationCustomAttribute()
            : base()
        {
        }

        public ElevationCustomAttribute(IECInstance instance)
            : base(instance)
        {
        }

        public ElevationCustomAttribute(IECCustomAttributeContainer container)
            : base(container)
        {
        }
        #endregion

        #region Class and Property Definitions
        private const string CLASS_NAME = "Elevation";
        private const string ELEVATION_VALUE = "ElevationValue";
        private const string ELEVATION_EXPR = "ElevationExpression";

        // Abstract override
        protected override string ClassName
        {
            get
            {
                return CLASS_NAME;
            }
        }

        /// <summary>
        /// The class definition is built on first access and cached in m_class. The expression is
        /// declared as a string property and the value as a double.
        /// </summary>
        protected override IECClass ClassDefinition
        {
            get
            {
                if (null == m_class)
                {
                    m_class = new ECClass(CLASS_NAME);
                    m_class.IsDomainClass = false;
                    m_class.IsCustomAttribute = true;
                    m_class.IsStruct = false;
                    m_class.Add(new ECProperty(ELEVATION_EXPR, Bentley.ECObjects.ECObjects.StringType));
                    m_class.Add(new ECProperty(ELEVATION_VALUE, Bentley.ECObjects.ECObjects.DoubleType));
                }
                return m_class;
            }
        }
        #endregion

        #region IECCustomAttributeContainer Static Methods
        public static IECInstance GetCustomAttributes(IECCustomAttributeContainer container)
        {
            return container.GetCustomAttributes(CLASS_NAME);
        }

        public void SetCustomAttribute(IECCustomAttributeContainer container)
        {
            // Attaches this wrapper's underlying instance to the container. Unlike the other
            // container helpers, this is an instance method.
            container.SetCustomAttribute(m_instance);
        }

        public static bool RemoveCustomAttribute(IECCustomAttributeContainer container)
        {
            return container.RemoveCustomAttribute(CLASS_NAME);
        }

        public static bool IsDefined(IECCustomAttributeContainer container)
        {
            return container.IsDefined(CLASS_NAME);
        }

        /// <summary>
        /// Returns null when the container has no Elevation attribute.
        /// </summary>
        public static ElevationCustomAttribute FromCustomAttributes(IECCustomAttributeContainer container)
        {
            IECInstance inst = GetCustomAttributes(container);
            if (null != inst)
                return new ElevationCustomAttribute(inst);

            return null;
        }
        #endregion

        #region Property Accessors
        private double ElevationValue
        {
            get { double elev; GetDoublePropertyValue(out elev, ELEVATION_VALUE); return elev; }
            // Setting a literal nulls the expression, and setting an expression below nulls the
            // literal, so these setters never leave both holding values.
            set { SetDoublePropertyValue(ELEVATION_VALUE, value); SetPropertyToNull(ELEVATION_EXPR); }
        }
        private string ElevationExpression
        {
            get { return GetStringPropertyValue(ELEVATION_EXPR); }
            set { SetStringPropertyValue(ELEVATION_EXPR, value); SetPropertyToNull(ELEVATION_VALUE); }
        }
        #endregion

        #region Public API
        /// <summary>
        /// The expression takes precedence and is returned as is when non-empty. Otherwise the
        /// literal is formatted with double.ToString, so a value of 12.5 gives "12.5". An empty
        /// string means neither property is set.
        /// </summary>
        public string GetElevation()
        {
            string elevExpr = ElevationExpression;
            if (!String.IsNullOrEmpty(elevExpr))
                return elevExpr;

            double elevation;
            if (GetDoublePropertyValue(out elevation, ELEVATION_VALUE))
                return elevation.ToString();

            return String.Empty;
        }
        public void SetElevation(string elevationValueOrExpression)
        {
            double elevation;
            // Text that ParseDouble accepts, such as "12.5", is stored as a literal; anything it
            // rejects is stored as an expression. Either way the other property is cleared.
            if (ECExpressionCustomAttribute.ParseDouble(elevationValueOrExpression, out elevation))
                ElevationValue = elevation;
            else
                ElevationExpression = elevationValueOrExpression;
        }
        public void SetElevation(double elevation)
        {
            ElevationValue = elevation;
        }

        public bool GetEvaluatedElevation(out double elevation, IECInstance instance)
        {
            // The expression is evaluated against instance first; if that fails, the literal value
            // is read. The result tells whether either one produced a number.
            if (GetEvaluatedValue(out elevation, instance, ElevationExpression))
                return true;

            return GetDoublePropertyValue(out elevation, ELEVATION_VALUE);
        }

        public bool ApplyToPoint(IOgcPoint point, IECInstance instanceContext)
        {
            double elevation;
            bool    ret = GetEvaluatedElevation(out elevation, instanceContext);
            // The point's Z is left untouched when no elevation could be obtained.
            if (ret)
                point.Z = elevation;

            return ret;
        }
        public static void ApplyToPoint(IECCustomAttributeContainer customAttrContainer, IECInstance instanceContext, IOgcPoint point)
        {
            // Does nothing when the container lacks the attribute. The bool returned by the
            // instance ApplyToPoint is dropped.
            IECInstance inst = GetCustomAttributes(customAttrContainer);
            if (null != inst)
                {
                ElevationCustomAttribute ele = new ElevationCustomAttribute(inst);
                ele.ApplyToPoint(point, instanceContext);
                }
        }
        #endregion
    }
}
