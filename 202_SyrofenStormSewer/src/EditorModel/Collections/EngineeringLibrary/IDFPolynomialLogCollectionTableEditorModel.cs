/*
 * Shows a storm-event collection as an editable five-column grid: a return event plus four
 * coefficients labelled A to D. InitializeFieldDefinitions fetches each field from the
 * collection's field list manager and wraps it in a unitized definition with a numeric formatter.
 * InitializeColumnDefinitions then finds those definitions again by name to lay out the columns.
 * Rows can be added, edited and removed, but column labels cannot be edited in place.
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

namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary
{
    public class IDFPolynomialLogCollectionTableEditorModel : CollectionElementTableEditorModelBase
    {
        #region Constructors

        public IDFPolynomialLogCollectionTableEditorModel(ICollectionFieldListManager aicflm, string name, NumericPresentationManager anpm)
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

            // Each fetched field must also be an IEditField, because DefaultValue is read through
            // an as-cast that gives null for any other type, and reading the property would then
            // throw.
            iBaseField = CollectionFieldListManager.Field("StormEventsCollection_ReturnEvent");

            // The return event uses the ReturnEvent numeric formatter, while each coefficient
            // below uses the General formatter.
            FieldDefinitions.Add(
                new UnitizedDomainFieldDefinition(this, iBaseField, iBaseField.Name,
                    (iBaseField as IEditField).DefaultValue,
                    NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ReturnEvent)]));

            iBaseField = CollectionFieldListManager.Field("IdfPolynomialLogType_CoeffA");

            FieldDefinitions.Add(
                new UnitizedDomainFieldDefinition(this, iBaseField, iBaseField.Name,
                    (iBaseField as IEditField).DefaultValue,
                    NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.General)]));


            iBaseField = CollectionFieldListManager.Field("IdfPolynomialLogType_CoeffB");

            FieldDefinitions.Add(
                new UnitizedDomainFieldDefinition(this, iBaseField, iBaseField.Name,
                    (iBaseField as IEditField).DefaultValue,
                    NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.General)]));

            iBaseField = CollectionFieldListManager.Field("IdfPolynomialLogType_CoeffC");

            FieldDefinitions.Add(
                new UnitizedDomainFieldDefinition(this, iBaseField, iBaseField.Name,
                    (iBaseField as IEditField).DefaultValue,
                    NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.General)]));

            iBaseField = CollectionFieldListManager.Field("IdfPolynomialLogType_CoeffD");

            FieldDefinitions.Add(
                new UnitizedDomainFieldDefinition(this, iBaseField, iBaseField.Name,
                    (iBaseField as IEditField).DefaultValue,
                    NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.General)]));

            // Multiple-value setting is then switched off on every definition added above, all
            // five of them, so it stays after the last Add.
            for (int i = 0; i < FieldDefinitions.Count; i++)
            {
                ((DomainFieldDefinition)FieldDefinitions[i]).SetSupportsSetValues(false);
            }
        }

        /// <summary>
        /// Definitions are stored under iBaseField.Name but looked up here by the key used to fetch
        /// each field, so each lookup depends on a field's Name equalling its key.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            // All five columns are 15 wide and appear in the same order the fields were defined.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StormEventsCollection_ReturnEvent"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IdfPolynomialLogType_CoeffA"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IdfPolynomialLogType_CoeffB"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IdfPolynomialLogType_CoeffC"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IdfPolynomialLogType_CoeffD"), 15));
        }

        #endregion Methods
    }
}
