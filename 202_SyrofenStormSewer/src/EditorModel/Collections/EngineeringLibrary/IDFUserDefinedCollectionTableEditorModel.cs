/*
 * Shows user-defined IDF entries as a grid with a label, a return event and a nested IDFCurve
 * collection; an IDFCurveCount field is also defined but given no column. The IDFCurve definition
 * opens its own IDFCurveTableEditorModel and carries an extra edit command that runs EditIDFCurve.
 * EditIDFCurve shows that collection in a modal generic collection editor and commits this model
 * once the dialog closes. Rows can be added, edited and removed; column labels are fixed.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.Rainfall;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Domain;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Forms;


namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary
{
    public class IDFUserDefinedCollectionTableEditorModel : CollectionElementTableEditorModelBase
    {
        #region Constructors

        public IDFUserDefinedCollectionTableEditorModel(ICollectionFieldListManager aicflm, string name, NumericPresentationManager anpm)
            : base(aicflm, name, anpm)
        {
        }

        #endregion Constructors

        #region Properties

        public override bool AllowNew
        {
            get
            {
                return true;
            }
        }

        public override bool AllowEdit
        {
            get
            {
                return true;
            }
        }

        public override bool AllowRemove
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Override to eliminate in-place column edits
        /// </summary>
        public override bool SupportsColumnLabelEditing
        {
            get
            {
                return false;
            }
        }

        #endregion Properties


        #region Methods

        protected override void InitializeFieldDefinitions()
        {
            IField iBaseField = null;

            // The label definition is plain, not unitized, and its display label is replaced with
            // the localized text for the key Label. The cast targets the last definition added, so
            // that line must stay right after its Add.
            iBaseField = CollectionFieldListManager.Field("StormEventsCollection_Label");

            FieldDefinitions.Add(
                new DomainFieldDefinition(this, iBaseField, iBaseField.Name,
                    (iBaseField as IEditField).DefaultValue));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).Label = TextManager.Current["Label"];

            iBaseField = CollectionFieldListManager.Field("StormEventsCollection_ReturnEvent");

            FieldDefinitions.Add(
                new UnitizedDomainFieldDefinition(this, iBaseField, iBaseField.Name,
                    (iBaseField as IEditField).DefaultValue,
                    NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ReturnEvent)]));

            // The curve field is edited as a nested collection through IDFCurveTableEditorModel,
            // and the extra command added to it calls EditIDFCurve.
            iBaseField = CollectionFieldListManager.Field("IDFCurve");

            FieldDefinitions.Add(
                new CollectionDomainFieldDefinition(iBaseField.Name, typeof(IDFCurveTableEditorModel), this, NumericPresentationManager,
                    iBaseField, iBaseField.Name,
                    (iBaseField as IEditField).DefaultValue));

            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditIDFCurve"]
                , new SimpleCommand(new CommandDelegate(EditIDFCurve))));

            // The curve count gets a fixed default of 0 rather than the field's own default value.
            iBaseField = CollectionFieldListManager.Field("IDFCurveCount");

            FieldDefinitions.Add(
                new DomainFieldDefinition(this, iBaseField, iBaseField.Name, 0));


            // Multiple-value setting is switched off on all four definitions, including the
            // collection one.
            for (int i = 0; i < FieldDefinitions.Count; i++)
            {
                ((DomainFieldDefinition)FieldDefinitions[i]).SetSupportsSetValues(false);
            }
        }

        protected override void InitializeColumnDefinitions()
        {
            // Only three columns are built, each 15 wide and looked up by the key used when its
            // field was fetched.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEventsCollection_Label"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEventsCollection_ReturnEvent"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IDFCurve"), 15));
        }

        /// <summary>
        /// Builds a form model over the IDFCurve definition and shows it modally, owned by
        /// whichever form is active. Commit is called after ShowDialog returns whatever the dialog
        /// result, since that result is not read.
        /// </summary>
        private void EditIDFCurve()
        {
            CollectionDomainFieldDefinition iCollDef = (CollectionDomainFieldDefinition)FieldDefinitionNamed("IDFCurve");
            GenericCollectionEditorFormModel iFormModel = new GenericCollectionEditorFormModel("GenericCollectionEditorFormModel", this, iCollDef, "45011", null);
            GenericCollectionEditorForm iForm = new GenericCollectionEditorForm(iFormModel, false, false);
            FormLibrary.ShowDialog(iForm, Form.ActiveForm, true);
            Commit();
        }
        #endregion Methods
    }
}
