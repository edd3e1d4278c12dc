using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.EditorModel.Collection
{
	internal abstract class SelectMultipleElementsCollectionFieldDefinitionBase : FieldDefinitionBase
	{
		#region Constructor

		public SelectMultipleElementsCollectionFieldDefinitionBase(IElementEditorModel editorModel) : 
			base(editorModel)
		{
		}
		#endregion

		#region FieldDefinitionBase Overrides
		protected override string DefaultLabel
		{
			// The field's name doubles as the text key for its label.
			get { return TextManager.Current[Name]; }
		}
		
		/// <summary>
		/// These definitions are read-only, so any write throws NotSupportedException.
		/// </summary>
		public override void SetValueAt(int aposition, object avalue)
		{
			// the ID field and label are read only, so you should never call SetValueAt.
			throw new System.NotSupportedException();
		}
		#endregion
	}
}
