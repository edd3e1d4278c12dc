/*
 * Backs a one-field editor that lets the user pick a report export format for the wrapped element.
 * InitializeFieldDefinitions binds the element's "ExportType" integer property to a pick-only
 * choice field, and the field fetches its options from GetChoices each time it needs them. Each
 * option pairs a localized label (its "Key") with the integer stored on the element (its "Value"):
 * 0 for PDF, 1 for HTML and 2 for RTF.
 */
using System.Collections.Generic;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Windows.Forms.Reporting.EditorModel
{
    public class ReportExportEditorModel : SingleElementEditorModelBase
    {
        #region Constructor
        public ReportExportEditorModel(object element)
            : base("ReportExportEditorModel", null, element)
        {

        }
        #endregion

        #region SingleElementEditorModelBase Members

        /// <summary>
        /// Names the single element property this editor exposes; it matches the property that the
        /// field definition below binds to.
        /// </summary>
        protected override string[] ElementProperties
        {
            get { return new string[] { "ExportType" }; }
        }

        protected override void InitializeFieldDefinitions()
        {
            // The attribute is an int with no unit, no validation and a default of 0, so a new
            // element starts at the first choice (PDF).
            IAttributeDefinition iad = new DisconnectedAttributeDefinition("ExportType",
                typeof(int),
                string.Empty,
                Syrofen.Support.Units.Unit.None,
                ChoiceValidaterFactory.Current.None(),
                "ExportTypeLabel",
                string.Empty, string.Empty,
                    0
                    );
            IField baExportType = new ObjectAttributeModel(iad, Element, "ExportType");
            // The lines after this one reach the new definition as the last entry in
            // FieldDefinitions, so nothing may be added between them.
            FieldDefinitions.Add(new ChoiceFieldDefinition(this, baExportType, baExportType.Name));
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetChoices);
          
        }

        /// <summary>
        /// Builds a fresh list on every call, so the labels follow the current TextManager
        /// language; the parameters are not used.
        /// </summary>
        private System.Collections.IList GetChoices(IFieldDefinition fd, int id)
        {
            System.Collections.IList choices = new System.Collections.ArrayList();
            choices.Add(new DictionaryEntryEx(TextManager.Current["PDFExport"], 0));
            choices.Add(new DictionaryEntryEx(TextManager.Current["HTMLExport"], 1));
            choices.Add(new DictionaryEntryEx(TextManager.Current["RTFExport"], 2));
            return choices;
        }

        /// <summary>
        /// Pairs the same three labels with the ids 0, 1 and 2, in the same order as GetChoices.
        /// </summary>
        private Syrofen.Framework.Support.ChoiceMapping GetChoiceMapping(IFieldDefinition fd, int id)
        {
            object[] values = { TextManager.Current["PDFExport"], 
                             TextManager.Current["HTMLExport"], 
	                         TextManager.Current["RTFExport"] };
            object[] ids = { 0, 1, 2 };
            return new Syrofen.Framework.Support.ChoiceMapping(values, ids);
        }

       
        #endregion
    }
}
