using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary
{
    #region RainFileStormEventsCollection

    /// <summary>
    /// Handles Storm Events stored in the rain file.
    /// </summary>
    public class RainFileStormEventsCollection : CollectionElementTableEditorModelBase
    {
        public RainFileStormEventsCollection(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        {
        }

        #region ITableEditorModel Members

        /// <summary>
        /// Gets or sets a value indicating whether the user is permitted to instantiate a new row or column within this <see cref="Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.RainFileStormEventsCollection">RainFileStormEventsCollection</see>.
        /// </summary>
        public override bool AllowNew
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user is permitted to modify rows or columns within this <see cref="Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.RainFileStormEventsCollection">RainFileStormEventsCollection</see>.
        /// </summary>
        public override bool AllowEdit
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user is permitted to remove a row or column from this <see cref="Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.RainFileStormEventsCollection">RainFileStormEventsCollection</see>.
        /// </summary>
        public override bool AllowRemove
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.RainFileStormEventsCollection">RainFileStormEventsCollection</see> supports editing the label strings of its columns.
        /// </summary>
        public override bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.RainFileStormEventsCollection">RainFileStormEventsCollection</see> supports dragging fields to arrange them in a new order.
        /// </summary>
        public override bool SupportsColumnReordering
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.RainFileStormEventsCollection">RainFileStormEventsCollection</see> supports sorting using its column definitions.
        /// </summary>
        public override bool SupportsSorting
        {
            get { return false; }
        }
        #endregion

        #region EditorModelBase Member Overrides
        protected override void InitializeFieldDefinitions()
        {
            //build up the field definitions for the storm events collection field list manager
            //add in the StormEventsCollection_Label field definition
            IField dfdefinition = null;

            // Field lookup is by name, so these five names must match the manager's field names,
            // or dfdefinition.Name fails on a missing field.
            dfdefinition = this.CollectionFieldListManager.Field("StormEventsCollection_Label");
            this.FieldDefinitions.Add(new DomainFieldDefinition(this,
                dfdefinition,
                dfdefinition.Name,
                ((IEditField)dfdefinition).DefaultValue));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).Label = TextManager.Current["Label", new string[0]];

            dfdefinition = this.CollectionFieldListManager.Field("StormEventsCollection_ReturnEvent");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                dfdefinition,
                dfdefinition.Name,
                ((IEditField)dfdefinition).DefaultValue,
                NumericPresentationManager[
                     NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.StormReturnPeriod)]
                )
                );

            dfdefinition = this.CollectionFieldListManager.Field("RainDataFileType_StationID");
            this.FieldDefinitions.Add(new DomainFieldDefinition(this,
                dfdefinition,
                dfdefinition.Name,
                ((IEditField)dfdefinition).DefaultValue));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).Label = TextManager.Current["RainDataFileType_StationID", new string[0]];

            // The time interval is formatted with the IDF time formatter, the same one as the IDF
            // durations.
            dfdefinition = this.CollectionFieldListManager.Field("RainDataFileType_TimeInterval");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                dfdefinition,
                dfdefinition.Name,
                ((IEditField)dfdefinition).DefaultValue,
                NumericPresentationManager[
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.IDFTime)]
                )
                );

            // The snow catch factor is shown as a percent.
            dfdefinition = this.CollectionFieldListManager.Field("StormEventsCollection_SnowCatchFactor");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                dfdefinition,
                dfdefinition.Name,
                ((IEditField)dfdefinition).DefaultValue,
                NumericPresentationManager[
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent)]
                )
                );
        }

        protected override void InitializeColumnDefinitions()
        {

            // Columns must use the same field names as above; each is 15 characters wide and
            // appears in this order.
            base.ColumnDefinitions.Add(
                new ColumnDefinition(
                this.FieldDefinitionNamed("StormEventsCollection_Label"),
                15)
                );

            base.ColumnDefinitions.Add(
                new ColumnDefinition(
                this.FieldDefinitionNamed("StormEventsCollection_ReturnEvent"),
                15)
                );

            base.ColumnDefinitions.Add(
                new ColumnDefinition(
                this.FieldDefinitionNamed("RainDataFileType_StationID"),
                15)
                );

            base.ColumnDefinitions.Add(
                new ColumnDefinition(
                this.FieldDefinitionNamed("RainDataFileType_TimeInterval"),
                15)
                );

            base.ColumnDefinitions.Add(
                new ColumnDefinition(
                this.FieldDefinitionNamed("StormEventsCollection_SnowCatchFactor"),
                15
                )
                );
        }
        #endregion

    }

    #endregion
}
