/*
 * Makes a formula field editor list the fields of a domain element type and lets the user choose a
 * display unit for each one. NewVariableListViewEditorModel builds the field list from the current
 * project's data set, and UDXFieldsEditorModel casts the base list model back to that type for the
 * other methods. EditVariableDisplayUnit gets a one-formatter model from
 * NewNumericFormatterFormModel, shows a dialog, and on OK stores the chosen unit as the field's
 * working unit.
 */
using System;
using Eng = Syrofen.Domain;
using surrounds = Syrofen.Framework.Application;
using Windows = Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.UserDataExtensions.EditorModel;

namespace Syrofen.UserDataExtensions.Application
{
    public class UDXFormulaFieldEditorFormModel : FormulaFieldEditorFormModel
    {
        #region Constructors

        public UDXFormulaFieldEditorFormModel(surrounds.IApplicationModel aapplicationModel, Windows.Domain.IFormulaElement element, Windows.Domain.IFormulaElementManager formulaElementManager)
            : base(aapplicationModel, element, formulaElementManager)
        {}

        #endregion

        private UDXFieldListViewEditorModel UDXFieldsEditorModel
        {
            // The cast works only when the base list model is a UDXFieldListViewEditorModel, as
            // built by NewVariableListViewEditorModel below; otherwise it throws.
            get { return (UDXFieldListViewEditorModel)base.VariableListViewEditorModel; }
        }

        #region IFormulaFieldEditor Members

        public override bool EditVariableDisplayUnit(System.Windows.Forms.Form owner, int variablePosition)
        {
            // variablePosition indexes Fields directly, so it must lie within the list's range.
            IField field = UDXFieldsEditorModel.Fields[variablePosition] as IField;
            NumericFormatterFormModel formModel = NewNumericFormatterFormModel(field);
            using (FormulaDisplayUnitEditorForm editor = new FormulaDisplayUnitEditorForm(formModel))
            {
                // If the dialog ends with OK, the chosen display unit is turned into a unit index
                // and stored as the field's working unit. Any other result leaves the field as it
                // was and returns false.
                if (FormLibrary.ShowDialog(editor, this, false) == System.Windows.Forms.DialogResult.OK)
                {
                    ((Eng.IUnitizedField)field).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(formModel.NumericFormatterEditorModel.NumericFormatter.DisplayUnit);
                    return true;
                }
            }
            return false;
        }

        public override QuickAttributeSelectionUserControlModel NewQuickAttributeSelectionUserControlModel()
        {
            // The collection is sized to the field count up front and filled in list order.
            FieldCollection fieldCollection = new FieldCollection(UDXFieldsEditorModel.Fields.Count);
            for (int i = 0; i < UDXFieldsEditorModel.Fields.Count; i++)
            {
                fieldCollection.Add(((IField)UDXFieldsEditorModel.Fields[i]));
            }

            return new QuickAttributeSelectionUserControlModel(DomainApplicationModel, fieldCollection);
        }

        public NumericFormatterFormModel NewNumericFormatterFormModel(IField field)
        {
            // The shared formatter is looked up by the field type's numeric formatter name, and
            // only its format code and decimal digits are carried over.
            NumericFormatter customFormatter = ((UDXApplicationModel)ApplicationModel).UDXNumericPresentationManager[((Eng.IDomainField)field).FieldType.NumericFormatterName];

            // The dialog edits a new formatter held in its own presentation manager, not the
            // shared formatter. That new formatter starts in the field's storage unit.
            NumericPresentationManager presentationManager = new NumericPresentationManager();
            NumericFormatter numericFormatter = new NumericFormatter(1,
                field.Name,
                UnitConversionManager.Current.UnitAt(((Eng.IUnitizedField)field).StorageUnitIndex),
                customFormatter.FormatCode,
                customFormatter.DecimalDigits,
                false,
                field.Label);
            presentationManager.AddFormatter(numericFormatter);

            // The editor model and the undo manager are given the same instance id.
            int instanceId = 1;

            return new NumericFormatterFormModel(ApplicationModel, new Syrofen.Framework.Adapting.NumericFormatterEditorModel(field.Name, presentationManager, instanceId), new Syrofen.Framework.Support.UndoManager(instanceId));
        }

        protected override Windows.Domain.IFormulaVariableListViewEditorModel NewVariableListViewEditorModel()
        {
            // If the current project is not an IDomainProject, the as cast yields null and reading
            // DomainDataSet throws.
            Eng.IDomainDataSet dataSet = (((IProjectApplicationModel)base.DomainApplicationModel).ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
            Eng.IDomainElementManager elementManager = dataSet.DomainElementManager(base.FormulaElementManager.ElementTypeId);

            // Supported fields and supported result fields both come from the element manager that
            // matches the formula element's type id.
            return new UDXFieldListViewEditorModel(((IListManager)elementManager).SupportedFields(), elementManager.SupportedResultFields(), ((UDXApplicationModel)ApplicationModel).UDXNumericPresentationManager);
        }

        #region Overrides of FormulaFieldEditorFormModel

        public override bool SupportsFieldSelection
        {
            get { return true; }
        }

        public override bool SupportsUnitSelection
        {
            get { return true; }
        }

        #endregion

        #region IFormulaFieldEditorFormModel Members

        public override string VariableListLabelKey
        {
            // The value is a text resource key for the caption of the variable list.
            get { return "labelFields"; }
        }

        public override string Label
        {
            // The text resource named Name is filled with two arguments: the formula element's
            // label and the localized name of its element type.
            get { return TextManager.Current[Name, new string[] { base.FormulaElement.Label,
                TextManager.Current[Eng.StandardDomainElementTypeName.GetStandardDomainElementTypeName(base.FormulaElement.ElementTypeId), new string[0]] }]; }
        }

        #endregion

        #endregion
    }
}
