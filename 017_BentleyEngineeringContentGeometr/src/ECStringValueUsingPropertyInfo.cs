/*
 * Exposes one string property of another object as an EC string value, so edits made through the
 * EC value go straight to that object. The constructor checks the target and the PropertyInfo and
 * requires the property's type to be exactly string. StringValue then reads and writes through
 * reflection on every access and keeps no copy of its own. IsNull always reports false, even when
 * the underlying property holds null.
 */
using System;
using System.Text;
using System.Reflection;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.EngineeringContent.Geometry
    {
    /// <summary>
    /// A string value that reads and writes a string property of another object.
    /// </summary>
    [System.Serializable]
    public class ECStringValueUsingPropertyInfo : Bentley.ECObjects.Instance.ECStringValue
        {
        object m_originalObject;
        PropertyInfo m_propertyInfo;

        #region IECPropertyValue members
        public override bool IsNull
            {
            get
                {
                return false;
                }
            }

        public override string StringValue
            {
            get
                {
                // Read fresh on every access. Exceptions thrown by the property getter arrive
                // wrapped in TargetInvocationException.
                return (string) m_propertyInfo.GetValue (m_originalObject, null);
                }
            set
                {
                // The setter is invoked on the target object, so a read-only property makes this
                // throw.
                m_propertyInfo.SetValue (m_originalObject, value, null);
                }
            }
        #endregion

        #region ctors
        /// <summary>
        /// Create an ECStringValueUsingPropertyInfo
        /// </summary>
        public ECStringValueUsingPropertyInfo(IECProperty property, IECValueContainer container, object original, PropertyInfo propertyInfo)
            : base (property, container, -1)
            {
            if (null == original)
                throw new ArgumentNullException ("original");
            if (null == propertyInfo)
                throw new ArgumentNullException ("propertyInfo");
            // Exact type comparison, so a property declared as object is rejected even when it
            // holds strings.
            if (typeof (string) != propertyInfo.PropertyType)
                throw new ArgumentException(Geometry.StringResourceManager.GetString("FieldTypeNotString"), "propertyInfo");

            this.m_originalObject = original;
            this.m_propertyInfo = propertyInfo;
            }
        #endregion

        }               // ECStringValueUsingPropertyInfo
    }                   // namespace Bentley.EngineeringContent.Geometry
