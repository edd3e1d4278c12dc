/*
 * Provides a read-only flow field whose value is always 0.0 in the CFS storage unit, used for the
 * shutoff row's flow. Writes are ignored, both value collections are empty, and the label is
 * looked up from the field's Name.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions
{
    public class ShutoffFlowField : IUnitizedField, IEditField
    {
        #region Constructors

        public ShutoffFlowField()
        {
        }

        #endregion


        #region IUnitizedField Members

        /// <summary>
        /// Every id, including an unknown one, returns 0.0.
        /// </summary>
        public double GetDoubleValue(int id)
        {
            return 0.0;
        }

        #endregion

        #region IField Members

        public object GetValue(int id)
        {
            return GetDoubleValue(id);
        }
        /// <summary>
        /// Returns an empty table whatever ids are asked for, even though GetValue answers 0.0 for
        /// any id.
        /// </summary>
        public IDictionary GetValues(HmIDCollection ids)
        {
            return new Hashtable(0);
        }
        public IDictionary GetValues()
        {
            return new Hashtable(0);
        }

        public int Id
        {
            get { return 0; }
        }
        public string Notes
        {
            get { return null; }
            set { }
        }

        public string Category
        {
            get { return m_stringCategory; }
            set { m_stringCategory = value; }
        }
        /// <summary>
        /// The working unit always equals the storage unit and the setter discards its value, so no
        /// conversion ever happens.
        /// </summary>
        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return StorageUnitIndex; }
            set { }
        }
        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return UnitConversionManager.UnitIndex.CFS; }
        }
        /// <summary>
        /// This name is also the TextManager key that Label uses.
        /// </summary>
        public string Name
        {
            get 
            { 
                return ShutoffDischargeFieldName; 
            }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Real; }
        }
        public string Label
        {
            get { return TextManager.Current[Name]; }
            set { }
        }
        public object DefaultValue
        {
            get { return 0.0; }
        }

        #endregion

        #region IEditField Members

        /// <summary>
        /// Both writers ignore their arguments, so the value stays 0.0.
        /// </summary>
        public void SetValues(SetValuesOperation operation, object value)
        {
        }

        public void SetValue(int id, object value)
        {
        }

        #endregion

        /// <summary>
        /// Category is the only state this field keeps.
        /// </summary>
        private string m_stringCategory;

        private const string ShutoffDischargeFieldName = "ShutoffDischarge";
    }
}
