/*
 * Defines the read-only columns of a search-results table, with one row per element id. The
 * abstract base translates each column's Name for its default label and throws
 * NotSupportedException on any write. The three subclasses each read one row value by position
 * from DomainElementSearchResultsTableEditorModel: the element's label, the label of its type, or
 * the bare id. They cast EditorModel with "as", so they are only usable with that table model;
 * with any other model the cast yields null and GetValueAt throws.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Framework.EditorModel
{
	#region --  DomainElementSearchResultFieldDefinitionBase  --

	internal abstract class DomainElementSearchResultFieldDefinitionBase : FieldDefinitionBase
	{
		public DomainElementSearchResultFieldDefinitionBase(IElementEditorModel editorModel) : 
			base(editorModel)
		{
		}

		protected override string DefaultLabel
		{
			get
			{
				// The Name doubles as the translation key, so "Label", "type" and "ElementID" are
				// looked up as text keys.
				return TextManager.Current[Name];
			}
		}

		public override void SetValueAt(Int32 aposition, object avalue)
		{
			throw new NotSupportedException();
		}
	}

	#endregion

	#region --  DomainElementSearchResultLabelFieldDefinition  --

	internal class DomainElementSearchResultLabelFieldDefinition : DomainElementSearchResultFieldDefinitionBase
	{
		public DomainElementSearchResultLabelFieldDefinition(IElementEditorModel editorModel) : 
			base(editorModel)
		{
		}

		public override object GetValueAt(Int32 position)
		{
			DomainElementSearchResultsTableEditorModel tableEditorModel = EditorModel as DomainElementSearchResultsTableEditorModel;

			// The row position is first mapped to an element id, and the label lookup then runs on
			// that id; an element that can no longer be found shows the translated "deleted" text.
			return tableEditorModel.GetLabelForDomainElementID(tableEditorModel.ElementIdAt(position));
		}

		public override string Name
		{
			get
			{
				return "Label";
			}
		}

		public override FieldDataType FieldDataType
		{
			get
			{
				return FieldDataType.Text;
			}
		}
	}

	#endregion

    #region --  DomainElementSearchResultElementTypeFieldDefinition  --

	internal class DomainElementSearchResultElementTypeFieldDefinition : DomainElementSearchResultFieldDefinitionBase
	{
		public DomainElementSearchResultElementTypeFieldDefinition(IElementEditorModel editorModel) : 
			base(editorModel)
		{
		}

		public override object GetValueAt(Int32 position)
		{
			DomainElementSearchResultsTableEditorModel tableEditorModel = EditorModel as DomainElementSearchResultsTableEditorModel;

			// A failed type lookup, or an element that is neither a domain nor a support element,
			// gives an empty string.
			return tableEditorModel.GetLabelForDomainElementType(tableEditorModel.ElementIdAt(position));
		}

		public override string Name
		{
			get
			{
				// The table model finds this column by this exact string, so renaming it breaks
				// that lookup.
				return "type";
			}
		}

		public override FieldDataType FieldDataType
		{
			get
			{
				return FieldDataType.Text;
			}
		}
	}

	#endregion

	#region --  DomainElementSearchResultIDFieldDefinition  --

	internal class DomainElementSearchResultIDFieldDefinition : DomainElementSearchResultFieldDefinitionBase
	{
		public DomainElementSearchResultIDFieldDefinition(IElementEditorModel editorModel) : 
			base(editorModel)
		{
		}

		public override object GetValueAt(Int32 position)
		{
			// Returns the id boxed as an integer, which matches the Integer data type declared
			// below.
			return (EditorModel as DomainElementSearchResultsTableEditorModel).ElementIdAt(position);
		}

		public override string Name
		{
			get
			{
				return "ElementID";
			}
		}

		public override FieldDataType FieldDataType
		{
			get
			{
				return FieldDataType.Integer;
			}
		}
	}

	#endregion
}
