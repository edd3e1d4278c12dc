/*
 * Provides the table editor model for clock-time peak charges, where each row is a start time, an
 * end time and a peak demand charge. The field definitions come from the collection field list
 * manager, and the columns are then resolved from them by name.
 */
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Components
{
    public class ClockTimePeakChargesTableEditorModel : EditorModel.Collections.WaterCollectionElementTableEditorModelBase
    {
        //Conctructor
        public ClockTimePeakChargesTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
        }

        /// <summary>
        /// All three columns share a width of 20. Each name must match a definition added in
        /// InitializeFieldDefinitions.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClockTimePeakCharges_StartTime"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClockTimePeakCharges_EndTime"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ClockTimePeakCharges_PeakDemandCharge"), 20));
        }

        protected override void InitializeFieldDefinitions()
        {
            // The existing definitions are cleared first, so running this again replaces the list
            // instead of appending duplicates.
            FieldDefinitions.Clear();

            IEditField field = (IEditField)CollectionFieldListManager.Field("ClockTimePeakCharges_StartTime");
            // The times are shown in the current culture's short time pattern, so the same value
            // may read as 14:30 or 2:30 PM depending on the user's locale.
            FieldDefinitions.Add(new DomainDateTimeFieldDefinition(this, field, field.Name, field.DefaultValue));
            ((DomainDateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Format = DateTimeFormat.Custom;
            ((DomainDateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;


            field = (IEditField)CollectionFieldListManager.Field("ClockTimePeakCharges_EndTime");
            FieldDefinitions.Add(new DomainDateTimeFieldDefinition(this, field, field.Name, field.DefaultValue));
            ((DomainDateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).Format = DateTimeFormat.Custom;
            ((DomainDateTimeFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;


            field = (IEditField)CollectionFieldListManager.Field("ClockTimePeakCharges_PeakDemandCharge");
            // The charge is formatted with the numeric formatter named by the field's type.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, field.DefaultValue, this.NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));
            

        }


        public override bool SupportsSorting
        {
            get
            {
                return false;
            }
        }

    }
}
