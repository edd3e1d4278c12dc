/*
 * Configures a fixed grid for a grating-parameter collection with two columns: a unitized
 * GratingParametersUK_GratingParameter value and a GratingParametersUK_GratingType choice. Rows
 * can be added, edited and removed. Column labels, column order, row order and sorting are locked,
 * while column widths and row heights can be resized.
 */
using Syrofen.Support.Support;

using Syrofen.Domain;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.EditorModel.Collections
{
	public class GratingParametersCollectionTableEditorModel : SelectableCollectionElementTableEditorModelBase
	{
		public GratingParametersCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
			: base(aicflm, stringName, anpm)
		{
		}

		/// <summary>
		/// The column layout is fixed. Labels cannot be edited and columns cannot be reordered.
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
		/// Row order is fixed and sorting is off, so rows stay in collection order.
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
				return false;
			}
		}

        /// <summary>
        /// Adding, editing and removing rows are all allowed.
        /// </summary>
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

		protected override void InitializeFieldDefinitions()
		{
			IEditField ifield = null;
			ifield = CollectionFieldListManager.Field("GratingParametersUK_GratingParameter") as IEditField;
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ifield
				, ifield.Name, ifield.DefaultValue
				, NumericPresentationManager[(ifield as IDomainField).FieldType.NumericFormatterName]));

			ifield = CollectionFieldListManager.Field("GratingParametersUK_GratingType") as IEditField;
			// The grating type is shown as a choice list built from the field's enumerated values.
			IChoiceFieldDefinition fd = ChoiceFieldDefinitionFactory.New(ifield.Name, this, ifield as IEnumeratedField);
			FieldDefinitions.Add(fd);
		}

		/// <summary>
		/// The column order differs from the definition order: the type comes first, at width 15,
		/// then the parameter, at width 20.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("GratingParametersUK_GratingType"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("GratingParametersUK_GratingParameter"), 20));
		}
	}
}
