using System;
using System.IO;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;

namespace Bentley.EngineeringContent.SelectionCriteria
    {
    /// <summary>
    /// Base (and partial implementation) of the <see cref="IECPropertyValueCriteria"/>
    /// interface.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This type has public visibility to enable easier re-use, though
    /// typically new property-value criteria interfaces would inherit from
    /// <see cref="IECPropertyValueCriteria"/> instead of from any of the
    /// implementation classes.
    /// </para>
    /// </remarks>
    [Serializable]
    public abstract class ECPropertyValueCriteria :
        IECPropertyValueCriteria
        {
        #region IECPropertyValueCriteria Members
        /// <summary>
        /// Property type of the property to compare
        /// </summary>
        public virtual IECType PropertyType
            {
            get { return m_propertyType; }
            set { m_propertyType = value; }
            }

        /// <summary>
        /// Name of the property on instances to compare
        /// </summary>
        public virtual string PropertyName
            {
            get { return m_propertyName; }
            set { m_propertyName = value; }
            }

        /// <summary>
        /// The context needed for comparing properties like IECNavigationProperty
        /// </summary>
        public virtual IECPropertyContext PropertyContext
            {
            get { return m_propertyContext; }
            set { m_propertyContext = value; }
            }
        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new ECPropertyValueCriteria with the given state
        /// </summary>
        /// <param name="propertyName">name of the EC property</param>
        /// <param name="propertyType">property type (usually a primitive type)</param>
        /// <exception cref="ArgumentNullException"><paramref name="propertyName"/>
        /// or <paramref name="propertyType"/> is null</exception>
        /// <exception cref="ArgumentException"><paramref name="propertyName"/>
        /// is an empty string</exception>
        public ECPropertyValueCriteria (string propertyName, IECType propertyType)
            {
            // The null check comes before the empty check so a null name reports
            // ArgumentNullException rather than ArgumentException.
            if (null == propertyName)
                {
                throw new ArgumentNullException ("propertyName");
                }
            if (String.Empty == propertyName)
                {
                throw new ArgumentException (SelectionCriteria.StringResourceManager.GetString ("EmptyStringParameter"), "propertyName");
                }
            if (null == propertyType)
                {
                throw new ArgumentNullException ("propertyType");
                }

            // Every instance starts with a non-empty name and a non-null type, but the virtual
            // setters can later replace either with null or empty, and Dump then calls
            // PropertyType.Dump without a null check.
            m_propertyName = propertyName;
            m_propertyType = propertyType;
            // PropertyContext starts unset; Dump prints "NOT SET" for it and derived Clone methods
            // copy it only when present.
            m_propertyContext = null;
            }

        #endregion

        #region IECDump Members

        /// <summary>
        /// Prints the criteria state to the output, for debugging purposes
        /// </summary>
        /// <param name="output">output device</param>
        /// <param name="linePrefix">indent prefix to keep children in line</param>
        public virtual void Dump (TextWriter output, string linePrefix)
            {
            output.WriteLine (linePrefix + "IECPropertyValueCriteria.Property:");
            output.WriteLine (linePrefix + "  Name: " + PropertyName);
            // The type dumps itself with two extra spaces so its lines nest under the "Property:"
            // heading.
            PropertyType.Dump (output, linePrefix + "  ");

            output.WriteLine (linePrefix + "IECPropertyValueCriteria.PropertyContext:");
            if (null != PropertyContext)
                {
                PropertyContext.Dump (output, linePrefix + "  ");
                }
            else
                {
                output.WriteLine (linePrefix + "  NOT SET");
                }
            }

        #endregion

        #region ICloneable Members
        /// <summary>
        /// The base class returns null from both Clone members, so a derived criteria that does not
        /// re-implement them clones to null; ECSpatialCriteria re-implements both.
        /// </summary>
        object ICloneable.Clone()
            {
            return null;
            }
        #endregion

        #region IECCriteria Members

        IECCriteria IECCriteria.Clone()
            {
            return null;
            }

        #endregion


        // members
        private string m_propertyName;
        private IECType m_propertyType;
        private IECPropertyContext m_propertyContext;
        }
    }
