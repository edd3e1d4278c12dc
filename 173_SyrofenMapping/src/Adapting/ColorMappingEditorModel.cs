/*
 * Adapts a ColorMappingManager's list of compare-value/color pairs for editing, starting from two
 * field definitions, CompareValue and Color. The compare value's formatter and the manager's value
 * storage unit follow the field being color-coded. The constructor sets them from the initial
 * field before building the field definitions, and NotifyFormatChanged derives them again later.
 * CaptureManagerState and RestoreManagerState form a snapshot pair so that edits can be rolled
 * back.
 */
#region Using Statements
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

#endregion

namespace Syrofen.Mapping.Adapting
{
	/// <summary>
	/// Specialization of the ListManagerEditorModelBase base class for 
    /// ColorMapping and ColorMappingManager  objects
	/// </summary>
	public class ColorMappingEditorModel : ListManagerEditorModelBase
	{
		/// <summary>
		/// Snapshot made by CaptureManagerState. RestoreManagerState needs it set and throws if it
		/// is still null.
		/// </summary>
		protected ColorMappingManager m_CapturedManager;
		/// <summary>
		/// Formatter for the compare value. It is null when no field is given, until
		/// NewCompareValueFieldDefinition substitutes the coefficient formatter.
		/// </summary>
		protected NumericFormatter m_DynamicFormatter;

		/// <summary>
        /// ColorMappingEditorModel Constructor
		/// </summary>
		public ColorMappingEditorModel(IElementListManager listManager, 
			string name, 
			NumericPresentationManager npm,
			IField initialField) : 
			base(listManager, name, npm)
		{
			// Must run before InitializeFieldDefinitions, which reads m_DynamicFormatter when it
			// creates the CompareValue definition.
			SetDynamicNumericFormatting(initialField);
			InitializeFieldDefinitions();
		}
        
		/// <summary>
		/// CaptureManagerState()
		/// </summary>
		public void CaptureManagerState()
		{
			IList elements = ColorMappingManager.Elements();
			int count = elements.Count;
			// Only CompareValue and Color are copied into a separate manager, so no other element
			// property is part of the snapshot.
			m_CapturedManager = new ColorMappingManager(count);

			for(int i=0; i < count; i++)
			{
				m_CapturedManager.Add();
				((ColorMapping)m_CapturedManager.ElementAt(i)).CompareValue = ((ColorMapping)elements[i]).CompareValue;
                ((ColorMapping)m_CapturedManager.ElementAt(i)).Color = ((ColorMapping)elements[i]).Color;
			}
		}
		
		public void RestoreManagerState()
		{
			IList elements = m_CapturedManager.Elements();
			
			// Resizes the live manager to the snapshot length, deleting from the end. For example,
			// with 5 live and 3 captured it deletes index 4 and then index 3; indices 0 to 2 are
			// overwritten below.
			while(ColorMappingManager.Count > elements.Count)
			{
                ColorMappingManager.Delete(ColorMappingManager.Count - 1);
			}

			while(ColorMappingManager.Count < elements.Count)
			{
                ColorMappingManager.Add();
			}
			
			IList restored = ColorMappingManager.Elements();
			for(int i=0; i < elements.Count; i++)
			{
				((ColorMapping)restored[i]).CompareValue = ((ColorMapping)elements[i]).CompareValue;
                ((ColorMapping)restored[i]).Color = ((ColorMapping)elements[i]).Color;
			}
		}

		public virtual void SetDynamicNumericFormatting(IField field)
		{
			if(field == null)
			{
				m_DynamicFormatter = null;
				return;
			}

			// A unitized field takes its formatter from its field type's NumericFormatterName and
			// its storage unit from the field itself.
			if(field is Syrofen.Domain.IUnitizedField)
			{
				Syrofen.Domain.IDomainField df = (Syrofen.Domain.IDomainField)field;
				Syrofen.Domain.IFieldType fieldType = df.FieldType;
				m_DynamicFormatter = NumericPresentationManager[fieldType.NumericFormatterName];
                ColorMappingManager.SetValueStorageUnit(((Syrofen.Domain.IUnitizedField) field).StorageUnitIndex);
				return;
			}
			else
			{
				// For non-unitized fields, DateTime gets a date formatter and the enum's default
				// unit. Any other type gets the coefficient formatter with UnitIndex.None.
				if(field.FieldDataType == FieldDataType.DateTime)
				{
					m_DynamicFormatter = new DateTimeNumericFormatter();
					ColorMappingManager.SetValueStorageUnit(default(UnitConversionManager.UnitIndex));
				}
				else
				{
					m_DynamicFormatter = NumericPresentationManager["coefficient"];
					ColorMappingManager.SetValueStorageUnit(UnitConversionManager.UnitIndex.None);
				}
			}
		}

		public virtual void NotifyFormatChanged(IField field)
		{
			this.SetDynamicNumericFormatting(field);
			
			// A null field falls back to Text. That skips the CompareValue formatter update below,
			// but FormatChanged is still raised, carrying a null formatter.
			ColorMappingManager.FieldDataType = field == null ? FieldDataType.Text :
                field.FieldDataType;

			// Only Real and Integer push the formatter into CompareValue. The cast assumes the
			// DynamicUnitizedDomainFieldDefinition built by NewCompareValueFieldDefinition.
			if(ColorMappingManager.FieldDataType == FieldDataType.Real || 
				ColorMappingManager.FieldDataType == FieldDataType.Integer)
			{
                ((DynamicUnitizedDomainFieldDefinition) this.FieldDefinitionNamed("CompareValue")).SetNumericFormatter(m_DynamicFormatter);
			}

			this.OnFormatChanged(new FormatChangeEventArgs(m_DynamicFormatter));
		}

		public void NotifyElementsChanged()
		{
			this.OnItemsChanged(new ItemsChangedEventArgs(
				ItemChangeType.ItemsReset,null));
		}

		public virtual void ResetElements()
		{
			ColorMappingManager.Elements().Clear();
			this.CancelEdit();
			// reset the position cursor
			this.Position = -1;
		}


 		// IEditorModel overrides 
		override protected void InitializeFieldDefinitions()
		{
			// Cleared first so that a rebuild, such as the one in UpdateManager, does not
			// duplicate definitions. CompareValue ends at index 0 and Color at 1.
			this.FieldDefinitions.Clear();
			this.FieldDefinitions.Add(NewCompareValueFieldDefinition());
			this.FieldDefinitions.Add(NewColorFieldDefinition());
		}
		
		protected virtual IFieldDefinition NewCompareValueFieldDefinition()
		{
			IField fld = FieldNamed("CompareValue");
			if(m_DynamicFormatter == null)
			{
				m_DynamicFormatter = NumericPresentationManager["coefficient"];
                ColorMappingManager.SetValueStorageUnit(UnitConversionManager.UnitIndex.None);
			}
			return new DynamicUnitizedDomainFieldDefinition(this, 
				fld,
				fld.Name,
				0,
				m_DynamicFormatter);
		}
		
		protected IFieldDefinition NewColorFieldDefinition()
		{
			IField fld = FieldNamed("Color");
			return new DomainStringColorFieldDefinition(this, 
                fld,
				fld.Name,
				1.0);
		}
		
		/// <summary>
		/// Exact-name linear search over the list manager's SupportedFields that returns null when
		/// nothing matches. Callers here dereference fld.Name right away, so each requested name
		/// must be supported.
		/// </summary>
		protected IField FieldNamed(string name)
		{
			FieldCollection fields = ListManager.SupportedFields();
			for(int i = 0; i < fields.Count; i++)
			{
				if(fields[i].Name.CompareTo(name) == 0)
					return fields[i];
			}
			return null;
		}
		
		#region Properties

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

		public override int ElementTypeID
		{
			get
			{
				return 0;
			}
		}

		protected ColorMappingManager ColorMappingManager
	    {
		    get
		    {
			    return (ColorMappingManager)this.ListManager;
            }
        }
        #endregion Properties
    }
}
