/*
 * Extends the color mapping editor into a table model with four field definitions, adding
 * ColorName and SymbolSize after CompareValue and Color. Columns start as CompareValue, ColorName
 * and SymbolSize, each 12 characters wide, and UpdateColumnDefinitions rebuilds them for a chosen
 * coding option. UpdateManager swaps in another ColorMappingManager and rebuilds the field
 * definitions. It and UpdateColumnDefinitions both raise ItemsReset so that bound views reload.
 */
#region Using Statements

using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Mapping.Adapting
{
	/// <summary>
	/// Implementation of the ITableEditorModel specialized for ColorMapping
	/// and ColorMappingManager objects a specialization of the ColorMappingEditorModel class
	/// </summary>
	public class ColorMappingTableEditorModel : ColorMappingEditorModel, ITableEditorModel
	{
		
		/// <summary>
        /// ColorMappingTableEditorModel constructor
		/// </summary>
		public ColorMappingTableEditorModel(IElementListManager listManager, 
			string name, 
			NumericPresentationManager npm,
			IField initialField) : 
			base(listManager, name, npm, initialField)
		{
			// Runs after the base constructor has built all four field definitions through the
			// overridden InitializeFieldDefinitions, so the lookups by name succeed. Before this
			// line, ColumnDefinitions returns null.
			InitializeColumnDefinitions();
		}

		/// <summary>
		/// UpdateManager
		/// </summary>
		/// <param colorMappingManager> ColorMappingManager</param>

		public void UpdateManager(ColorMappingManager colorMappingManager)
		{
			// Field definitions are rebuilt because they are resolved by name from the new
			// manager's SupportedFields.
			this.ListManager = colorMappingManager;
			InitializeFieldDefinitions();
			this.OnItemsChanged(new ItemsChangedEventArgs(
				ItemChangeType.ItemsReset, new ArrayList()));
		}

		/// <summary>
		/// GetRowLabelAt
		/// </summary>
		/// <param aintIndex> integer</param>
		public string GetRowLabelAt(int aintIndex)
		{
			// Each row is labelled with the element ID at that position, formatted in invariant
			// culture.
			return ElementIdAt(aintIndex).ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// UpdateColumnDefinitions(Colormapping.Symbologyoptions aoption)
		/// </summary>
		/// <param aoption> ElementSymbologyColorCodingOptions</param>
		public virtual void UpdateColumnDefinitions(ElementSymbologyColorCodingOptions aoption)
		{
			// CompareValue is always column 0, and the option adds ColorName, SymbolSize or both.
			// ColorAndSize gives three columns and Size gives two; any other option leaves only
			// CompareValue.
			m_ColumnDefinitions = new ArrayList();
			m_ColumnDefinitions.Add(new ColumnDefinition(
				this.FieldDefinitionNamed("CompareValue"), 12));

			switch(aoption)
			{
				case ElementSymbologyColorCodingOptions.Color:
					m_ColumnDefinitions.Add(new ColumnDefinition(
						this.FieldDefinitionNamed("ColorName"), 12));
					break;
				case ElementSymbologyColorCodingOptions.Size:
					m_ColumnDefinitions.Add(new ColumnDefinition(
						this.FieldDefinitionNamed("SymbolSize"), 12));
					break;
				case ElementSymbologyColorCodingOptions.ColorAndSize:
					m_ColumnDefinitions.Add(new ColumnDefinition(
						this.FieldDefinitionNamed("ColorName"), 12));
					m_ColumnDefinitions.Add(new ColumnDefinition(
						this.FieldDefinitionNamed("SymbolSize"), 12));
					break;
			}
			this.OnItemsChanged(new ItemsChangedEventArgs(
				ItemChangeType.ItemsReset, new ArrayList()));
		}

		#region Properties

		public bool SupportsColumnLabelEditing
		{
			get
			{
				return false;
			}
		}
		public bool SupportsColumnReordering
		{
			get
			{
				return false;
			}
		}
		public bool SupportsColumnWidthResizing
		{
			get
			{
				return true;
			}
		}
		public bool SupportsRowHeightResizing
		{
			get
			{
				return false;
			}
		}
		public bool SupportsRowReordering
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Unlike the read-only legend viewer, this table allows sorting.
		/// </summary>
		public bool SupportsSorting
		{
			get
			{
				return true;
			}
		}
		private ArrayList m_ColumnDefinitions;
		public IList ColumnDefinitions
		{
			get
			{
				return m_ColumnDefinitions;
			}
		}

		#endregion Properties

		#region Methods

        /// <summary>
        /// The base adds CompareValue and Color first, so ColorName and SymbolSize land at indices
        /// 2 and 3.
        /// </summary>
        override protected void InitializeFieldDefinitions()
        {
			base.InitializeFieldDefinitions();
			this.FieldDefinitions.Add(NewColorNameFieldDefinition());
			this.FieldDefinitions.Add(NewSymbolSizeFieldDefinition());
        }
		
		/// <summary>
		/// The default layout shows all three non-Color columns, the same as ColorAndSize in
		/// UpdateColumnDefinitions.
		/// </summary>
		protected virtual void InitializeColumnDefinitions()
		{
			m_ColumnDefinitions = new ArrayList();
            m_ColumnDefinitions.Add(new ColumnDefinition(
                                        FieldDefinitionNamed("CompareValue"), 12));
            m_ColumnDefinitions.Add(new ColumnDefinition(
                                        FieldDefinitionNamed("ColorName"), 12));
            m_ColumnDefinitions.Add(new ColumnDefinition(
                                        FieldDefinitionNamed("SymbolSize"), 12));
		}

		protected IFieldDefinition NewColorNameFieldDefinition()
		{
            IField fld = FieldNamed("ColorName");
			return new DomainStringColorFieldDefinition(this, 
                fld,
				fld.Name,
				1.0);
		}
		
		protected IFieldDefinition NewSymbolSizeFieldDefinition()
		{
			IField fld = FieldNamed("SymbolSize");
			return new DomainFieldDefinition(this, 
                fld,
				fld.Name,
				1.0);
		}

		#endregion

	}
}
