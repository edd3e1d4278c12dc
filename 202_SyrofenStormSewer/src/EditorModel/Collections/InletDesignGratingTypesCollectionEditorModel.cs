/*
 * Configures a one-column editable list of design grating types held in the
 * DesignGratingTypes_GratingTypes field. Rows can be added, inserted, edited, removed and sorted.
 * Labels, column order and row order are locked. In tabular reports, the list shows as a single
 * count summary instead of its items.
 */
using System;

using Syrofen.Support.Support;

using Syrofen.Domain;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    public class InletDesignGratingTypesCollectionEditorModel : SelectableCollectionElementTableEditorModelBase
    {
        public InletDesignGratingTypesCollectionEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
			: base(aicflm, stringName, anpm)
		{
		}
     
        /// <summary>
        /// Looks up the CollectionMoreItems text with the row count as its argument, so a report
        /// cell shows one summary string for the whole list.
        /// </summary>
        public override string GetTabularReportDisplayValue()
        {
            return TextManager.Current["CollectionMoreItems", Count.ToString()];
        }

        /// <summary>
        /// Column labels and column order are fixed. Widths and row heights can be resized.
        /// </summary>
        public override bool SupportsColumnLabelEditing
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsColumnReordering
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsColumnWidthResizing
        {
            get
            {
                return true;
            }
        }

        public override bool SupportsRowHeightResizing
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Rows cannot be dragged into a new order, but sorting is allowed.
        /// </summary>
        public override bool SupportsRowReordering
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsSorting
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
        /// Insertion is allowed in addition to adding, editing and removing.
        /// </summary>
        public override bool AllowInsert
        {
            get
            {
                return true;
            }
        }

		/// <summary>
		/// Two definitions cover the same field. One is a choice definition under the field's name.
		/// The other is an enumerated definition named with an Enum suffix and mapped to
		/// DesignGratingTypeEnum.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			IEditField ifield = null;
			ifield = CollectionFieldListManager.Field("DesignGratingTypes_GratingTypes") as IEditField;
            FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(ifield.Name, this, ifield as IEnumeratedField));

			FieldDefinitions.Add(new EnumeratedChoiceDomainFieldDefinition(this, ifield
				, ifield.Name + "Enum", ifield.DefaultValue, typeof(DesignGratingTypeEnum)
                , ifield.Name));
		}

		/// <summary>
		/// Only the choice definition gets a column, 25 wide. The Enum definition has no column
		/// here.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DesignGratingTypes_GratingTypes"), 25));
		}
	}
}
