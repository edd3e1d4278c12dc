/*
 * Edits a contour definition's color ranges as a two-column table of Value and Color. The value
 * column uses a UnitChangingFieldDefinition, which is kept in a field so that UpdateValueUnit can
 * later change its formatter along with the manager's value attribute definition. The color column
 * converts between a stored ARGB integer and a color name. The table allows editing and removing
 * rows but not adding them.
 */
#region Using Statements

using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

#endregion

namespace Syrofen.Mapping.Adapting
{
	/// <summary>
	/// Contains all state required to display/modify a ContourDefinition's ColorRanges.
	/// </summary>
	public class ContourDefinitionColorRangeTableEditorModel : DisconnectedObjectEditorModelBase, ITableEditorModel
	{
		#region Private Fields

        	/// <summary>
        	/// Created lazily, sized for the two columns.
        	/// </summary>
        	private IList m_columnDefinitions;
        	/// <summary>
        	/// The same instance that is placed in FieldDefinitions, kept here so that unit updates
        	/// reach the displayed column.
        	/// </summary>
        	private UnitChangingFieldDefinition m_valueFieldDefinition;

		#endregion // Private Fields

		#region Constructors

		/// <summary>
		/// Static creation of objects contained in the editor model.
		/// </summary>
		public ContourDefinitionColorRangeTableEditorModel(IObjectListManager manager, NumericPresentationManager npm) : 
			base("ContourDefinitionColorRangeTableEditorModel", manager, npm)
		{
			// Columns are looked up by the names Value and Color, so the supported fields at
			// positions 0 and 1 must carry those names.
			InitializeColumnDefinitions();
		}

		#endregion // Constructors

		#region Properties

		public IList ColumnDefinitions
		{
			get
			{
				if(m_columnDefinitions == null)
				{
					m_columnDefinitions = new ArrayList(2);
				}

				return m_columnDefinitions;
			}
		}

		public bool SupportsColumnLabelEditing
		{
			get { return false; }
		}
		
		public bool SupportsColumnReordering
		{
			get { return false; }
		}
		
		public bool SupportsColumnWidthResizing
		{
			get { return true; }
		}
		
		public bool SupportsRowHeightResizing
		{
			get { return true; }
		}
		
		public bool SupportsRowReordering
		{
			get { return false; }
		}
		
		public bool SupportsSorting
		{
			get { return false; }
		}

		/// <summary>
		/// Each getter returns a fixed value, whatever the setter has passed to the base.
		/// </summary>
		public override bool AllowNew
		{
			get { return false; }
			set { base.AllowNew = value; }
		}

		public override bool AllowEdit
		{
			get { return true; }
			set { base.AllowEdit = value; }
		}

		public override bool AllowRemove
		{
			get { return true; }
			set { base.AllowRemove = value; }
		}

		#endregion // Properties

		#region Public Methods

		public void FullRefresh()
		{
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}
		
		/// <summary>
		/// The label is the position itself, formatted in invariant culture; for example, position
		/// 3 gives "3".
		/// </summary>
		public string GetRowLabelAt(int position)
		{
			return position.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Updates the value unit of this editor model.
		/// </summary>
		/// <param name="typeCategory">The type of unit (discharge, diameter, etc.)</param>
		/// <param name="storageUnit">The unit index to update to (object will be interally updated in new quanties in this unit).</param>
		/// <param name="numericFormatter">The formatter that will be used to display and edit the quantity when stored in this unit.</param>
		public void UpdateValueUnit(string typeCategory, Unit storageUnit, NumericFormatter numericFormatter)
		{
			// Requires the element manager to be a ContourDefinitionColorRangeManager, because
			// ValueAttributeDefinition casts to it.
			UpdateUnits(ValueAttributeDefinition, 
				ValueFieldDefinition, 
				typeCategory, 
				storageUnit, 
				numericFormatter);
		}

		#endregion // Public Methods

		#region Non-public Methods

		protected override void InitializeFieldDefinitions()
		{
			IField field = null;

			// Value.
			field = ElementManager.SupportedFields()[0];
			// Fields are taken by position: index 0 is the value and index 1 the color.
			ValueFieldDefinition = new UnitChangingFieldDefinition(this, field, field.Name);
			this.FieldDefinitions.Add(ValueFieldDefinition);
			
			// Color.
			field = ElementManager.SupportedFields()[1];
            // ContourColorFieldDefinition reads the stored integer as ARGB and shows the color's
            // name. On write, it parses a name back to an integer.
            this.FieldDefinitions.Add(new ContourColorFieldDefinition(ColorDisplayFormat.Argb, this, field, field.Name));
		}

		#endregion // Non-public Methods

		#region Non-public Properties

		private UnitChangingDisconnectedAttributeDefinition ValueAttributeDefinition
		{
            get 
            { 
                return ColorRangeManager.ValueAttributeDefinition; 
            }
		}

		#endregion // Non-public Properties

		#region private members

		private UnitChangingFieldDefinition ValueFieldDefinition
		{
			get
			{
				return m_valueFieldDefinition;
			}
			set
			{
				m_valueFieldDefinition = value;
			}
		}

		private ContourDefinitionColorRangeManager ColorRangeManager
		{
			get
			{
				return (ContourDefinitionColorRangeManager)ElementManager;
			}
		}

		private void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Value"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Color"), 15));
		}

		private void UpdateUnits(UnitChangingDisconnectedAttributeDefinition attributeDefinition,
			UnitChangingFieldDefinition fieldDefinition,
			string typeCategory,
			Unit storageUnit,
			NumericFormatter numericFormatter)
		{
			// The attribute definition and the column's field definition are separate objects.
			// Both must change: category and storage unit on the first, the formatter on the
			// second.
			attributeDefinition.SetTypeCategory(typeCategory);
			attributeDefinition.SetStorageUnit(storageUnit);
			fieldDefinition.SetNumericFormatter(numericFormatter);
		}

		#endregion // private members
	}
}
