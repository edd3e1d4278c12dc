/*
 * Gives an element table that is read-only and has no content.
 */
using Syrofen.Domain;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// New, edit and remove are all off, and the initializers add no field or column definitions,
	/// so the table has no columns.
	/// </summary>
	public class EmptyCollectionElementTableEditorModel : CollectionElementTableEditorModelBase
	{
		public EmptyCollectionElementTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm) 
			: base(aicflm, stringName, anpm)
		{}

		public override bool AllowNew 
		{ 
			get 
			{
				return false; 
			}
		}

		public override bool AllowEdit 
		{ 
			get 
			{
				return false; 
			}
		}

		public override bool AllowRemove 
		{ 
			get 
			{
				return false; 
			}
		}

		protected override void InitializeFieldDefinitions()
		{
			return;
		}

		protected override void InitializeColumnDefinitions() 
		{
			return;
		}
	}
}
