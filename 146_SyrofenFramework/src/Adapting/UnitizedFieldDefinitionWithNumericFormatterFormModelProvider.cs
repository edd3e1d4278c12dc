/*
 * Adds to the unitized field the ability to build a form model for editing its numeric formatter.
 * Each constructor stores the domain application model passed in, and FormModel hands it to every
 * NumericFormatterFormModel it creates. The formatter name and the current value come from the
 * base class's editor model.
 */
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Adapting
    {
    /// <summary>
    /// Summary description for UnitizedFieldDefinitionWithNumericFormatterFormModelProvider.
    /// </summary>
    public class UnitizedFieldDefinitionWithNumericFormatterFormModelProvider : UnitizedFieldDefinition, INumericFormatterFormModelProvider
        {
        #region Constructors
        public UnitizedFieldDefinitionWithNumericFormatterFormModelProvider(
            IElementEditorModel aam, IField aad, IDomainApplicationModel appModel)
            : base(aam, aad)
            {
            m_DomainApplicationModel = appModel;
            }

        public UnitizedFieldDefinitionWithNumericFormatterFormModelProvider(
            IElementEditorModel aam, IField aad, string asName, IDomainApplicationModel appModel)
            : base(aam, aad, asName)
            {
            m_DomainApplicationModel = appModel;
            }

        public UnitizedFieldDefinitionWithNumericFormatterFormModelProvider(
            IElementEditorModel aam, IField aad, string asName, NumericFormatter aformatter, IDomainApplicationModel appModel)
            : base(aam, aad, asName, aformatter)
            {
            m_DomainApplicationModel = appModel;
            }

        #endregion Constructors

        #region Data Members
        /// <summary>
        /// Held only to pass into form models; the value conversion never uses it.
        /// </summary>
        IDomainApplicationModel m_DomainApplicationModel;
        #endregion Data Members

        #region Public IFieldDefinition members
        /// <summary>
        /// Each call builds a new editor model from the current position's value and a new
        /// UndoManager, so separate form models share no undo history.
        /// </summary>
        public NumericFormatterFormModel FormModel()
            {
            NumericFormatterEditorModel editorModel = 
                NumericFormatterEditorModel();

            UndoManager undomanager = new UndoManager(1);
            NumericFormatterFormModel formmodel = 
                new NumericFormatterFormModel(m_DomainApplicationModel, editorModel, undomanager);

            return formmodel;
            }

        #endregion Public IFieldDefinition members
        } // end class UnitizedFieldDefinitionWithNumericFormatterFormModelProvider
    } // end namespace Syrofen.Framework.Adapting
