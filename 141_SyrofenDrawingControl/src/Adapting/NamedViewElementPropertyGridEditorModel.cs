/*
 * Property-grid view of one named view, found by its element Id. All of its fields are shown
 * read-only, and for folders they are cut down to the label alone.
 */
using System.ComponentModel;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.Drawing.Control.Adapting
{
	[TypeConverter(typeof(ElementEditorModelTypeConverter))]
	public class NamedViewElementPropertyGridEditorModel: NamedViewElementEditorModel, IPropertyGridEditorModel
	{
		/// <summary>
		/// aintPosition is an element Id, not a row: with Ids 5, 9 and 12, passing 9 sets Position
		/// to 1, and an Id not found leaves -1.
		/// </summary>
		public NamedViewElementPropertyGridEditorModel(IObjectListManager amanager, NumericPresentationManager anpm, int aintPosition) : base(amanager, anpm)
		{
			Position = -1;
			for (int index = 0; index < Count; index++)
			{
				if (((NamedViewsElementManager)ElementManager).ElementAt(index).Id == aintPosition)
				{
					Position = index;
					return;
				}
			}
		}
		#region IPropertyGridEditorModel Members

		public void UpdateElementID(int id)
		{
		}

		public IList FilteredFieldDefinitions()
		{
			((FieldDefinition)(FieldDefinitions[0])).ReadOnly = true;
			((FieldDefinition)(FieldDefinitions[1])).ReadOnly = true;
			((FieldDefinition)(FieldDefinitions[2])).ReadOnly = true;
			((FieldDefinition)(FieldDefinitions[3])).ReadOnly = true;
			((FieldDefinition)(FieldDefinitions[4])).ReadOnly = true;

			// Works on a copy so that removals leave FieldDefinitions intact; the read-only flags
			// above stay set on the shared definitions. ElementAt is called with Position, so this
			// expects the constructor to have found the element.
			IList fields = new ArrayList(FieldDefinitions);
			if (((NamedViewsElementManager)ElementManager).ElementAt(Position).NamedViewNodeType == NamedViewNodeType.Folder)
			{
				// For a folder the list starts as label, LLX, URX, LLY, URY. Removing index 1
				// leaves label, URX, LLY, URY; removing index 2 leaves label, URX, URY; removing
				// index 1 twice leaves only the label.
				fields.RemoveAt(1);
				fields.RemoveAt(2);
				fields.RemoveAt(1);
				fields.RemoveAt(1);
			}
			return fields;
		}

		#endregion
	}
}
