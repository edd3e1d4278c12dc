using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using System;
using System.IO;
using System.Resources;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    /// <summary>
    /// The ECPrimitivePropertyValueCriteria class is used to represent search criteria that compares the value of a particular ECProperty with the property value returned by that instance.
    /// </summary>
    [Serializable]
    public class ECPrimitivePropertyValueCriteria : ECPropertyValueCriteria, IECPrimitivePropertyValueCriteria, Bentley.ECObjects.IECDump
    {
        private ECPropertyComparisonOperations m_comparisonOperator;
        private IECPropertyValue m_comparisonValue;

        /// <summary>The comparison operation to perform between the query object's property value and the value of that queried property in the ECClass.</summary>
        public virtual ECPropertyComparisonOperations ComparisonOperator
        {
            get { return m_comparisonOperator; }
            set { m_comparisonOperator = value; }
        }

        /// <summary>The value to compare with the value of that queried property in the the ECClass.</summary>
        public virtual IECPropertyValue ComparisonValue
        {
            get { return m_comparisonValue; }
            set
            {
                // The value's type must be an instance of the same runtime type as PropertyType; a
                // null value throws NullReferenceException rather than ArgumentException.
                Type propertyType = PropertyType.GetType();
                if (propertyType.IsInstanceOfType (value.Type))
                {
                    m_comparisonValue = value;
                }
                else
                {
                    String msg = SelectionCriteria.StringResourceManager.GetString ("ValueTypeDoesntMatchPropertyType");
                    String errorMsg = String.Format (msg, value.Type.GetType(), propertyType);

                    throw new ArgumentException (errorMsg);
                }
            }
        }

        /// <summary>
        /// Constructs a criteria that does a comparison between the value in the ECClass and the value in the comparison value object.
        /// </summary>
        /// <param name="propertyName">name of the ECProperty</param>
        /// <param name="propertyType">type of the ECProperty</param>
        /// <param name="comparisonOperator">Comparison operator to use.</param>
        public ECPrimitivePropertyValueCriteria (String propertyName, IECType propertyType, ECPropertyComparisonOperations comparisonOperator) : base (propertyName, propertyType)
        {
            m_comparisonOperator = comparisonOperator;
            // The comparison value starts unset, and Dump prints "NOT SET" until it is assigned.
            m_comparisonValue = null;
        }

        /// <summary>This method outputs the content of this object (for debugging)</summary>
        /// <param name="output">The TextWriter object to send the output to</param>
        /// <param name="linePrefix">Each line output will be prefixed by this string. If null, an empty string will be
        /// used.</param>.
        public override void Dump (TextWriter output, String linePrefix)
        {
            base.Dump (output, linePrefix);

            output.WriteLine (linePrefix + "IECPrimitivePropertyValueCriteria.ComparisonOperator = <" + ComparisonOperator + ">");

            output.WriteLine (linePrefix + "IECPrimitivePropertyValueCriteria.ComparisonValue:");

            // ComparisonValue is optional, so a null is printed as a marker instead of being
            // dumped.
            if (ComparisonValue != null)
                ((Bentley.ECObjects.IECDump) ComparisonValue).Dump (output, linePrefix + "  ");
            else
                output.WriteLine (linePrefix + "  NOT SET");
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object
        /// </summary>
        /// <returns>A new object that is a copy of this object</returns>
        object System.ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Clones this object
        /// </summary>
        /// <returns>A new object that is a copy of this object</returns>
        IECCriteria IECCriteria.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Clones this object
        /// </summary>
        /// <returns>A new object that is a copy of this object</returns>
        public virtual IECPrimitivePropertyValueCriteria Clone()
        {
            ECPrimitivePropertyValueCriteria newCriteria = new ECPrimitivePropertyValueCriteria (PropertyName, PropertyType, ComparisonOperator);

            // Assigned through the property so the cloned value is checked against the property
            // type again.
            if (ComparisonValue != null)
                newCriteria.ComparisonValue = ComparisonValue.Clone (null);

            if (PropertyContext != null)
                newCriteria.PropertyContext = PropertyContext.Clone();

            return newCriteria;
        }
        #endregion
    }
}
