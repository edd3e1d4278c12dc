/*
 * Gives a read-only list-view column that shows each selection-set element editor model's Label by
 * position. Its Name and Label are virtual so subclasses can change the column's text key. Also
 * defines two comparers that order dictionary entries by an int stored in Value.
 */
using System;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Mapping.Adapting
{
    /// <summary>
    /// Base label column; subclasses such as SelectionSetTypeFieldDefinition override GetValueAt,
    /// Label and Name.
    /// </summary>
    public class SelectionSetListViewEditorModelLabelFieldDefinition : IPositioningFieldDefinition
	{
		public SelectionSetListViewEditorModelLabelFieldDefinition( SelectionSetElementEditorModel editormodel )
		{
			this.editormodel = editormodel;
		}

		#region IPositioningFieldDefinition Members

		public string ValidateAt( int aiPosition, Object aobject )
		{
			return null;
		}

		/// <summary>
		/// Writes are ignored without error, unlike SelectionSetLabelFieldDefinition, which throws.
		/// </summary>
		public void SetValueAt( int aiPosition, Object aobject )
		{
			// Do nothing on purpose
		}

		public bool GetReadOnlyAt( int aiPosition )
		{
			return true;
		}

		public virtual Object GetValueAt( int aiPosition )
		{
			// Positions outside 0..Count-1, including -1, return null instead of throwing.
			if( aiPosition > -1 && aiPosition < EditorModel.Elements.Count )
			{
				return ((SelectionSetElementEditorModel)EditorModel.Elements[ aiPosition ]).Label;
			}
			return null;
		}

		#endregion

		#region IFieldDefinitionEx Members

		public IChoiceFieldDefinition AsChoiceFieldDefinition()
		{
			return null;
		}

		public string Notes
		{
			get{ return null; }
		}

		public CommandItemCollection ExtraEditCommands
		{
			get{ return new CommandItemCollection(); }
		}

		#endregion

		#region IFieldDefinition Members

		public object DefaultValue
		{
			get{ return null; }
		}

		public FieldDataType FieldDataType
		{
			get{ return FieldDataType.Text; }
		}

		public string Category
		{
			get{ return null; }
		}

		#endregion

		#region ILabeled Members

		public virtual string Label
		{
			// The text key is the lowercased Name, so with the default Name the key is "label".
			get{ return TextManager.Current[ this.Name.ToLowerInvariant(), new string[ 0 ] ]; }
		}

		#endregion

		#region INamable Members

		public virtual string Name
		{
			get{ return "Label"; }
		}

		#endregion

		#region Properties

		protected SelectionSetElementEditorModel EditorModel
		{
			get
			{
				return editormodel;
			}
		}
		#endregion

		#region Members
		private SelectionSetElementEditorModel editormodel;
		#endregion
	}

	/// <summary>
	/// Orders DictionaryEntry items by their Value, which must be a boxed int or the cast throws.
	/// For example, values 7 and 3 compare as positive.
	/// </summary>
	internal class IDValueDictionaryEntryComparer : IComparer
	{
		public int Compare( object x, object y )
		{
			DictionaryEntry entry = (DictionaryEntry)x;
			int id = (int)entry.Value;
			return id.CompareTo( (int)((DictionaryEntry)y).Value );
		}
	}

	/// <summary>
	/// Same ordering for DictionaryEntryEx items, with the same boxed-int requirement.
	/// </summary>
	internal class IDValueDictionaryExEntryComparer : IComparer
	{
		public int Compare( object x, object y )
		{
			return ((int)((DictionaryEntryEx)x).Value).CompareTo( (int)((DictionaryEntryEx)y).Value );
		}
	}
}
