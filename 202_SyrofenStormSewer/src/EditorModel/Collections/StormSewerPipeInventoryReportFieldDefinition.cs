/*
 * Represents one fixed value in the pipe inventory report as a unitized field. It stores a label
 * and a double and returns the same formatted value for any id or position, using a conversion
 * handler built from the formatter's display unit. Reading or writing the underlying attribute
 * throws NotSupportedException. NewReportGenerator creates one of these per table row.
 */
using System;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    public class StormSewerPipeInventoryReportFieldDefinition : UnitizedDomainFieldDefinition
    {
        private string m_fieldLabel;
        private double m_fieldValue;
        private NumericConversionHandler m_conversionHandler;

        public StormSewerPipeInventoryReportFieldDefinition(IElementEditorModel aeditorModel, IField attribute, string name, object defaultValue, NumericFormatter formatter, string fieldLabel, double fieldValue) : 
            base(aeditorModel, attribute, name, defaultValue, formatter)
        {
            // The handler uses the formatter's own display unit, so the value is shown in the unit
            // the formatter names.
            m_conversionHandler = new NumericConversionHandler(formatter.DisplayUnit, formatter);
            m_fieldLabel = fieldLabel;
            m_fieldValue = fieldValue;
        }

        /// <summary>
        /// The id is not consulted; every row and id returns the stored value as view text.
        /// </summary>
        public override object GetValue(int aid)
        {
           return m_conversionHandler.ViewStringFromStorageDouble(m_fieldValue);
        }

        public override object GetValueAt(int aposition)
        {
           return GetValue( 0 );
        }

        /// <summary>
        /// No domain attribute backs this field, so any base path that reads or writes one fails
        /// here.
        /// </summary>
        protected override object GetAttributeValue(int aid)
        {
            throw new NotSupportedException();
        }

        protected override void SetAttributeValue(int aid, bool makeLocal, object avalue)
        {
            throw new NotSupportedException();
        }

        protected override string DefaultLabel
        {
            get { return m_fieldLabel; }
        }

        protected NumericConversionHandler NumericConversionHandler
        {
            get { return m_conversionHandler; }
        }
    }
}
