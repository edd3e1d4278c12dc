/*
 * Edits and reports the evaporation settings of a rainfall-runoff system alternative.
 * InitializeFieldDefinitions registers the label, the evaporation type, a dry-period flag, a
 * constant value, twelve monthly values and two views of a time-series curve, all at once.
 * ReportFieldDefinitions reads the current EvaporationType and picks only the matching subset from
 * those registered fields. Records can be edited but never added or removed. The report key is the
 * name handed to the constructor.
 */
using Syrofen.Framework.Manager;
using System;
using System.Collections;
using System.ComponentModel;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Alternatives
{
    public class EvaporationRainfallRunoffSystemAlternativeEditorModel : SystemAlternativeRecordEditorModelBase
    {
        #region Constructors

        public EvaporationRainfallRunoffSystemAlternativeEditorModel(string astringName, IModelingElementManager amanagerModeling, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IAlternative aalternative, Framework.Application.IApplicationModel aapplicationmodel, int aintPosition)
            : base(astringName, amanagerModeling, anpm, achannel, aundomanager, aalternative, aapplicationmodel, aintPosition)
        {

        }

        #endregion //Constructors
        /// <summary>
        /// The result depends on the current value of EvaporationType, so two calls can return
        /// different lists if the type changes between them.
        /// </summary>
        public override IList ReportFieldDefinitions()
        {
            // The capacity is the full definition count, which is only an upper bound. The largest
            // result is monthly: Label, type, the dry-period flag and 12 months, for 15 entries.
            IList fieldDefinitions = new System.Collections.ArrayList(FieldDefinitions.Count);

            // Label and EvaporationType are added whatever the type, so any report has at least
            // these two rows.
            fieldDefinitions.Add(FieldDefinitionNamed("Label"));
            // This is fetched as a binding definition because its Value, the current evaporation
            // type, drives the switch below.
            IBindingFieldDefinition evaporationTypeFieldDefinition = BindingFieldDefinitionNamed("EvaporationType");
            fieldDefinitions.Add(evaporationTypeFieldDefinition);
            // Value is cast straight to the enum. A value not listed here goes to default and adds
            // nothing beyond the first two fields.
            switch ((EvaporationTypeEnum)evaporationTypeFieldDefinition.Value)
            {
                case EvaporationTypeEnum.ConstantEvaporationType:
                    // For a constant type the report has Label, EvaporationType, the dry-period
                    // flag and the constant value, for 4 entries.
                    fieldDefinitions.Add(FieldDefinitionNamed("RainfallRunoff_EvapDuringDryPeriods"));
                    fieldDefinitions.Add(FieldDefinitionNamed("ConstantEvaporationType_ConstantEvaporation"));
                    break;
                case EvaporationTypeEnum.MonthlyEvaporationType:
                    fieldDefinitions.Add(FieldDefinitionNamed("RainfallRunoff_EvapDuringDryPeriods"));
                    // Each name must match the name registered in InitializeFieldDefinitions
                    // exactly as written, including MonthlyEvaporationType_Feburary, or the lookup
                    // will not find the definition.
                    fieldDefinitions.Add(FieldDefinitionNamed("MonthlyEvaporationType_January"));
                    fieldDefinitions.Add(FieldDefinitionNamed("MonthlyEvaporationType_Feburary"));
                    fieldDefinitions.Add(FieldDefinitionNamed("MonthlyEvaporationType_March"));
                    fieldDefinitions.Add(FieldDefinitionNamed("MonthlyEvaporationType_April"));
                    fieldDefinitions.Add(FieldDefinitionNamed("MonthlyEvaporationType_May"));
                    fieldDefinitions.Add(FieldDefinitionNamed("MonthlyEvaporationType_June"));
                    fieldDefinitions.Add(FieldDefinitionNamed("MonthlyEvaporationType_July"));
                    fieldDefinitions.Add(FieldDefinitionNamed("MonthlyEvaporationType_August"));
                    fieldDefinitions.Add(FieldDefinitionNamed("MonthlyEvaporationType_September"));
                    fieldDefinitions.Add(FieldDefinitionNamed("MonthlyEvaporationType_October"));
                    fieldDefinitions.Add(FieldDefinitionNamed("MonthlyEvaporationType_November"));
                    fieldDefinitions.Add(FieldDefinitionNamed("MonthlyEvaporationType_December"));
                    break;
                case EvaporationTypeEnum.TimeSeriesEvaporationType:
                    fieldDefinitions.Add(FieldDefinitionNamed("RainfallRunoff_EvapDuringDryPeriods"));
                    // Only the first TimeEvaporationCurve definition is reported. The second one,
                    // registered under the same name with a "2" suffix, is left out.
                    fieldDefinitions.Add(FieldDefinitionNamed("TimeEvaporationCurve"));
                    break;
                // The Temperature and Pan types add only the dry-period flag and no evaporation
                // values.
                case EvaporationTypeEnum.Temperature:
                    fieldDefinitions.Add(FieldDefinitionNamed("RainfallRunoff_EvapDuringDryPeriods"));
                    break;
                case EvaporationTypeEnum.Pan:
                    fieldDefinitions.Add(FieldDefinitionNamed("RainfallRunoff_EvapDuringDryPeriods"));
                    break;
                default:
                    break;
            }
            return fieldDefinitions;
        }
        /// <summary>
        /// The record can only be edited, because AllowNew and AllowRemove below both return false.
        /// </summary>
        public override bool AllowEdit
        {
            get
            {
                return true;
            }
        }

        public override bool AllowNew
        {
            get
            {
                return false;
            }
        }

        public override bool AllowRemove
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// For the report subclass this is "EvaporationRainfallRunoffReportEditorModel", the name
        /// that subclass passes to the base constructor.
        /// </summary>
        public override string ReportTypeKey
        {
            get { return Name; }
        }

        public override string ElementLabel
        {
            // The alternative must implement IEditLabeled. Otherwise this cast throws
            // InvalidCastException.
            get { return ((IEditLabeled)base.Alternative).Label; }
        }

        protected override void InitializeFieldDefinitions()
        {
            // Without an alternative no definitions are added, so later lookups by name have
            // nothing to find.
            if (base.Alternative != null)
            {
                IEditField editField = null;
                // Label is taken from the manager's modeling element fields rather than from
                // AttributeNamed. The next line marks it read-only by reaching it as the last
                // entry added.
                editField = (IEditField)base.Alternative.Manager.ModelingElementField("Label");
                this.FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));
                ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;

                editField = this.AttributeNamed("EvaporationType");
                // EvaporationType becomes a choice definition, so the attribute must be an
                // IEnumeratedField or this cast fails.
                this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(editField.Name, this, (IEnumeratedField)editField));

                editField = this.AttributeNamed("RainfallRunoff_EvapDuringDryPeriods");
                this.FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));

                editField = this.AttributeNamed("ConstantEvaporationType_ConstantEvaporation");
                // The constant value and all twelve monthly values use the MMTimesHour numeric
                // formatter, so they are shown and converted in the same unit.
                this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.MMTimesHour)]));

                editField = this.AttributeNamed("MonthlyEvaporationType_January");
                this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.MMTimesHour)]));

                editField = this.AttributeNamed("MonthlyEvaporationType_Feburary");
                this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.MMTimesHour)]));

                editField = this.AttributeNamed("MonthlyEvaporationType_March");
                this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.MMTimesHour )]));

                editField = this.AttributeNamed("MonthlyEvaporationType_April");
                this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.MMTimesHour)]));

                editField = this.AttributeNamed("MonthlyEvaporationType_May");
                this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.MMTimesHour)]));

                editField = this.AttributeNamed("MonthlyEvaporationType_June");
                this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.MMTimesHour)]));

                editField = this.AttributeNamed("MonthlyEvaporationType_July");
                this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.MMTimesHour)]));

                editField = this.AttributeNamed("MonthlyEvaporationType_August");
                this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.MMTimesHour)]));

                editField = this.AttributeNamed("MonthlyEvaporationType_September");
                this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.MMTimesHour)]));

                editField = this.AttributeNamed("MonthlyEvaporationType_October");
                this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.MMTimesHour)]));

                editField = this.AttributeNamed("MonthlyEvaporationType_November");
                this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.MMTimesHour)]));

                editField = this.AttributeNamed("MonthlyEvaporationType_December");
                this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.MMTimesHour)]));

                // This definition opens the curve as a TimeEvaporationCollectionTableEditorModel
                // table for editing.
                editField = this.AttributeNamed("TimeEvaporationCurve");
                this.FieldDefinitions.Add(new CollectionDomainFieldDefinition(editField.Name, typeof(EditorModel.Collections.SWMM.TimeEvaporationCollectionTableEditorModel), this, this.NumericPresentationManager, editField, new Framework.Adapting.CollectionEventArgs(this.ApplicationModel)));

                // A second definition over the same field is registered as, for example,
                // "TimeEvaporationCurve2", so both can sit in FieldDefinitions under different
                // names. The suffixed name is also passed as an extra argument.
                this.FieldDefinitions.Add(new CollectionDomainFieldDefinition(editField.Name + "2", typeof(EditorModel.Collections.SWMM.TimeEvaporationCollectionTableEditorModel), this, this.NumericPresentationManager, editField, editField.Name + "2", new Framework.Adapting.CollectionEventArgs(this.ApplicationModel)));

            }
        }
    }
}
