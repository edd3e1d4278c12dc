/*
 * Report field definitions that show one value and one label, both fixed at construction: one for
 * an integer and one for a unitized double. Each ignores the id or position it is asked for.
 * GetValueAt calls GetValue(0), and GetValue returns DefaultValue, so every row and element shows
 * the same value.
 */
using Syrofen.Support.Units;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Components
{
    public class WaterPipeInventoryNonUnitizedReportFieldDefinition : DomainFieldDefinition
    {
        private string m_fieldLabel;
        private int m_fieldValue;

        public WaterPipeInventoryNonUnitizedReportFieldDefinition(IElementEditorModel aeditorModel, IField attribute, string name, object defaultValue, string fieldLabel, int fieldValue)
            : base(aeditorModel, attribute, name, defaultValue)
        {
            m_fieldLabel = fieldLabel;
            m_fieldValue = fieldValue;
        }

        /// <summary>
        /// Returns DefaultValue for any id, so GetValue(7) and GetValue(0) give the same result.
        /// </summary>
        public override object GetValue(int aid)
        {
            return DefaultValue;
        }

        public override object GetValueAt(int aposition)
        {
            return GetValue(0);
        }

        /// <summary>
        /// Hands back the stored integer as is, without going through DefaultValue.
        /// </summary>
        protected override object GetAttributeValue(int aid)
        {
            return m_fieldValue;
        }

        protected override string DefaultLabel
        {
            get
            {
                return m_fieldLabel;
            }
        }

        public override object DefaultValue
        {
            get
            {
                return m_fieldValue;
            }
        }
    }

    public class WaterPipeInventoryReportFieldDefinition : UnitizedDomainFieldDefinition
    {
        private string m_fieldLabel;
        private double m_fieldValue;
        
        public WaterPipeInventoryReportFieldDefinition(IElementEditorModel aeditorModel, IField attribute, string name, object defaultValue, NumericFormatter formatter, string fieldLabel, double fieldValue) 
            : base(aeditorModel, attribute, name, defaultValue, formatter)
        {
            m_fieldLabel = fieldLabel;
            m_fieldValue = fieldValue;
        }

        public override object GetValue(int aid)
        {
            return DefaultValue;
        }

        public override object GetValueAt(int aposition)
        {
            return GetValue(0);
        }

        /// <summary>
        /// Yields the raw stored double, while DefaultValue and so GetValue return a converted form
        /// of it.
        /// </summary>
        protected override object GetAttributeValue(int aid)
        {
            return m_fieldValue;
        }

        protected override string DefaultLabel
        {
            get
            {
                return m_fieldLabel;
            }
        }

        public override object DefaultValue
        {
            get
            {
                // The displayed value is the stored double passed through
                // NumericConversionHandler.ViewStringFromStorageDouble, and GetValue and
                // GetValueAt return that result.
                return NumericConversionHandler.ViewStringFromStorageDouble(m_fieldValue);
            }
        }
    }
}
