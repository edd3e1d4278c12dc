using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using System;
using System.IO;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    /// <summary>
    /// The ECPrimitivePropertyValueInListCriteria class is used to represent search criteria that compares the value of a particular ECProperty with a list of property values.
    /// </summary>
    [Serializable]
    public class ECPrimitivePropertyValueInListCriteria : ECPropertyValueCriteria, IECPrimitivePropertyValueInListCriteria, Bentley.ECObjects.IECDump
    {
        private ECPropertyValueInListOperations m_inOperator;
        private IECArrayValue m_valueList;

        /// <summary>The list comparison operation to perform between the query object's property value and the value list.</summary>
        public virtual ECPropertyValueInListOperations InOperator
        {
            get { return m_inOperator; }
            set { m_inOperator = value; }
        }

        /// <summary>The list of values to compare with the value of that queried property in the the ECClass.</summary>
        public virtual IECArrayValue ValueList
        {
            get { return m_valueList; }
        }

        /// <summary>Type of the property</summary>
        public override IECType PropertyType
        {
            get
            {
                return base.PropertyType;
            }

            set
            {
                // The list is rebuilt only when the new type is not of the current type's runtime
                // kind; otherwise existing values are kept.
                Type portionOfTypeToValidate = PropertyType.GetType();
                Type propertyType = value.GetType();
                if (!portionOfTypeToValidate.IsAssignableFrom (propertyType))
                {
                    // Cleared first so a failure while building the new array does not leave a
                    // list of the old element type.
                    m_valueList = null;
                    IECArrayType arrayType = new ECArrayType (value);

                    m_valueList = (IECArrayValue) arrayType.CreateValue (new ECProperty (PropertyName, arrayType), null);
                }

                // The base type is set last because the check above reads the old PropertyType.
                base.PropertyType = value;
            }
        }

        /// <summary>
        /// Constructs a criteria that does a in comparison between the value in the ECClass and the values in the property value list.
        /// </summary>
        /// <param name="propertyName">name of the ECProperty</param>
        /// <param name="propertyType">type of this array element</param>
        /// <param name="inOperator">inclusion comparison operator to use (ANY or ALL)</param>
        public ECPrimitivePropertyValueInListCriteria (String propertyName, IECType propertyType, ECPropertyValueInListOperations inOperator) : base (propertyName, propertyType)
        {
            m_inOperator = inOperator;

            // The value list always starts empty with the element type, so ValueList is never null
            // after construction.
            IECArrayType arrayType = new ECArrayType (propertyType);
            m_valueList = (IECArrayValue) arrayType.CreateValue (new ECProperty (propertyName, arrayType), null);
        }

        /// <summary>This method outputs the content of this object (for debugging)</summary>
        /// <param name="output">The TextWriter object to send the output to</param>
        /// <param name="linePrefix">Each line output will be prefixed by this string. If null, an empty string will be
        /// used.</param>.
        public override void Dump (TextWriter output, String linePrefix)
        {
            base.Dump (output, linePrefix);

            output.WriteLine (linePrefix + "IECPrimitivePropertyValueInListCriteria.InOperator = <" + InOperator + ">");

            output.WriteLine (linePrefix + "IECPrimitivePropertyValueInListCriteria.ValueList:");

            ((Bentley.ECObjects.IECDump) ValueList).Dump (output, linePrefix + "  ");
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
        public virtual IECPrimitivePropertyValueInListCriteria Clone()
        {
            ECPrimitivePropertyValueInListCriteria newCriteria = new ECPrimitivePropertyValueInListCriteria (PropertyName, PropertyType, InOperator);
            // Written to the field directly because ValueList has no setter; the constructor's
            // empty list is replaced by a copy of this one.
            newCriteria.m_valueList = (IECArrayValue) m_valueList.Clone(null);
            return newCriteria;
        }
        #endregion
    }
}
