/*
 * Adds unit handling to a choice field. One NumericConversionHandler, built from the storage unit
 * and formatter, supplies the formatter, the display unit and its label, and the conversions that
 * subclasses use.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Adapting
{
    public class UnitizedChoiceDomainFieldDefinition : ChoiceDomainFieldDefinition, IUnitizedFieldDefinition, IFieldDefinition, ILabeled, INamable
    {
        private NumericConversionHandler m_numericConversionHandler;

        public UnitizedChoiceDomainFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, string aname, object adefaultValue, Unit storageUnit, NumericFormatter formatter)
            : base(aeditormodel, anattribute, aname, adefaultValue)
        {
            // The handler is created once here and shared by every unit-related member.
            m_numericConversionHandler = new NumericConversionHandler(storageUnit, formatter);
        }

        public NumericFormatterEditorModel NumericFormatterEditorModel()
        {
            // Passes the view value of 1.0 in storage units, which is the factor between stored
            // and shown numbers.
            return new NumericFormatterEditorModel(NumericFormatter.Name, ((ElementEditorModelBase)EditorModel).NumericPresentationManager, NumericConversionHandler.ViewDoubleFromStorageDouble(1d));
        }

        public Unit DisplayUnit
        {
            get { return NumericFormatter.DisplayUnit; }
        }

        public string DisplayUnitLabel
        {
            get { return DisplayUnit.Label; }
        }

        protected NumericConversionHandler NumericConversionHandler
        {
            get { return m_numericConversionHandler; }
        }

        protected NumericFormatter NumericFormatter
        {
            get { return NumericConversionHandler.Formatter; }
        }
    }
}
