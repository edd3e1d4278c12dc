using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary
{
    #region InletDesignGratingTypesCollectionEditorModel
    /// <summary>
    /// Contains a collection of InletDesignGratingTypes.
    /// </summary>
    public class InletDesignGratingTypesCollectionEditorModel : SelectableCollectionElementTableEditorModelBase
    {
        public InletDesignGratingTypesCollectionEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
        }

        /// <summary>
        /// Provides a string to display for this <see cref="Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.InletDesignGratingTypesCollectionEditorModel">InletDesignGratingTypesCollectionEditorModel</see> in tabular and graphical reports.
        /// </summary>
        /// <returns>A string to display for this <see cref="Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.InletDesignGratingTypesCollectionEditorModel">InletDesignGratingTypesCollectionEditorModel</see> in tabular and graphical reports.</returns>
        public override string GetTabularReportDisplayValue()
        {
            // The report shows a count message with the row count as its argument, not the
            // individual grating types.
            return TextManager.Current["CollectionMoreItems", new string[] { this.Count.ToString() }];
        }


        #region ITableEditorModel Members

        /// <summary>
        /// Gets a value indicating whether this <see cref="Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.InletDesignGratingTypesCollectionEditorModel">InletDesignGratingTypesCollectionEditorModel</see> supports editing the label strings of its columns.
        /// </summary>
        public override bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.InletDesignGratingTypesCollectionEditorModel">InletDesignGratingTypesCollectionEditorModel</see> supports dragging fields to arrange them in a new order.
        /// </summary>
        public override bool SupportsColumnReordering
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.InletDesignGratingTypesCollectionEditorModel">InletDesignGratingTypesCollectionEditorModel</see> supports resizing columns by dragging the mouse.
        /// </summary>
        public override bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.InletDesignGratingTypesCollectionEditorModel">InletDesignGratingTypesCollectionEditorModel</see> supports resizing rows by dragging the mouse.
        /// </summary>
        public override bool SupportsRowHeightResizing
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.InletDesignGratingTypesCollectionEditorModel">InletDesignGratingTypesCollectionEditorModel</see> supports repositioning rows when sorting.
        /// </summary>
        public override bool SupportsRowReordering
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the owner supports sorting using its column definitions.
        /// </summary>
        public override bool SupportsSorting
        {
            get { return false; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user is permitted to instantiate a new row or column within this <see cref="Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.InletDesignGratingTypesCollectionEditorModel">InletDesignGratingTypesCollectionEditorModel</see>.
        /// </summary>
        public override bool AllowNew
        {
            // The table is capped at five grating types; AllowNew turns false once the fifth row
            // exists.
            get { return (Count < 5); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user is permitted to modify rows or columns within this <see cref="Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.InletDesignGratingTypesCollectionEditorModel">InletDesignGratingTypesCollectionEditorModel</see>.
        /// </summary>
        public override bool AllowEdit
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user is permitted to remove a row or column from this <see cref="Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.InletDesignGratingTypesCollectionEditorModel">InletDesignGratingTypesCollectionEditorModel</see>.
        /// </summary>
        public override bool AllowRemove
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user is permitted to insert a new row or column within this <see cref="Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.InletDesignGratingTypesCollectionEditorModel">InletDesignGratingTypesCollectionEditorModel</see>.
        /// </summary>
        public override bool AllowInsert
        {
            get { return true; }
        }
        #endregion

        #region EditorModelBase Member Overrides

        /// <summary>
        /// Builds the field definitions for the bound element.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IChoiceFieldDefinition gratingTypesDefinition;
            // The field must be an IEnumeratedField, because the column is built as a choice list
            // over its values.
            IEditField gratingTypesField = (IEditField)this.CollectionFieldListManager.Field("DesignGratingTypes_GratingTypes");
            gratingTypesDefinition = ChoiceFieldDefinitionFactory.New(gratingTypesField.Name, this, (IEnumeratedField)gratingTypesField);
            this.FieldDefinitions.Add(gratingTypesDefinition);
        }

        /// <summary>
        /// Builds the column definitions for the specific InletDesignGratingTypesCollection.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            // The column is 25 characters wide and uses the translated field name as its header
            // label.
            this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DesignGratingTypes_GratingTypes"), 25));

            ((ColumnDefinition)this.ColumnDefinitions[ColumnDefinitions.Count - 1]).Label = TextManager.Current["DesignGratingTypes_GratingTypes", new string[0]];
        }

        #endregion
    }
    #endregion
}
