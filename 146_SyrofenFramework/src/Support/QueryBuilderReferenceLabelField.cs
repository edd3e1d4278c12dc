using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.EditorModel;
using Syrofen.Domain;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// This class wraps a field from a reference provider to be used in
    /// Query Builder.  It returns values based on the index of a unique
    /// value in the value list, relayed to the underlying reference
    /// field.  This also handles the quirk of the listview passing -1
    /// for the start of the unique value list.  The naming is
    /// somewhat inconsistent - since we are wrapping the label field,
    /// this class is called QueryBuilderReferenceLabelField.
    /// </summary>
    public class QueryBuilderReferenceLabelField : IField, IAttributeDefinition
    {
        private QueryUniqueValuesListViewEditorModel m_listViewEditorModel;
        private IField m_fieldLabel;

        public QueryBuilderReferenceLabelField(QueryUniqueValuesListViewEditorModel listViewEditorModel, IField labelField)
        {
            m_listViewEditorModel = listViewEditorModel;
            m_fieldLabel = labelField;
        }

        #region IField Members

        public object GetValue(int id)
        {
            // The list view passes -1 for the start of the unique-value list. That entry, or any
            // value that is not positive, falls back to the default label instead of reaching the
            // wrapped field.
            int listViewID = (int)QueryUniqueValuesListViewEditorModel.UniqueValueAt(id);
            if (listViewID > 0)
                return Field.GetValue(listViewID);
            // The default text is looked up through TextManager.Current, so it follows the current
            // language.
            return TextManager.Current["hfm.ActiveNumericalEngineTypeFieldDefaultValue"];
        }

        public System.Collections.IDictionary GetValues(HmIDCollection ids)
        {
            // Bulk reads are not supported and return null instead of throwing, unlike the point
            // fields.
            return null;
        }

        public System.Collections.IDictionary GetValues()
        {
            return null;
        }

        public int Id
        {
            get { return 0; }
        }

        public string Notes
        {
            get
            {
                return string.Empty;
            }
            set
            {}
        }

        public string Name
        {
            get { return "QueryBuilderReferenceLabel"; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }
        #endregion

        #region IAttributeDefinition Members

        public string Label
        {
            get
            {
                // The field Name doubles as the text key for the label.
                return TextManager.Current[Name];
            }
            set
            {
            }
        }

        public string Category
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

        public object DefaultValue
        {
            get
            {
                return string.Empty;
            }
        }

        public Type Type
        {
            get { return typeof(string); }
        }

        public string TypeCategory
        {
            get { return string.Empty; }
        }

        public Unit StorageUnit
        {
            get { return Unit.None; }
        }

        public IChoiceValidater Validater
        {
            get
            {
                return ChoiceValidaterFactory.Current.None();
            }
        }

        #endregion

        #region Private Members

        private QueryUniqueValuesListViewEditorModel QueryUniqueValuesListViewEditorModel
        {
            get { return m_listViewEditorModel; }
        }

        private IField Field
        {
            get { return m_fieldLabel; }
        }

        #endregion
    }
}
