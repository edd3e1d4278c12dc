/*
 * Represents a valid-time period as a struct-like property value with two date-time members, start
 * and end, each an ECDateTimeValue whose container is this object. Members are reached by name
 * through the string indexer, and GetAsString, SetAsString, FindPropertyValue and GetPropertyValue
 * all route through it. An unset start is DateTime.MinValue and an unset end is DateTime.MaxValue.
 * StringValue renders those bounds as NULL inside "(start, end)" and parses the same form back.
 * The value reports itself as never null and refuses conversion to a native object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.Geometry
    {
    [Serializable]
    public class ECValidTimePeriodValue : ECPropertyValue, IECStructValue
        {
        /// <summary>
        /// Start member. StringValue prints DateTime.MinValue here as NULL.
        /// </summary>
        private ECDateTimeValue   m_startDate;
        private ECDateTimeValue   m_endDate;

        public DateTime StartDate
            {
            get{ return m_startDate.DateTimeValue; }
            set{ m_startDate.DateTimeValue = value; }
            }
        public DateTime EndDate
            {
            get{ return m_endDate.DateTimeValue; }
            set{ m_endDate.DateTimeValue = value; }
            }

        public ECValidTimePeriodValue()
            :
            this(null, null, -1)
            {}
            
        /// <summary>
        /// The base receives the given property only when its type is exactly ECValidTimePeriod,
        /// because the GetType comparison rejects subclasses. Otherwise the base gets a new
        /// property built from the default type name and default instance.
        /// </summary>
        public ECValidTimePeriodValue(IECProperty property, IECValueContainer container, int arrayIndex)
            :
            base((null != property) && (null != property.Type) && (property.Type.GetType() == typeof(ECValidTimePeriod)) ? property : new ECProperty(ECValidTimePeriod.DefaultTypeName, ECValidTimePeriod.DefaultInstance), container, arrayIndex)
            {
            IECProperty startProp  = null;
            IECProperty endProp    = null;
            // Member definitions come from the caller's property type when that type is an
            // IECClass, looked up by the names StartDate and EndDate. Every other case uses the
            // static default properties declared at the end of the class.
            if ((null != property) && (null != property.Type as IECClass))
                {
                startProp   = ((IECClass)property.Type)["StartDate"];
                endProp     = ((IECClass)property.Type)["EndDate"];
                }
            else
                {
                startProp   = g_defStartProp;
                endProp     = g_defEndProp;
                }
            // Each member is created with this object as its container and array index -1, then
            // set to the open bounds.
            m_startDate         = new ECDateTimeValue(startProp, this, -1);
            m_endDate           = new ECDateTimeValue(endProp, this, -1);
            m_startDate.DateTimeValue  = DateTime.MinValue;
            m_endDate.DateTimeValue    = DateTime.MaxValue;
            }
        public virtual IEnumerator<IECPropertyValue> GetEnumerator ()
            {
            return new ECStructIndirectPropertyEnumerator (this);
            }
        IEnumerator IEnumerable.GetEnumerator()
            {
            return GetEnumerator();
            }
        // Print information about this object
        public override void Dump (TextWriter writer, string prefix)
            {
            // Each member is written through its own string conversion, not through StringValue,
            // so open bounds are not shown as NULL here.
            writer.WriteLine (prefix + "Valid from " + m_startDate + " through " + m_endDate);
            }
        // You should never be null
        public override bool IsNull
            {
            get{ return false; }
            }
        /// <summary>
        /// Does nothing and both dates keep their values, which matches IsNull always reporting
        /// false.
        /// </summary>
        public override void SetToNull ()
            {
            }

        /// <summary>
        /// The native value is not supported
        /// </summary>
        public override object NativeValue
            {
            // Both directions throw CantConvert naming the property type; callers go through
            // StringValue or the StartDate and EndDate members instead.
            get{ throw new ECObjectsException.CantConvert (Property.Type.Name, "object"); }
            set{ throw new ECObjectsException.CantConvert ("object", Property.Type.Name); }
            }

        /// <summary>
        /// Get the value of a member property as a string
        /// </summary>
        public virtual string GetAsString (string accessString)
            {
            // An unknown name makes the indexer return null, so reading StringValue from it throws
            // NullReferenceException.
            return this[accessString].StringValue;
            }
        public virtual void SetAsString (string accessString, string newValue)
            {
            this[accessString].StringValue = newValue;
            }
        public virtual IEnumerator<IECPropertyValue> GetEnumerator (bool includeAll)
            {
            // includeAll is not used; the result is the same as the parameterless GetEnumerator.
            return GetEnumerator();
            }
        public virtual IECClass ClassDefinition
            {
            // Null when the property's type is not an IECClass.
            get{ return Type as IECClass; }
            }

        // Search for a value of the property, without creating intermediates
        public virtual IECPropertyValue FindPropertyValue (string accessString, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound)
            {
            // The three create flags are ignored; only the two fixed members can be found, and
            // nothing is ever created.
            return this[accessString];
            }
        public IECPropertyValue GetPropertyValue (string accessString)
            {
            return this[accessString];
            }
        public IECPropertyValue this [string propertyName]
            {
            get
                {
                IECPropertyValue newValue = null;
                // string.Compare without options is case-sensitive, so "startdate" or any other
                // name yields null.
                if (0 == string.Compare (propertyName, "StartDate"))
                    newValue = m_startDate;
                else if (0 == string.Compare (propertyName, "EndDate"))
                    newValue = m_endDate;
                return newValue;
                }
            }

        public override bool IsStruct
            {
            get{ return true; }
            }

        // The contained values (this object itself if holds values itself, other object otherwise)
        public override IECValueContainer ContainedValues
            {
            get{ return this; }
            }

        /// <summary>
        /// Get the value of the VT as a string
        /// </summary>
        public override string StringValue
            {
            get
                {
                StringWriter   formatter = new StringWriter();
                    {
                    formatter.Write ('(');
                    // Open bounds print as NULL, so a freshly constructed value prints "(NULL,
                    // NULL)".
                    if (m_startDate.IsNull || DateTime.MinValue == m_startDate.DateTimeValue)
                        formatter.Write ("NULL");
                    else
                        formatter.Write (m_startDate.DateTimeValue);
                    formatter.Write (", ");
                    if (m_endDate.IsNull || DateTime.MaxValue == m_endDate.DateTimeValue)
                        formatter.Write ("NULL");
                    else
                        formatter.Write (m_endDate.DateTimeValue);
                    formatter.Write (')');
                    }
                return formatter.ToString();
                }
            set
                {
            // recognize the ST_AsText format: (from, through)
                string[]    stringVals = value.Split (s_vtDelimiters);
                bool        haveFirst = false;
                if (null == stringVals || 0 == stringVals.Length)
                    {
                    m_startDate.DateTimeValue = DateTime.MinValue;
                    m_endDate.DateTimeValue = DateTime.MaxValue;
                    return;
                    }
            // get the first non-empty string which will be our start date
                foreach (string singleVal in stringVals)
                    {
                    string  dateString = singleVal.Trim();
                    if (0 == dateString.Length)
                        continue;
                    if (haveFirst)
                        {
                        // NULL is matched case-insensitively by upper-casing the piece, which
                        // resets the end to MaxValue. Any other text is parsed by the member's own
                        // StringValue setter.
                        if (0 == "NULL".CompareTo (dateString.ToUpper()))
                            m_endDate.DateTimeValue = DateTime.MaxValue;
                        else
                            m_endDate.StringValue  = dateString;
                        return;
                        }
                    // The same rule applies to the start: NULL resets it to MinValue.
                    if (0 == "NULL".CompareTo (dateString.ToUpper()))
                        m_startDate.DateTimeValue = DateTime.MinValue;
                    else
                        m_startDate.StringValue  = dateString;
                    haveFirst = true;
                    }
                }
            }
        /// <summary>
        /// Removal always throws InvalidOperationException, with a localized message formatted with
        /// the type name.
        /// </summary>
        public void RemoveValue (IECPropertyValue propertyValue)
            {
            string  messageFormat = Geometry.StringResourceManager.GetString("RemoveValueNotSupportedForGeometryPropertyValues");
            string  message = string.Format (messageFormat, Type.Name);
            throw new InvalidOperationException (message);
            }
        /// <summary>
        /// Shared default member definitions, used when the constructor's property has no class
        /// type.
        /// </summary>
        private static char[]       s_vtDelimiters  = "(,)".ToCharArray();
        private static IECProperty  g_defStartProp  = new ECProperty ("StartDate", Bentley.ECObjects.ECObjects.DateTimeType);
        private static IECProperty  g_defEndProp    = new ECProperty ("EndDate",   Bentley.ECObjects.ECObjects.DateTimeType);
        }
    }
