/*
 * Core editor model: a committable IEditableObject with a current Position over Count rows. It
 * holds add, edit and remove permissions, row add and remove operations, validation, and events
 * for format, item and position changes.
 */
using System.Collections;
using System.ComponentModel;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	public interface IEditorModel : ICommitModel, IEditableObject
	{
		event FormatChangeHandler FormatChanged;
		event ItemsChangedEventHandler ItemsChanged;
		event PositionChangeHandler PositionChanged;
		/// <summary>
		/// Returns an int, while AllowNew reports whether adding is permitted.
		/// </summary>
		int AddNew();
		bool AllowRemove {get;}
		bool AllowEdit {get;}
		bool AllowNew {get;}
		int Count {get;}	
		int Position {get;set;}	
		void RemoveIndices ( IList aindices );
		string Validate ();
	}
}
